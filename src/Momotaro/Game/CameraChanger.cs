// hit処理、raycastの射出
using UnityEngine;
using System.Collections.Generic;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.Momotaro.Common;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace jp.co.Fentatro.Momotaro.Game
{
    /// <summary>
    /// Turns up to two touches into raycasts from the base camera and collects the Target-tagged
    /// objects they strike, one entry per TargetController.
    /// </summary>
    public class CameraChanger : SingletonMonoBehaviour<CameraChanger>
    {
        /// <summary>
        /// Pairs a controller with the world point where the first ray in list order hit it.
        /// </summary>
        public class HittedTarget
        {
            public TargetController controller;
            public Vector3 hitPosition;

            public HittedTarget(TargetController t, Vector3 p)
            {
                this.controller = t;
                this.hitPosition = p;
            }
        }

        [SerializeField]
        Transform cameraBase;

        ScreenCaptureManager _capture;
        /// <summary>
        /// Last screen point per finger id, used as the far end of swipe interpolation. It starts
        /// at zero vectors, so a finger's first interpolation leans toward the screen origin.
        /// </summary>
        Vector3[] beforePositionArr = new Vector3[FINGER_ID_LIMIT];

        private const int FINGER_ID_LIMIT = 2; // マルチタップ許容最大数
        /// <summary>
        /// Screen-pixel cap on how far back toward the previous point the interpolation reaches.
        /// </summary>
        private const float SWIPE_DISTANCE_LIMIT = 30; // スワイプとして判定する最大距離

        #region life cycle

        void Awake()
        {
        }

        #endregion
        /// <summary>
        /// Returns null while the base camera object is inactive, and GetHittedTargets then reports
        /// no hits.
        /// </summary>
        public Camera getCurrentCamera()
        {
            if (cameraBase.gameObject.activeSelf)
            {
                return cameraBase.gameObject.GetComponent<Camera>();
            }

            return null;
        }
        public bool IsBaseCamera()
        {
            return cameraBase.gameObject.activeSelf;
        }

        public Camera getBaseCamera()
        {
            return cameraBase.gameObject.GetComponent<Camera>();
        }

        public void CaptureBase(UnityAction onFinish = null)
        {
            string capturePath = SingletonInitializer.Instance.ResourceManager.GetBaseCapturePath();
            _capture.Take(capturePath, onFinish);
        }

        /// <summary>
        /// Matches by fingerId, not by position in Input.touches. On a miss it returns false and
        /// leaves _touch as passed.
        /// </summary>
        bool getTouch(int _iFingerId, ref Touch _touch)
        {
            for (int i = 0; i < Input.touchCount; ++i)
            {
                if (_iFingerId == Input.touches[i].fingerId)
                {
                    _touch = Input.touches[i];
                    return true;
                }
            }

            return false;
        }

        public List<HittedTarget> GetHittedTargets()
        {
            List<HittedTarget> targets = new List<HittedTarget> ();
            List<Ray> allRays = new List<Ray>();

            Camera camera = getCurrentCamera();
            if (camera == null)
            {
                Debug.LogError("cannot access current camera.");
                return targets;
            }

            if(0 < Input.touches.Length) Debug.Log(Input.touches.Length);

            // Only finger ids 0 and 1 are looked up, so any further fingers are ignored.
            for (int i = 0; i < FINGER_ID_LIMIT; i++)
            {
                Touch touch = new Touch();
                if (this.getTouch(i, ref touch))
                {
                    var screenPoint = touch.position;
                    Ray ray = camera.ScreenPointToRay(screenPoint);
                    allRays.Add(ray);

                    if (BaseCameraController.IsSwipeOnUi())
                    {
                        //円滑にRayを射出するために補間をかけます
                        var Interpolations = 15f;               // 補間数
                        var innerRate = 1f / Interpolations;    // 補間で使用する内分比

                        //指の動きが一定以上の場合はスワイプと見なし、中継地点を設けて補間をかけます
                        Vector3 mid = Vector3.MoveTowards(screenPoint, this.beforePositionArr[i], SWIPE_DISTANCE_LIMIT);
                        // j runs from 0 to 14, so the lerp fractions are 0, 1/15 … 14/15. That
                        // adds 15 rays from mid toward the current point, and the current point's
                        // own ray was already added above.
                        for (int j = 0; j < Interpolations; j++)
                        {
                            Vector3 innerPoint = Vector3.Lerp(mid, screenPoint, innerRate * j);
                            ray = camera.ScreenPointToRay(innerPoint);
                            allRays.Add(ray);
                        }
                    }

                    // Saved after interpolating, so the next frame measures from this frame's
                    // point.
                    this.beforePositionArr[i] = screenPoint;
                    
                }
            }

            RaycastHit hitInfo;
            List<TargetController> controllers = new List<TargetController>();
            foreach (Ray ray in allRays)
            {
                // Raycast reports only the nearest collider, so a non-Target collider in front
                // hides a target behind it.
                if (Physics.Raycast(ray, out hitInfo))
                {
                    Collider hited = hitInfo.collider;
                    if (hited.tag == "Target")
                    {
                        TargetController controller = hited.GetComponentInParent<TargetController>();
                        // Dedupe keeps each controller once. The recorded point comes from its
                        // first ray, and the touch ray precedes its interpolated rays.
                        if (!controllers.Contains(controller))
                        {
                            controllers.Add(controller);
                            targets.Add(new HittedTarget(controller, hitInfo.point));
                        }
                    }
                }
            }
            controllers.Clear();//チャーン対策
            return targets;
        }
    }
}
