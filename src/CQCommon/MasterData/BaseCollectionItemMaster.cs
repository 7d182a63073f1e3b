/*
 * Base for collection master data: items are looked up by level, then by story route, with a count
 * kept alongside; subclasses must fill both fields, since nothing here sets them.
 */
using System.Collections.Generic;
using jp.co.Fentatro.CQCommon.Game;
using UnityEngine;

namespace jp.co.Fentatro.CQCommon.MasterData {
    /// <summary>
    /// コレクション対象マスターデータ抽象クラス
    /// </summary>
    public abstract class BaseCollectionItemMaster : Master {
        /// <summary>
        /// コレクション対象マスター
        /// level/route で要素を管理する
        /// </summary>
        protected Dictionary<int, Dictionary<StoryRouteManager.Route, BaseCollectionItem>> items;
        /// <summary>
        /// 件数
        /// </summary>
        protected int count;

        public Dictionary<int, Dictionary<StoryRouteManager.Route, BaseCollectionItem>> Items {
            get { return items; }
        }

        /// <summary>
        /// Returns the stored count as a subclass set it; it is not recounted from Items.
        /// </summary>
        public int Count {
            get { return count; }
        }
    }
}
