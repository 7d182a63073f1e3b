/*
 * Bonus start banner that drops from the top edge to the screen center over 1 s with a bounce,
 * stays for 1 s, and slides off below the bottom over 1 s. It then closes and destroys itself 2 s
 * later. Each step calls the next by a string method name through iTween's oncomplete or
 * StartCoroutine, so those names must stay in step with the methods.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using jp.co.Fentatro.CQCommon.Game;

namespace jp.co.Fentatro.CQCommon.UI {
    /// <summary>
    /// ボーナスのスタートパネルコントローラー
    /// (出現アニメーションと消去アニメーションを表示する)
    /// </summary>
    public class BonusStartPanelController : PopUpViewManager {
        /// <summary>
        /// 本クラスが呼び出される場合は、"BonusStartPanel"Inactive状態で呼び出されており、
        /// "BonusStartTiming"の設定に基づき、SetActive(true)が設定される
        /// </summary>
        void Start() {
            PanelIn();
        }
        /// <summary>
        /// スタートパネルのアニメーション(表示)
        /// </summary>
        private void PanelIn() {
            // The points are in pixels taken from Screen, and Screen.width / 2 is integer
            // division: a 1080×1920 screen gives a path from (540, 1920) to (540, 960), and an odd
            // width of 1081 also gives 540.
            Vector3[] _path = {
                new Vector3((Screen.width / 2), Screen.height, 0),
                new Vector3((Screen.width / 2), (Screen.height / 2), 0)
            };

            iTween.MoveTo(this.gameObject, iTween.Hash("path", _path, "time", 1.0f, "easetype", iTween.EaseType.easeOutBounce, "oncomplete", "PanelSleep"));
        }
        /// <summary>
        /// スタートパネルのアニメーション(表示)完了後に呼び出される
        /// </summary>
        private void PanelSleep() {
            StartCoroutine("PanelWait");
        }
        /// <summary>
        /// アニメーション完了後の呼び出される処理(1秒待った表示後)
        /// </summary>
        private IEnumerator PanelWait() {
            yield return new WaitForSeconds(1);
            PanelOut();
        }
        /// <summary>
        /// アニメーション完了後の呼び出される処理(1秒待った表示後)
        /// </summary>
        private void PanelOut() {
            Vector3[] _path = {
                new Vector3((Screen.width / 2), (Screen.height / 2), 0),
                new Vector3((Screen.width / 2), -300, 0)
            };

            iTween.MoveTo(this.gameObject, iTween.Hash("path", _path, "time", 1.0f, "easetype", iTween.EaseType.easeOutQuart, "oncomplete", "OnComplete"));
        }
        /// <summary>
        /// アニメーション完了後の呼び出される処理(消去完了後)
        /// </summary>
        private void OnComplete() {
            Close();
            GameObject.Destroy(this.gameObject, 2f);
        }
    }
}
