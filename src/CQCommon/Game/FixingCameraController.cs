/*
 * Camera controller whose Update and OnDragging are empty, adding no per-frame or drag handling
 * beyond BaseCameraController.
 */
using UnityEngine;

namespace jp.co.Fentatro.CQCommon.Game
{
    /// <summary>
    /// フィールド操作以外でカメラ操作が必要な場合に使用することを想定しています。
    /// 使用前に、CameraManager, ObjectManager等の初期処理を行ってください。
    /// </summary>
    public class FixingCameraController : BaseCameraController
    {
        private void Update()
        {
        }

        private void OnDragging(DragInfo dragInfo)
        {
        }
    }
}
