/*
 * Collection book popup that builds one page for each collected level and route, and keeps a
 * texture camera in step with the page shown. LoadItems walks levels 1 to maxLevel and, within
 * each level, routes in enum order, so pages appear level by level.
 */
using System.Collections.Generic;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using UnityEngine;
using UnityEngine.Events;

namespace jp.co.Fentatro.CQCommon.UI {
    /// <summary>
    /// コレクションブックUI
    /// </summary>
    public class CollectionBook : PopUpScrollViewManager {
        /// <summary>
        /// ページのプレハブ
        /// </summary>
        [SerializeField]
        private GameObject pagePrefab;

        /// <summary>
        /// ページ要素の設定
        /// </summary>
        /// <returns>要素のリスト</returns>
        protected override List<GameObject> LoadItems() {
            base.LoadItems();

            //カメラ視点の移動
            var scroll = GetComponentInChildren<SnapScrollRect>();
            // The listener ignores its own arguments and reads scroll.hIndex, so only the
            // horizontal page index moves the camera; the direct call after it sets the starting
            // position before any scroll happens.
            scroll.OnUpdateSelect.AddListener((hIndex, vIndex) => {
                SetCameraPosition(scroll.hIndex);
            }


            );
            SetCameraPosition(scroll.hIndex);

            var items = new List<GameObject>();
            //ページの作成
            var collectionItems = SingletonMonoBehaviour<CollectItemManager>.Instance.CollectionItems;
            var maxLevel = SingletonMonoBehaviour<MasterDataManager>.Instance.GameSystem.maxLevel;
            for (int i = 0; i < maxLevel; i++) {
                int level = i + 1;
                // Levels and routes with no collected item are skipped. For example, with maxLevel
                // 3 and items only at level 2 for two routes, exactly two pages are made.
                if (!collectionItems.ContainsKey(level)) {
                    continue;
                }
                foreach (StoryRouteManager.Route route in System.Enum.GetValues(typeof(StoryRouteManager.Route))) {
                    if (!collectionItems[level].ContainsKey(route)) {
                        continue;
                    }

                    var item = collectionItems[level][route];

                    var page = Instantiate(pagePrefab);
                    var cbPage = page.gameObject.GetComponent<CollectionBookPage>();
                    cbPage.LoadItem(item.Level, route);
                    items.Add(page);
                }
            }

            return items;
        }

        /// <summary>
        /// カメラの位置を設定する
        /// </summary>
        /// <param name="no">店頭事様の絵柄の番号</param>
        public virtual void SetCameraPosition(int no) {
            SingletonMonoBehaviour<CameraChanger>.Instance.SetTextureCameraPosition(no);
        }
    }
}
