/*
 * Popup that offers a video ad and starts the ad that matches the timing field set on it.
 * Localized texts for the information, caution and close button come from the language master in
 * Start. Playing closes the panel at once and hands off to AdsManager. Cancelling only plays the
 * close effect, and the closing is left to TweenerFinished.
 */
using jp.co.Fentatro.CQCommon.Analytics;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using UnityEngine;
using UnityEngine.UI;

namespace jp.co.Fentatro.CQCommon.UI {
    /// <summary>
    /// 動画広告出力用ビュー
    /// </summary>
    public class AdsPanelManager : PopUpViewManager {
        /// <summary>
        /// 動作効果対象：広告停止時のエフェクト
        /// </summary>
        [SerializeField]
        private TweenMain CloseTweener;
        /// <summary>
        /// 広告説明部
        /// </summary>
        [SerializeField]
        private Text infomation;
        /// <summary>
        /// 補足説明
        /// </summary>
        [SerializeField]
        private Text caution;
        /// <summary>
        /// 戻るボタンテキスト
        /// </summary>
        [SerializeField]
        private Text closeButtonText;
        /// <summary>
        /// 広告の種類
        /// </summary>
        public AdTiming timing;
        /// <summary>
        /// テキストを初期化する
        /// </summary>
        private void Awake() {
            // Cleared first so the labels show nothing, rather than their editor text, until Start
            // loads the localized strings.
            infomation.text = string.Empty;
            caution.text = string.Empty;
            closeButtonText.text = string.Empty;
        }

        /// <summary>
        /// 各テキストに多国化情報を反映
        /// </summary>
        public void Start() {
            var _language = SingletonMonoBehaviour<MasterDataManager>.Instance.Language;
            infomation.text = _language.getText("movie_ad_infomation");
            caution.text = _language.getText("movie_ad_caution");
            closeButtonText.text = _language.getText("close_button_name");
        }

        /// <summary>
        /// 広告を再生する
        /// </summary>
        public void OnClickPlay() {
            // The panel is closed before any ad starts, in every branch.
            Close();

            // Each zero-stock timing sends its own analytics screen name before playing;
            // PushMovieButton and any other value take the else branch, which plays without
            // tracking.
            if (timing == AdTiming.LargeExpItemZero) {
                // 広告パネルを「大経験値ストック所持量がゼロ」より出した場合
                SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("out", "vide_ad", "button");
                SingletonMonoBehaviour<AdsManager>.Instance.LargeExpItemZeroMovieAdPlay();
            } else if (timing == AdTiming.SmallExpItemZero) {
                // 広告パネルを「小経験値ストック所持量がゼロ」より出した場合
                SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("main_a", "vide_ad", "button");
                SingletonMonoBehaviour<AdsManager>.Instance.SmallExpItemZeroMovieAdPlay();
            } else {
                // 通常モードより広告ボタンを出した場合
                SingletonMonoBehaviour<AdsManager>.Instance.PushMovieButtonMovieAdPlay();
            }
        }

        /// <summary>
        /// 広告の選択肢で再生しないを選択された場合、終了する
        /// </summary>
        public void OnClickCancel() {
            // Only starts the close effect; the panel stays open until TweenerFinished runs.
            CloseTweener.PlayForward();
        }

        /// <summary>
        /// 動作効果が終了した場合
        /// </summary>
        public void TweenerFinished() {
            Close();
        }

        /// <summary>
        /// 終了する
        /// </summary>
        public override void Close() {
            // Defers entirely to the base close; OnClickPlay and TweenerFinished both end here.
            base.Close();
        }

        /// <summary>
        /// 広告の種類
        /// </summary>
        public enum AdTiming {
            /// <summary>
            /// 大経験値ストック所持量がゼロになった時
            /// </summary>
            LargeExpItemZero,
            /// <summary>
            /// 小経験値ストック所持量がゼロになった時
            /// </summary>
            SmallExpItemZero,
            /// <summary>
            /// 広告ボタンを押した時
            /// </summary>
            PushMovieButton,
        }
    }
}
