/*
 * Base for the required-experience master: holds an int-to-int table that subclasses fill and that
 * ExpMap returns as the same dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace jp.co.Fentatro.CQCommon.MasterData {
    /// <summary>
    /// 必要経験値テーブルマスター抽象クラス
    /// </summary>
    public abstract class BaseExpMapMaster : Master {
        /// <summary>
        /// 必要経験値テーブル
        /// </summary>
        public Dictionary<int, int> expMap;

        /// <summary>
        /// 必要経験値テーブルを取得する
        /// </summary>
        /// <value>必要経験値テーブル</value>
        public Dictionary<int, int> ExpMap {
            get { return expMap; }
        }
    }
}
