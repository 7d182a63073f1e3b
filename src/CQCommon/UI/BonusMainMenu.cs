/*
 * Bonus-mode menu that satisfies IUiCockpit with empty bodies, so SetInteractable and
 * SubMenuForceClose change nothing; it only holds a serialized reference to the small experience
 * stocker object.
 */
using UnityEngine;
using UnityEngine.UI;
using jp.co.Fentatro.CQCommon.Game;

namespace jp.co.Fentatro.CQCommon.UI {
    /// <summary>
    /// ボーナスのメインメニュー
    /// </summary>
    public class BonusMainMenu : MonoBehaviour, IUiCockpit {
        /// <summary>
        /// 動作効果対象：小経験値ストッカー
        /// </summary>
        [SerializeField]
        private GameObject SmallExpItemStocker;
        private void Start() {
        }
        /// <summary>
        /// 操作可能かどうかを切り替える
        /// </summary>
        /// <param name="interactable">If set to <c>true</c> interactable.</param>
        public void SetInteractable(bool interactable) {
        }
        /// <summary>
        /// サブメニューの強制終了
        /// </summary>
        public void SubMenuForceClose() {
        }
    }
}
