/*
 * Orbit camera driven by gestures: drags set rotation speeds, while pinches and the scroll wheel
 * set a zoom speed. Update applies these to the parent's rotation and the camera's local z
 * distance, clamps both and decays the speeds each frame. A touch that begins over UI, apart from
 * a few named containers, is ignored until release. Swipe state is kept in a static flag.
 */
using UnityEngine;
using System.Collections.Generic;
using jp.co.Fentatro.CQCommon.Common;

namespace jp.co.Fentatro.CQCommon.Game 
{
  /// カメラのコントローラー
  /// シーンによって設定を変えるので実装は外部に依存
  public class BaseCameraController : MonoBehaviour {

    public float rotXSpeedModifier = 0.01f;
    public float rotYSpeedModifier = 0.01f;

    public float zoomSpeedModifier = 1.0f;

    public float minRotX = -30;    // 負の値　正面から見た上方向
    public float maxRotX = 20;
    public float minRotY = 45;    // 45 315は北方向
    public float maxRotY = 315;
    public float minZoom = 1;
    public float maxZoom = 20;

    public float panSpeedModifier = 1.0f;

    /// <summary>
    /// The camera's local z, kept negative because Update clamps it between -maxZoom and -minZoom.
    /// </summary>
    float dist;
    float orbitSpeedX;
    float orbitSpeedY;
    float zoomSpeed;

    bool isTouchStartedOnUi = false;
    static bool isSwipeOnUi = false;

    public static readonly List<string> ignoreTouchUIs = new List<string> { "TopContainer", "BottomContainer", "SubMenuItems" };

    void Start() {
      dist = transform.localPosition.z;
    }

    /// Subscribe the Multi-Touch events
    void OnEnable() {
      IT_Gesture.onDraggingE += OnDragging;
      IT_Gesture.onPinchE += OnPinch;
      IT_Gesture.onTouchDownE += OnTouchDown;
      IT_Gesture.onMouse1DownE += OnMouseDown;
      IT_Gesture.onTouchUpE += OnTouchUp;
      IT_Gesture.onMouse1UpE += OnMouseUp;
      IT_Gesture.onSwipeStartE += OnSwipeStart;
      IT_Gesture.onSwipeEndE += OnSwipeEnd;
      // Speeds are reset on enable, so motion left over from before a disable does not resume.
      orbitSpeedX = 0;
      orbitSpeedY = 0;
      zoomSpeed = 0;
    }

    /// Unsubscribe the Multi-Touch events
    void OnDisable() {
      IT_Gesture.onDraggingE -= OnDragging;
      IT_Gesture.onPinchE -= OnPinch;
      IT_Gesture.onTouchDownE -= OnTouchDown;
      IT_Gesture.onMouse1DownE -= OnMouseDown;
      IT_Gesture.onTouchUpE -= OnTouchUp;
      IT_Gesture.onMouse1UpE -= OnMouseUp;
      IT_Gesture.onSwipeStartE -= OnSwipeStart;
      IT_Gesture.onSwipeEndE -= OnSwipeEnd;
    }


    void Update() {
      float rotX = transform.parent.rotation.eulerAngles.x;
      float rotY = transform.parent.rotation.eulerAngles.y;

      // Euler angles come back in 0 to 360; mapping x above 180 to negative lets minRotX of -30
      // clamp correctly, so 350 becomes -10.
      if (rotX > 180) {
        rotX = rotX - 360;
      }
      // With the default 45 and 315 the threshold is 360, which eulerAngles never exceeds, so y is
      // left unwrapped.
      if (rotY > (minRotY + maxRotY) / 2 + 180) {
        rotY = rotY - 360;
      }

      Quaternion rotY2 = Quaternion.Euler(0, Mathf.Clamp(rotY + orbitSpeedY, minRotY, maxRotY), 0);
      Quaternion rotX2 = Quaternion.Euler(Mathf.Clamp(rotX + orbitSpeedX, minRotX, maxRotX), 0, 0);
      transform.parent.rotation = rotY2 * rotX2;

      // A positive zoomSpeed makes dist more negative, moving the camera away from its parent.
      dist += (-Time.deltaTime) * zoomSpeed * 0.01f;
      dist = Mathf.Clamp(dist, -maxZoom, -minZoom);

      transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, dist);

      // Damping scaled by frame time: at 60 fps pitch speed keeps 1 - 12/60 = 0.8 of its value per
      // frame, yaw 0.95 and zoom about 0.93.
      orbitSpeedX *= (1 - Time.deltaTime * 12);
      orbitSpeedY *= (1 - Time.deltaTime * 3);
      zoomSpeed *= (1 - Time.deltaTime * 4);

      // Wheel input is added after the decay, so it takes effect in the next frame's movement.
      zoomSpeed += Input.GetAxis ("Mouse ScrollWheel") * 500 * zoomSpeedModifier;
    }

    void OnDragging(DragInfo dragInfo){
      if ( isTouchStartedOnUi){ return; } // UI上なら考慮しない
      // Dividing by the DPI factor keeps drag speed similar across screen densities.
      dragInfo.delta /= IT_Gesture.GetDPIFactor();
      // Vertical drag drives pitch and horizontal drag drives yaw; each drag event replaces the
      // speed rather than adding to it.
      orbitSpeedX = dragInfo.delta.y * (rotXSpeedModifier);
      orbitSpeedY = dragInfo.delta.x * (rotYSpeedModifier);
    }

    void OnPinch(PinchInfo pinfo){
      if ( isTouchStartedOnUi){ return; } // UI上なら考慮しない
      zoomSpeed -= pinfo.magnitude * zoomSpeedModifier / IT_Gesture.GetDPIFactor();
    }

    void OnTouchDown(Touch touch){
      isTouchStartedOnUi = IsTouchOnUi(touch.position); // UI上なら考慮しない
    }

    void OnMouseDown(Vector2 pos){
      isTouchStartedOnUi = IsTouchOnUi(pos); // UI上なら考慮しない
    }

    void OnTouchUp(Touch touch){
      isTouchStartedOnUi = false;
    }

    void OnMouseUp(Vector2 pos){
      isTouchStartedOnUi = false;
    }

    public static bool IsTouchOnUi(Vector2 pos){
      if ( IT_Utility.IsCursorOnUI( pos ) ) { // UI上なら考慮しない
        GameObject go = IT_Utility.GetHoveredUIElement(pos);
        // These named containers do not count as UI, so the camera still responds to touches that
        // start over them.
        if(!ignoreTouchUIs.Contains(go.name)){
          return true;
        }
      }
      return false;
    }

    void OnSwipeStart(SwipeInfo info){
      isSwipeOnUi = true;
    }

    void OnSwipeEnd(SwipeInfo info){
      isSwipeOnUi = false;
    }

    public static bool IsSwipeOnUi(){
      return isSwipeOnUi;
    }

  }
}
