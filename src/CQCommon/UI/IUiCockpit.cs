using UnityEngine;
using UnityEngine.EventSystems;

namespace jp.co.Fentatro.CQCommon.UI
{
    /// <summary>
    /// IUiCockpit
    /// メニューUIを制御するInterface
    /// </summary>
    internal interface IUiCockpit
    {
        /// <summary>
        /// 操作の有効化無効化
        /// </summary>
        /// <param name="interactable">操作有効状態</param>
        void SetInteractable(bool interactable);

        /// <summary>
        /// サブメニューを表示している場合、強制的に閉じたい時に利用する
        /// </summary>
        void SubMenuForceClose();
    }
}
