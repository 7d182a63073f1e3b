/*
 * Switches the main screen between its modes by keeping one entry of a serialized list of screen
 * objects active. Each UIType value is used as an index into that list, so the list order set in
 * the editor must match the enum order. Before a switch, every active screen has its sub-menu
 * force-closed and is then hidden.
 */
using jp.co.Fentatro.CQCommon.Common;
using UnityEngine;

namespace jp.co.Fentatro.CQCommon.UI
{
    /// <summary>
    /// UIの切り替えを行うクラス
    /// </summary>
    public class UIManager : SingletonMonoBehaviour<UIManager>
    {
        /// <summary>
        /// UIのタイプ
        /// </summary>
        public enum UIType
        {
            Main,
            GoingOut,
            Bonus,
        }

        /// <summary>
        /// UIを保持するリスト
        /// </summary>
        [SerializeField]
        private System.Collections.Generic.List<GameObject> Uis;

        /// <summary>
        /// UIをすべて非アクティブにする
        /// </summary>
        public void Disable()
        {
            foreach (var ui in this.Uis)
            {
                ui.SetActive(false);
            }
        }

        /// <summary>
        /// UIを切り替える
        /// </summary>
        /// <param name="type">UIのタイプ</param>
        public void SwitchUI(UIType type)
        {
            var index = (int)type;
            // An enum value with no matching list entry is ignored and leaves the current screen
            // unchanged.
            if (this.Uis.Count <= index)
            {
                return;
            }

            foreach (var ui in this.Uis)
            {
                if (!ui.activeSelf)
                {
                    continue;
                }

                // Each active screen must have an IUiCockpit component among its children; its
                // sub-menu is closed before the screen is hidden.
                ui.GetComponentInChildren<IUiCockpit>().SubMenuForceClose();
                ui.SetActive(false);
            }
            this.Uis[index].SetActive(true);
        }

        public void SetInteractable(UIType type, bool isInteractable)
        {
            // Indexes the list directly by the enum value, so the given type must have a list
            // entry.
            this.Uis[(int)type].GetComponentInChildren<IUiCockpit>().SetInteractable(isInteractable);
        }

        private void SubMenuForceClose(UIType type)
        {
            this.Uis[(int)type].GetComponentInChildren<IUiCockpit>().SubMenuForceClose();
        }
    }
}
