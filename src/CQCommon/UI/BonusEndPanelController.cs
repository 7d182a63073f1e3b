/*
 * Bonus end banner that pops in, holds and shrinks away. Start zeroes the scale, iTween bounces it
 * to full size in 1 s, a coroutine waits 2.5 s, then it shrinks to zero in 0.5 s and closes,
 * destroying itself 2 s later. The steps are chained by method names passed as strings to iTween's
 * oncomplete and to StartCoroutine, so renaming any of these methods breaks the chain.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using jp.co.Fentatro.CQCommon.Game;

namespace jp.co.Fentatro.CQCommon.UI {
    /// <summary>
    /// ボーナスのエンドパネルコントローラー
    /// (出現アニメーションと消去アニメーションを表示する)
    /// </summary>
    public class BonusEndPanelController : PopUpViewManager {
        /// <summary>
        /// 本クラスが呼び出される場合は、"BonusStartPanel"Inactive状態で呼び出されており、
        /// "BonusEndTiming"の設定に基づき、SetActive(true)が設定される
        /// </summary>
        void Start() {
            // Starting from zero scale is what makes the grow-in visible; without it the panel
            // would already be at full size.
            transform.localScale = Vector3.zero;

            PanelIn();
        }
        /// <summary>
        /// エンドパネルのアニメーション(表示)
        /// </summary>
        private void PanelIn() {
            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 1.0f, "easetype", iTween.EaseType.easeOutBounce, "oncomplete", "PanelSleep"));
        }
        /// <summary>
        /// エンドパネルのアニメーション(表示)完了後に呼び出される
        /// </summary>
        private void PanelSleep() {
            StartCoroutine("PanelWait");
        }
        /// <summary>
        /// アニメーション完了後の呼び出される処理(2.5秒待った表示後)
        /// </summary>
        private IEnumerator PanelWait() {
            yield return new WaitForSeconds(2.5f);
            PanelOut();
        }
        /// <summary>
        /// アニメーション完了後の呼び出される処理(2.5秒待った表示後)
        /// </summary>
        private void PanelOut() {
            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 0.5f, "easetype", iTween.EaseType.easeOutQuart, "oncomplete", "OnComplete"));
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
