/*
 * Marks one page of a scroll-view pop-up and exposes its close button, which
 * PopUpScrollViewManager shows or hides for each page.
 */
namespace jp.co.Fentatro.CQCommon.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// ポップアップスクロールビューアイテム
    /// </summary>
    public class PopUpScrollViewItem : MonoBehaviour
    {
        public Button closeButton; // 閉じるボタン
    }
}
