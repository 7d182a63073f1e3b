/*
 * Review prompt dialog. Awake fills the title, message and three button labels from the language
 * master data, and hides the cancel button when its label text is empty. Each button sends a
 * "review" analytics event. Done and cancel also report the choice to ReviewManager, while the
 * later button only closes. Every close shrinks the dialog with a scale tween, then lets the base
 * Close destroy it.
 */
namespace jp.co.Fentatro.CQCommon.UI
{
    using jp.co.Fentatro.CQCommon.Analytics;
    using jp.co.Fentatro.CQCommon.Common;
    using jp.co.Fentatro.CQCommon.Game;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// レビューダイアログ
    /// </summary>
    public class ReviewDialogManager : PopUpViewManager
    {
        //---------------------------------------------------------------
        /// <summary>
        /// タイトル
        /// </summary>
        [SerializeField]
        private Text Title;
        /// <summary>
        /// レビュー文言
        /// </summary>
        [SerializeField]
        private Text Message;
        /// <summary>
        /// レビュー済ボタン文言
        /// </summary>
        [SerializeField]
        private Text Done;

        /// <summary>
        /// あとでボタン文言
        /// </summary>
        [SerializeField]
        private Text Remind;

        /// <summary>
        /// いいえボタン文言
        /// </summary>
        [SerializeField]
        private Text Cancel;


        ////---------------------------------------------------------------
        /// <summary>
        /// 開始
        /// </summary>
        public void Awake()
        {
            //文言取得
            Title.text = SingletonMonoBehaviour<MasterDataManager>.Instance.Language.getText("Title");
            // Each label's text is looked up by key in the language master data.
            Message.text = SingletonMonoBehaviour<MasterDataManager>.Instance.Language.getText("review_message");
            Done.text = SingletonMonoBehaviour<MasterDataManager>.Instance.Language.getText("review_done");
            Remind.text = SingletonMonoBehaviour<MasterDataManager>.Instance.Language.getText("review_remind");
            Cancel.text = SingletonMonoBehaviour<MasterDataManager>.Instance.Language.getText("review_cancel");

            //レビューキャンセルボタンはあってもなくても良い。文言を空で登録することでレビューキャンセルボタン非表示にする
            if (Cancel.text.Equals(string.Empty))
            {
                // Hides the label's parent, so the whole button disappears rather than only its
                // text; this relies on the label being a direct child of the button.
                Cancel.transform.parent.gameObject.SetActive(false);
            }
        }
        ////---------------------------------------------------------------
        /// <summary>
        /// 後でボタンイベント
        /// </summary>
        public void OnClickRemind()
        {
            // Only tracks the choice and closes; ReviewManager is not called for this choice.
            SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("review", "later", "button");
            Close();
        }
        ////---------------------------------------------------------------
        /// <summary>
        /// レビューしないボタンイベント
        /// </summary>
        public void OnClickCancel()
        {
            SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("review", "not_review", "button");
            // Tracking runs before ReviewManager is told, and the dialog closes last.
            SingletonMonoBehaviour<ReviewManager>.Instance.ReviewCancel();
            Close();
        }
        ////---------------------------------------------------------------
        /// <summary>
        /// レビューボタンイベント
        /// </summary>
        public void OnClickDone()
        {
            SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("review", "review", "button");
            // ReviewDone is passed true here.
            SingletonMonoBehaviour<ReviewManager>.Instance.ReviewDone(true);
            Close();
        }

        ////---------------------------------------------------------------
        /// <summary>
        /// ポップアップ非表示
        /// </summary>
        public override void Close()
        {
            // Target scale of zero for the shrink tween.
            Vector3 zero = new Vector3(0.0f, 0.0f, 0.0f);
            // base.Close, with its sound, OnClose event and Destroy, runs only in the tween's
            // completion callback, so OnClose listeners fire after the shrink ends.
            TweenScale.Tween(this.gameObject, 0.1f, zero, () =>
            {

                base.Close();
            });
        }
        ////---------------------------------------------------------------
    }
}
