/*
 * Scrolls the main texture diagonally by setting its offset from elapsed time, wrapped into 0 to
 * 1, on the shared material.
 */
using UnityEngine;

namespace jp.co.Fentatro.CQCommon.Game
{
  public class BackgroundScroll : MonoBehaviour {
    // スクロールスピード
    private float _speed = 0.05f; 

    void Update () { 
      //スクロールスピードと時間でスクロール位置を決定する
      float offset = Mathf.Repeat (Time.time * _speed, 1);
      //オフセットを作成する
      Vector2 offsetX = new Vector2 ( offset , offset );
      //スクロールする
      GetComponent<Renderer>().sharedMaterial.SetTextureOffset ( "_MainTex", offsetX ); 
    }
  }
}
