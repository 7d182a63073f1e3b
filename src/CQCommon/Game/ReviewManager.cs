using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.CQCommon.Analytics;

namespace jp.co.Fentatro.CQCommon.Game
{
    /// <summary>
    /// レビュー管理クラス.
    /// 以下のことを行っています.
    ///　・一定回数の起動でレビューの有無を確認
    /// 　・レビューサイトに移動
    /// </summary>
    public class ReviewManager : SingletonMonoBehaviour<ReviewManager>
    {
        //キャンセルを押したときに通知
        [System.Serializable]
        public class CancelEvent : UnityEvent { }
        [SerializeField]
        protected CancelEvent onCancel = new CancelEvent();

        //レビュー完了後、アプリに戻ったときに通知
        [System.Serializable]
        public class CompleteEvent : UnityEvent { }
        [SerializeField]
        protected CompleteEvent onComplete = new CompleteEvent();

        public CancelEvent OnCancel { get { return onCancel; } set { onCancel = value; } }
        public CompleteEvent OnComplete { get { return onComplete; } set { onComplete = value; } }

        //--------------------------------------------------
        //Public
        //--------------------------------------------------

        //起動回数の更新とレビューダイアログの表示判定
        //ダイアログを表示した場合は true を返却する
        //レビュー済み、キャンセル済みの時は表示しない
        public bool ReviewCheck()
        {
            bool isDialogShown = false;

            if(!SingletonMonoBehaviour<ReviewPublishChecker>.Instance.isEnablePublish) return isDialogShown;

            if(_reviewStatus == ReviewStatus.DONE || _reviewStatus == ReviewStatus.CANCEL) return isDialogShown;

            _accessCount += 1;

            if (_accessCount >= ReviewCount)
            {
                _accessCount = 0;
                var dialog = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(ReviewDialog);
                var dialogAction = dialog.GetComponent<ReviewDialogManager>();
                dialogAction.OnClose.AddListener(SaveCount);
                dialogAction.Open();

                isDialogShown = true;
            }
            else
            {
                SaveCount();
            }
            return isDialogShown;
        }

        //「とにかく遊ぶ」の時の処理
        //キャンセル状態を保存する
        public void ReviewCancel()
        {
            _reviewStatus = ReviewManager.ReviewStatus.CANCEL;
            PlayerPrefs.SetInt(KEY_REVIEW_DONE, (int)_reviewStatus);
            onCancel.Invoke();
        }

        //「レビューを行う」時の処理
        //レビューページに移動する
        public void ReviewDone(bool setComplete)
        {
            string url = string.Empty;
            #if UNITY_ANDROID
            url = androidReviewUrl;
            #endif

            #if UNITY_IOS
            url = iOSReviewUrl;
            #endif

            if(setComplete)
            {
                isComplete = true;
            }
            else
            {
                isComplete = false;
            }
            //アプリ内WEBviewで開くとAdMob広告が自動クリックされる恐れがあるため、、OpenURLを使用
            Application.OpenURL(url);
            _reviewStatus = ReviewManager.ReviewStatus.DONE;
            PlayerPrefs.SetInt(KEY_REVIEW_DONE, (int)_reviewStatus);
        }

        //--------------------------------------------------
        //Private
        //--------------------------------------------------

        private static readonly string KEY_COUNT = "key_access_count";
        private static readonly string KEY_REVIEW_DONE = "key_review_done";

        public enum ReviewStatus
        {
            NONE,
            DONE,
            CANCEL
        }

        //レビューダイアログ
        [SerializeField]
        private GameObject ReviewDialog;

        //androidレビューURL
        private string androidReviewUrl;

        //iOSレビューURL
        private string iOSReviewUrl;

        //表示の起動回数
        private int ReviewCount;

        //レビューお礼画面
        [SerializeField]
        private GameObject GiveBonusItemInfo;

        private int _accessCount;//起動回数

        private ReviewStatus _reviewStatus;//レビュー投稿ステータス

        private bool isComplete = false;

        void Awake()
        {
            _accessCount = PlayerPrefs.GetInt(KEY_COUNT, 0);
            _reviewStatus = (ReviewStatus)PlayerPrefs.GetInt(KEY_REVIEW_DONE, (int)ReviewStatus.NONE);
        }

        void Start()
        {
            var gameSystemMaster = SingletonMonoBehaviour<MasterDataManager>.Instance.GameSystem;
            //Androidの表示URL
            androidReviewUrl = gameSystemMaster.androidReviewUrl;
            //iOSの表示URL
            iOSReviewUrl = gameSystemMaster.iOSReviewUrl;
            //表示までの起動回数
            ReviewCount = gameSystemMaster.reviewTermTriggerCount;
        }
        //アプリ移動してきた時の処理
        //レビュー完了後に代わるイベントを行う
        private void OnApplicationFocus(bool isFocus) {
            if(isComplete)
            {
                if(isFocus)
                {
                    //お礼ページの表示
                    if(GiveBonusItemInfo != null)
                    {
                        SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(GiveBonusItemInfo);
                    }
                    isComplete = false;
                    //特典付与を行う
                    onComplete.Invoke();
                }
            }
        }

        /// <summary>
        /// 起動回数を保存する
        /// </summary>
        private void SaveCount(){
            PlayerPrefs.SetInt(KEY_COUNT, _accessCount);
        }
    }
}
