/*
 * Base class for pop-ups. Open activates the object and Close destroys it, each optionally playing
 * a sound through AudioManager.PlaySFX and raising its UnityEvent. Subclasses override Open or
 * Close, and OverlayManager listens to OnClose to track which pop-ups are still open.
 */
namespace jp.co.Fentatro.CQCommon.UI
{
    using jp.co.Fentatro.CQCommon.Game;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.Serialization;

    //---------------------------------------------------------------
    /// <summary>
    /// ポップアップ共通クラス
    /// </summary>
    public class PopUpViewManager : MonoBehaviour
    {
        /// <summary>
        /// ポップアップオープン時のイベント
        /// </summary>
        [System.Serializable]
        public class OpenEvent : UnityEvent
        {
        }

        /// <summary>
        /// ポップアップクローズ時のイベント
        /// </summary>
        [System.Serializable]
        public class CloseEvent : UnityEvent
        {
        }

        /// <summary>
        /// FormerlySerializedAs keeps event listeners that were serialized under the older names
        /// OnOpen and OnClose.
        /// </summary>
        [FormerlySerializedAsAttribute("OnOpen")]
        [SerializeField]
        protected OpenEvent onOpen = new OpenEvent(); // オープン時のイベント

        [SerializeField]
        [FormerlySerializedAsAttribute("OnClose")]
        protected CloseEvent onClose = new CloseEvent(); // クローズ時のイベント

        /// <summary>
        /// オープン時のイベント（プロパティ）
        /// </summary>
        public OpenEvent OnOpen
        {
            get
            {
                return onOpen;
            }

            set
            {
                onOpen = value;
            }
        }

        /// <summary>
        /// クローズ時のイベント（プロパティ）
        /// </summary>
        public CloseEvent OnClose
        {
            get
            {
                return onClose;
            }

            set
            {
                onClose = value;
            }
        }

        /// <summary>
        /// Public so a prefab or caller can silence the open or close sound of a single pop-up.
        /// </summary>
        public bool isPlayOpenSFX = true; // オープン時のサウンド再生フラグ
        public bool isPlayCloseSFX = true; // クローズ時のサウンド再生フラグ

        /// <summary>
        /// ポップアップを開く
        /// </summary>
        public virtual void Open()
        {
            if (this.isPlayOpenSFX)
            {
                AudioManager.PlaySFX(200);
            }

            // The object is activated before the listeners run, so they see it active.
            this.gameObject.SetActive(true); // 表示

            this.onOpen.Invoke();
        }

        /// <summary>
        /// ポップアップを閉じる
        /// </summary>
        public virtual void Close()
        {
            if(this.isPlayCloseSFX)
            {
                AudioManager.PlaySFX(201);
            }

            // OnClose listeners run before Destroy, and Unity defers the destruction to the end of
            // the frame, so they can still read the object.
            this.onClose.Invoke();

            // Closing is final: showing the pop-up again needs a new instance.
            Destroy(this.gameObject);
        }
    }
}
