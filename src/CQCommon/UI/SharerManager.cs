/*
 * Runs a countdown share banner. Awake creates a GameTimer and writes the text. Each Update in
 * which the timer is not suspended writes the remaining whole seconds into the "##" placeholder of
 * a language string, and plays finishTweener forward once LimitTime is reached. Clicking the
 * banner suspends the timer and opens SharerPanel through OverlayManager; closing that panel
 * resumes the timer, while sharing closes the banner and raises OnShare. Close raises
 * OnFinishDisplay and destroys the banner.
 */
namespace jp.co.Fentatro.CQCommon.UI
{
    using jp.co.Fentatro.CQCommon.Analytics;
    using jp.co.Fentatro.CQCommon.Common;
    using System;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using UnityEngine.Serialization;

    /// <summary>
    /// シェア
    /// </summary>
    public class SharerManager : MonoBehaviour
    {
        //---------------------------------------------------------------
        /// <summary>
        /// シェア表示終了時のイベント
        /// </summary>
        [Serializable]
        public class OnFinishDisplayEvent : UnityEvent
        {

        }
        //---------------------------------------------------------------
        /// <summary>
        /// シェアイベント
        /// </summary>
        [Serializable]
        public class OnShareEvent : UnityEvent
        {
        }
        //---------------------------------------------------------------
        [SerializeField]
        private Text text; // テキスト
        [SerializeField]
        private UnityEngine.UI.TweenMain finishTweener;
        [SerializeField]
        private GameObject SharerPanel;

        /// <summary>
        /// Elapsed time for the countdown; it is suspended while the share panel is open.
        /// </summary>
        private GameTimer timer; // ゲームタイマーの制御用

        /// <summary>
        /// In seconds; public so each instance can set its own limit.
        /// </summary>
        public float LimitTime = 10.0f; // 終了までの制限時間

        [FormerlySerializedAsAttribute("OnFinishDisplay")]
        [SerializeField]
        protected OnFinishDisplayEvent onFinishDisplayEvent = new OnFinishDisplayEvent(); // シェア終了時のイベント

        [SerializeField]
        [FormerlySerializedAsAttribute("OnShare")]
        protected OnShareEvent onShareEvent = new OnShareEvent(); // シェアイベント

        /// <summary>
        /// シェア表示終了時のイベント（プロパティ）
        /// </summary>
        public OnFinishDisplayEvent OnFinishDisplay
        {
            get
            {
                return onFinishDisplayEvent;
            }

            set
            {
                onFinishDisplayEvent = value;
            }
        }

        /// <summary>
        /// シェアのイベント（プロパティ）
        /// </summary>
        public OnShareEvent OnShare
        {
            get
            {
                return onShareEvent;
            }

            set
            {
                onShareEvent = value;
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        void Awake()
        {
            this.timer = new GameTimer();
            this.setText();
        }

        /// <summary>
        /// 更新
        /// </summary>
        void Update()
        {
            // While suspended, the text is frozen and the finish tween is not triggered.
            if (this.timer.IsSuspend() == true)
            {
                return;
            }

            setText();

            // Once the elapsed time reaches LimitTime, PlayForward is called again on every later
            // unsuspended frame.
            if(timer.GetTotalSeconds() >= LimitTime)
            {
                finishTweener.PlayForward();
            }
        }

        /// <summary>
        /// テキスト設定
        /// </summary>
        private void setText()
        {
            var master = SingletonMonoBehaviour<MasterDataManager>.Instance.Language;
            string message = master.getText("share_banner_count");
            // Rounded up and clamped at zero. For example, LimitTime 10 with 3.2 s elapsed gives
            // ceil(6.8) = 7 and shows "07"; once past the limit, the value stays 0.
            var num = Mathf.CeilToInt(LimitTime - (float)this.timer.GetTotalSeconds());
            num = (num >= 0) ? num : 0;
            if(this.text == null)
            {
                return;
            }
            // Every "##" in the message is replaced with the count, padded to at least two digits.
            this.text.text = message.Replace("##", string.Format("{0:D2}", num));
        }

        /// <summary>
        /// 外部操作情報
        /// </summary>
        public void Suspend()
        {
            this.timer.Suspend();
        }

        /// <summary>
        /// 外部操作情報
        /// </summary>
        public void Resume()
        {
            this.timer.Resume();
        }

        /// <summary>
        /// シェア
        /// </summary>
        private void ShareExec()
        {
            // Close raises OnFinishDisplay before OnShare fires; Destroy is deferred to the end of
            // the frame, so invoking afterwards still works.
            this.Close();
            onShareEvent.Invoke();
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        public void Close()
        {
            // Listeners run before the destroy request.
            this.onFinishDisplayEvent.Invoke();

            Destroy(this.gameObject);
        }

        //バナー押下時
        public void OnClickBanner()
        {
            // Sends the analytics event before opening the panel.
            SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("bonusstage", "bonus", "button");

            // Pauses the countdown so it does not run out while the panel is shown.
            Suspend();
            // AddItem clones the prefab, opening the overlay if needed; the returned clone must
            // carry a SharerPanelManager.
            GameObject displayObj = OverlayManager.Instance.AddItem(this.SharerPanel);

            var displayPanel = displayObj.GetComponent<SharerPanelManager>();
            // Closing the panel resumes the countdown, and its onShare event routes to ShareExec,
            // which closes this banner.
            displayPanel.OnClose.AddListener(Resume);
            displayPanel.onShare.AddListener(ShareExec);

            // Opened only after both listeners are attached.
            displayPanel.Open();
        }
    }
}
