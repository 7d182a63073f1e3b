/*
 * Answers questions about collection-book entries held in the collection master data, keyed first
 * by level and then by story route. Get checks with HasItem first, so a missing level or route
 * gives null and a warning instead of an exception. GetSpownableEnemy and GetEnemy fill in the
 * current level and route from GameLevelManager and StoryRouteManager before calling Get.
 * GetCompleteRate counts completed entries against the master's Count, and
 * IsPossessionCollectionItem decides ownership from level progress on the main route and from
 * clear state on the others. Every read goes back to MasterDataManager, so nothing is cached here.
 */
using System.Collections.Generic;
using jp.co.Fentatro.CQCommon.Common;
using UnityEngine;

namespace jp.co.Fentatro.CQCommon.Game
{
    /// <summary>
    /// 図鑑マネージャー
    /// </summary>
    public class CollectItemManager : SingletonMonoBehaviour<CollectItemManager>
    {
        // 図鑑情報
        public Dictionary<int, Dictionary<StoryRouteManager.Route, BaseCollectionItem>> CollectionItems
        {
            get { return Master.Items; }
        }

        /// <summary>
        /// コレクションマスタ
        /// </summary>
        private MasterData.BaseCollectionItemMaster Master
        {
            get { return SingletonMonoBehaviour<MasterDataManager>.Instance.Collection; }
        }

        /// <summary>
        /// 登録アイテム数
        /// </summary>
        public int CountCollectionItem()
        {
            return Master.Count;
        }

        /// <summary>
        /// 取得する
        /// </summary>
        /// <returns></returns>
        public BaseCollectionItem Get(int level, StoryRouteManager.Route route)
        {
            // Checking both keys first avoids a KeyNotFoundException from the nested indexer.
            if (!HasItem(level, route))
            {
                Debug.LogWarning("cannot get collection item. level=" + level + " route=" + route);
                return null;
            }

            return CollectionItems[level][route];
        }

        /// <summary>
        /// 出現可能な敵キャラクターを持っているかどうか
        /// </summary>
        /// <returns></returns>
        public bool HasSpownableEnemy()
        {
            // True only when the current level and route pair is registered, since Get returns
            // null otherwise.
            BaseCollectionItem collection = GetSpownableEnemy();
            return collection != null;
        }

        /// <summary>
        /// 出現可能な敵キャラクターが登録されていない場合はnull
        /// </summary>
        public BaseCollectionItem GetSpownableEnemy()
        {
            int level = SingletonMonoBehaviour<GameLevelManager>.Instance.Level;
            StoryRouteManager.Route route = SingletonMonoBehaviour<StoryRouteManager>.Instance.storyRoute;
            // A missing pair logs a warning inside Get and returns null.
            BaseCollectionItem enemy = SingletonMonoBehaviour<CollectItemManager>.Instance.Get(level, route);
            return enemy;
        }

        /// <summary>
        /// 敵キャラクター情報を取得する
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public BaseCollectionItem GetEnemy(int level)
        {
            StoryRouteManager.Route route = SingletonMonoBehaviour<StoryRouteManager>.Instance.storyRoute;
            // Only the level is supplied by the caller; the route is always the current story
            // route.
            BaseCollectionItem enemy = SingletonMonoBehaviour<CollectItemManager>.Instance.Get(level, route);
            return enemy;
        }

        /// <summary>
        /// 図鑑にアイテムが登録されているかどうか
        /// </summary>
        /// <param name="level"></param>
        /// <param name="route"></param>
        /// <returns></returns>
        public bool HasItem(int level, StoryRouteManager.Route route)
        {
            // Both dictionary levels must hold the key: the level in the outer map and the route
            // in that level's inner map.
            if (!CollectionItems.ContainsKey(level))
            {
                return false;
            }
            if (!CollectionItems[level].ContainsKey(route))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 図鑑の完成率を取得する
        /// </summary>
        /// <returns>%</returns>
        public int GetCompleteRate()
        {
            // The denominator is the master's Count, while the numerator counts completed entries
            // across every level and route.
            int max = CountCollectionItem();

            int count = 0;
            foreach (var collection in CollectionItems)
            {
                foreach (var item in collection.Value.Values)
                {
                    if (item.IsCompleteItem())
                    {
                        ++count;
                    }
                }
            }

            // Multiplying by 100f before dividing keeps the fraction: 7 of 20 gives 35, and 1 of 3
            // gives 33.33, floored to 33.
            int result = Mathf.FloorToInt(count * 100f / max);
            return result;
        }

        /// <summary>
        /// コレクションが所持できるか
        /// </summary>
        /// <returns></returns>
        public bool IsPossessionCollectionItem(BaseCollectionItem item)
        {
            // A main-route item is owned only once the player's level is above the item's level:
            // item level 3 with player level 4 gives true, and equal levels give false. Other
            // routes depend only on whether that route is cleared.
            if (item.Route == StoryRouteManager.Route.Main)
            {
                return item.Level < SingletonMonoBehaviour<GameLevelManager>.Instance.Level;
            }
            else
            {
                return SingletonMonoBehaviour<StoryRouteManager>.Instance.IsClear(item.Route);
            }
        }
    }
}
