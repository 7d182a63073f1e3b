/*
 * Base for the stage master: stage items sit in a table keyed by level and then by story route,
 * and subclasses fill it along with the count. Get checks presence through HasItem first, so a
 * lookup of an absent level or route logs a warning and returns null instead of throwing.
 */
using System.Collections.Generic;
using jp.co.Fentatro.CQCommon.Game;
using UnityEngine;

namespace jp.co.Fentatro.CQCommon.MasterData {
    /// <summary>
    /// ステージマスター抽象クラス
    /// </summary>
    public abstract class BaseStageMaster : Master {
        /// <summary>
        /// ステージ情報
        /// レベルとルートでアクセスする
        /// </summary>
        protected Dictionary<int, Dictionary<StoryRouteManager.Route, BaseStageItem>> items;
        /// <summary>
        /// ステージ件数
        /// </summary>
        protected int count;

        public Dictionary<int, Dictionary<StoryRouteManager.Route, BaseStageItem>> Items {
            get { return items; }
        }

        public int Count {
            get { return count; }
        }

        /// <summary>
        /// アイテムを取得する
        /// 存在しない場合はnullを返却する
        /// </summary>
        /// <returns>アイテム情報</returns>
        /// <param name="level">レベル</param>
        /// <param name="route">ルート</param>
        public BaseStageItem Get(int level, StoryRouteManager.Route route) {
            if (!HasItem(level, route)) {
                Debug.LogWarning("cannot get stage item. level=" + level + " route=" + route);
                return null;
            }

            return items[level][route];
        }

        /// <summary>
        /// ステージデータを保持しているかどうかを判定する
        /// </summary>
        /// <returns><c>true</c>, if item was hased, <c>false</c> otherwise.</returns>
        /// <param name="level">レベル</param>
        /// <param name="route">ルート</param>
        public bool HasItem(int level, StoryRouteManager.Route route) {
            // A level may hold only some routes, so the route is tested only after the level is
            // known to be present; indexing either dictionary directly would throw on a missing
            // key.
            if (!items.ContainsKey(level)) {
                return false;
            }

            if (!items[level].ContainsKey(route)) {
                return false;
            }

            return true;
        }
    }
}
