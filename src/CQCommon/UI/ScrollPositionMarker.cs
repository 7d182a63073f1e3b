/*
 * Page indicator marker with an on image and an off image, exactly one of which is enabled at a
 * time, starting off from Awake.
 */
namespace jp.co.Fentatro.CQCommon.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// スクロール位置のマーカー
    /// </summary>
    public class ScrollPositionMarker : MonoBehaviour
    {
        [SerializeField]
        private Image onImage; // オン状態のメーカー
        [SerializeField]
        private Image offImage; // オフ状態のマーカー

        /// <summary>
        /// 初期化
        /// </summary>
        void Awake()
        {
            // Each marker starts off; ScrollPositionMarkerManager turns the first one on in its
            // Start, which runs after Awake.
            this.Off();
        }

        /// <summary>
        /// オンイメージの表示
        /// </summary>
        public void On()
        {
            // Enables the on image and disables the off image, so only one shows.
            this.onImage.enabled = true;
            this.offImage.enabled = false;
        }

        /// <summary>
        /// オフイメージの表示
        /// </summary>
        public void Off()
        {
            this.onImage.enabled = false;
            this.offImage.enabled = true;
        }
    }
}
