/*
 * Creates one marker per child of the scroll view's content holder and lights the marker whose
 * index matches the horizontal index passed to OnUpdateSelectItem.
 */
namespace jp.co.Fentatro.CQCommon.UI
{
    using UnityEngine;
    using System.Collections.Generic;

    /// <summary>
    /// スクロール位置のマーカーマネージャー
    /// </summary>
    public class ScrollPositionMarkerManager : MonoBehaviour
    {
        [SerializeField]
        private ScrollViewControl scrollView; // スクロールビューコントローラー
        [SerializeField]
        private GameObject marker; // マーカーオブジェクト

        private List<Transform> scrollViewItems; // スクロールビューアイテム
        private List<ScrollPositionMarker> markers; // マーカーのリスト
        private int currentIndex; // 現在の位置

        /// <summary>
        /// 開始時
        /// </summary>
        void Start()
        {
            this.markers = new List<ScrollPositionMarker>();

            // ChildCount is read once, in Start; items added to the scroll view afterwards get no
            // marker.
            for (int i = 0; i < this.scrollView.ChildCount; i++)
            {
                GameObject obj = Instantiate(this.marker);
                // worldPositionStays false keeps the marker's local layout under this object.
                obj.GetComponent<RectTransform>().SetParent(this.transform, false);

                this.markers.Add(obj.GetComponent<ScrollPositionMarker>());
            }

            // Selection starts at the first page.
            this.currentIndex = 0;

            // With no children, no marker exists and nothing is lit.
            if (this.markers.Count > 0)
            {
                this.markers[this.currentIndex].On();
            }
        }

        /// <summary>
        /// スクロール位置のマーカーリセット
        /// </summary>
        private void ResetScrollMarkers()
        {
            for (int i = 0; i < this.markers.Count; i++)
            {
                if (i == this.currentIndex)
                {
                    this.markers[i].On();
                }
                else
                {
                    this.markers[i].Off();
                }
            }
        }

        /// <summary>
        /// 選択項目に対応したマーカーにアップデート
        /// </summary>
        /// <param name="hIndex"></param>
        /// <param name="vIndex"></param>
        public void OnUpdateSelectItem(int hIndex, int vIndex)
        {
            // Only the horizontal index is used and vIndex is ignored; an index outside the marker
            // range turns every marker off.
            this.currentIndex = hIndex;
            this.ResetScrollMarkers();
        }
    }
}
