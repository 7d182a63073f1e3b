/*
 * Ending popup that shows a picture and a scrolling message chosen by the story route reached.
 * Start loads the current route's image and opens the clear message. When that message closes, an
 * all-clear run waits 2 s, fades out, swaps in the route 4 image, fades in and opens the all-clear
 * message, while any other run goes straight to EnableClose. EnableClose closes the popup after 8
 * s, and Close fades out before the base close. Coroutines are started by name, so
 * AllClearMessageOpenTask and AutoClose must keep those names.
 */
using System.Collections;
using System.Collections.Generic;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using UnityEngine;
using UnityEngine.UI;

namespace jp.co.Fentatro.CQCommon.UI {
    /// <summary>
    /// エンディング
    /// </summary>
    public class EndingPopUpViewManager : PopUpViewManager {
        /// <summary>
        /// 動作効果対象：画像
        /// </summary>
        [SerializeField]
        private Image image;
        /// <summary>
        /// 動作効果対象：エンディングメッセージクリア
        /// </summary>
        [SerializeField]
        private PopUpScrollMessageViewManager clearScrollMessage;
        /// <summary>
        /// 動作効果対象：エンディングメッセージオールクリア
        /// </summary>
        [SerializeField]
        private PopUpScrollMessageViewManager allClearScrollMessage;
        [SerializeField]
        private Image maskImage;

        private void Start() {
            LoadEndingImage(true);
            // The mask is on while a message is pending, and off while the popup waits for the 2 s
            // delay or for closing.
            maskImage.enabled = true;

            // Both messages stay hidden until their Open calls.
            clearScrollMessage.gameObject.SetActive(false);
            allClearScrollMessage.gameObject.SetActive(false);

            //現在のルートによる終了メッセージを表示
            clearScrollMessage.SetContents(GetEndingText(true));
            clearScrollMessage.OnClose.AddListener(() => {
                Debug.Log("clear scroll closed. ******");

                //オールクリアの場合、おめでとうメッセージを表示
                if (SingletonMonoBehaviour<StoryRouteManager>.Instance.IsAllClear()) {
                    // Returning here skips EnableClose; on the all-clear path it is reached only
                    // when the second message closes.
                    AllClearMessageOpen();
                    return;
                }

                //オールクリアではない場合、終了可能化
                EnableClose();
            }
            );
            clearScrollMessage.Open();
        }

        /// <summary>
        /// エンディングのテキストを取得する
        /// </summary>
        /// <param name="getCurrentRoot">現在のルートならtrue、それ以外は全クリエンディングはfalse</param>
        /// <returns>エンディングのテキスト</returns>
        private string GetEndingText(bool getCurrentRoot) {

            var languageMaster = SingletonMonoBehaviour<MasterDataManager>.Instance.Language;

            var route = SingletonMonoBehaviour<StoryRouteManager>.Instance.storyRoute;
            var dic = new Dictionary<int, string>();
            dic.Add(1, languageMaster.getText("ending1"));
            dic.Add(2, languageMaster.getText("ending2"));
            dic.Add(3, languageMaster.getText("ending3"));
            dic.Add(4, languageMaster.getText("ending4"));

            //現在のルート
            int no = (int)route;

            //現在ルートを見ていない場合(全ルートクリア時)
            if (!getCurrentRoot) {
                no = 4;
            }

            // The route's integer value must be 1 to 4 to be a key. For example, a route worth 2
            // gives ending2, and getCurrentRoot false always gives ending4.
            return dic[no];
        }

        /// <summary>
        /// エンディング画像を読込
        /// </summary>
        /// <param name="loadCurrentRoot">ルート4すら達成した場合falseをつっこむといいよん</param>
        private void LoadEndingImage(bool loadCurrentRoot) {
            //遊具の取得
            var gameSystem = SingletonMonoBehaviour<MasterDataManager>.Instance.GameSystem;
            var route = SingletonMonoBehaviour<StoryRouteManager>.Instance.storyRoute;

            // 読み込みディクショナリ
            var dic = new Dictionary<int, string>();
            dic.Add(1, gameSystem.endingImage1);
            dic.Add(2, gameSystem.endingImage2);
            dic.Add(3, gameSystem.endingImage3);
            dic.Add(4, gameSystem.endingImage4);


            //現在のルート
            int no = (int)route;

            //現在ルートを見ていない場合(全ルートクリア時)
            if (!loadCurrentRoot) {
                no = 4;
            }

            // The key rule is the same as for the text: a route value of 1 to 4 picks endingImage1
            // to endingImage4, and false always picks endingImage4.
            SingletonMonoBehaviour<SingletonInitializer>.Instance.ResourceManager.LoadImage(image, dic[no]);
        }

        /// <summary>
        /// おめでとうメッセージを表示する
        /// </summary>
        private void AllClearMessageOpen() {
            maskImage.enabled = false;
            //一定時間後にオールクリアメッセージを表示
            allClearScrollMessage.SetContents(GetEndingText(false));
            allClearScrollMessage.OnClose.AddListener(EnableClose);
            StartCoroutine("AllClearMessageOpenTask");
        }

        private IEnumerator AllClearMessageOpenTask() {
            yield return new WaitForSeconds(2);
            // The image swap happens while the screen is faded out, so the route 4 picture appears
            // only as the fade-in begins.
            SingletonMonoBehaviour<OverlayManager>.Instance.FadeOut(() => {
                maskImage.enabled = true;
                LoadEndingImage(false);

                SingletonMonoBehaviour<OverlayManager>.Instance.FadeIn(() => {
                    allClearScrollMessage.Open();
                }
                );
            }
            );
        }

        /// <summary>
        /// 閉じる処理を受け付ける
        /// </summary>
        private void EnableClose() {
            maskImage.enabled = false;
            StartCoroutine("AutoClose");
        }

        /// <summary>
        /// フェードアウトして終了する
        /// </summary>
        public override void Close() {
            // AutoClose and any other caller both go through this fade before the base close runs.
            SingletonMonoBehaviour<OverlayManager>.Instance.FadeOut(base.Close);
        }

        /// <summary>
        /// 一定時間経過したら自動的に終了する
        /// </summary>
        private IEnumerator AutoClose() {
            yield return new WaitForSeconds(8);
            Debug.Log("AutoClose");
            Close();
        }
    }
}
