/*
 * Wraps a content holder: Add reparents an item under it, and ChildCount counts its direct
 * children.
 */
namespace jp.co.Fentatro.CQCommon.UI
{
    using UnityEngine;

    /// <summary>
    /// スクロールビューコントローラークラス
    /// </summary>
    public class ScrollViewControl : MonoBehaviour
    {
        [SerializeField]
        private GameObject contentHolder; // コンテンツを格納するオブジェクト

        public int ChildCount
        {
            get
            {
                return this.contentHolder.transform.childCount;
            }
        }

        /// <summary>
        /// 要素を追加
        /// </summary>
        /// <param name="item">スクロールビューに格納する要素</param>
        public GameObject Add(GameObject item)
        {
            // Reparents the passed object itself, without cloning, and returns it;
            // worldPositionStays false keeps its local layout. The item must have a RectTransform.
            item.GetComponent<RectTransform>().SetParent(this.contentHolder.transform, false);
            return item;
        }
    }
}
