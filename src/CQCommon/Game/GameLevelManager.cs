/*
 * Tracks the player's level and the experience gathered toward the next level, with thresholds
 * taken from the master experience map. AddExp accumulates experience and calls LevelUp when the
 * threshold is reached below the maximum level; LevelUp clears experience, raises the level, looks
 * up the next threshold and fires onLevelUp. Level and current experience are persisted, while
 * maxExp is rebuilt from the map on load, so Initialize has to run before LoadData or Reset.
 * ExpItemManager reads MaxExp to size Large item rewards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using jp.co.Fentatro.CQCommon.Common;

namespace jp.co.Fentatro.CQCommon.Game
{
    /// <summary>
    /// レベル管理クラスになります。
    /// レベル取得/レベルアップ、経験値取得/経験値加算等のメソッドを提供しています。
    /// </summary>
    public class GameLevelManager : SingletonMonoBehaviour<GameLevelManager>, IPlayDataControl
    {
        /// <summary>
        /// 現時点の経験値を通知するデリゲート
        /// </summary>
        [System.Serializable]
        public class OnUpdateCurrentExpEvent : UnityEvent { }
        [FormerlySerializedAs("OnUpdateCurrentExp")]
        [SerializeField]
        protected OnUpdateCurrentExpEvent onUpdateCurrentExp = new OnUpdateCurrentExpEvent();

        /// <summary>
        /// レベルアップを通知するデリゲート
        /// </summary>
        [System.Serializable]
        public class OnLevelUpEvent : UnityEvent { }
        [SerializeField]
        [FormerlySerializedAs("OnLevelUp")]
        protected OnLevelUpEvent onLevelUp = new OnLevelUpEvent();

        /// <summary>
        /// 最大レベル
        /// </summary>
        public int MaxLevel { get { return SingletonMonoBehaviour<MasterDataManager>.Instance.GameSystem.maxLevel; } }

        /// <summary>
        /// 現レベル
        /// </summary>
        private int level;
        public int Level { get { return level; } }

        /// <summary>
        /// 現時点経験値
        /// </summary>
        private int currentExp;
        public int CurrentExp { get { return currentExp; } }

        /// <summary>
        /// 次のレベルまでに必要な経験値量
        /// </summary>
        private int maxExp;
        public int MaxExp { get { return maxExp; } }

        /// <summary>
        /// 経験値とレベルの対比表
        /// </summary>
        private Dictionary<int, int> expMap;

        public OnUpdateCurrentExpEvent OnUpdateCurrentExp
        {
            get
            {
                return onUpdateCurrentExp;
            }
            set
            {
                onUpdateCurrentExp = value;
            }
        }
        public OnLevelUpEvent OnLevelUp
        {
            get
            {
                return onLevelUp;
            }
            set
            {
                onLevelUp = value;
            }
        }

        /// <summary>
        /// スクリプト動的生成用に初期化処理を追加しています。
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // expMap maps a level to the experience needed to leave it; LoadData and Reset read
            // it, so it must be filled before they run.
            expMap = SingletonMonoBehaviour<MasterDataManager>.Instance.ExpMapMaster.ExpMap;
        }

        /// <summary>
        /// アイテム取得時に呼び出す
        /// レベルアップしたら true を返却する
        /// </summary>
        /// <returns></returns>
        public bool AddExp(int value)
        {
            bool lvUpFlag = false;
            // Experience beyond the threshold does not carry over: with maxExp 100, 90 held and 30
            // added, LevelUp sets currentExp to 0 at the next level. At most one level is gained
            // per call, and at the maximum level experience keeps accumulating past maxExp.
            currentExp += value;
            if (currentExp >= maxExp && !IsMaxLevel())
            {
                LevelUp();
                lvUpFlag = true;
            }
            onUpdateCurrentExp.Invoke();
            SaveData();
            return lvUpFlag;
        }

        /// <summary>
        /// レベルを上げる
        /// </summary>
        private void LevelUp()
        {
            if (!IsMaxLevel())
            {
                currentExp = 0;
                level++;
                if (expMap.ContainsKey(level))
                {
                    maxExp = expMap[level];
                }
                else {
                    // A level missing from the map gets a threshold of 9999.
                    maxExp = 9999;
                }
                onLevelUp.Invoke();
            }
            SaveData();
        }

        /// <summary>
        /// 現在のレベルが最大レベルかどうか
        /// </summary>
        public bool IsMaxLevel()
        {
            // Only an exact match with the master-data maximum counts as the maximum level.
            return level == this.MaxLevel;
        }

        /// <summary>
        /// ルートの選択が必要なレベルかどうか。
        /// </summary>
        /// <returns></returns>
        public bool IsMultiRouteStartLevel()
        {
            return (level == SingletonMonoBehaviour<MasterDataManager>.Instance.GameSystem.multiRouteStartLevel);
        }

        /// <summary>
        /// 初期データ作成
        /// </summary>
        public void Reset()
        {
            level = 1;
            currentExp = 0;
            // Requires the map to have an entry for level 1; there is no 9999 fallback here.
            maxExp = expMap[level];
            onUpdateCurrentExp.Invoke();
            SaveData();
        }

        /// <summary>
        /// 動作データ読込、反映
        /// </summary>
        public virtual void LoadData(PlayData data)
        {
            string key = this.GetType().FullName;
            currentExp = data.Load<int>(key, "currentExp", 0);
            level = data.Load<int>(key, "level", 1);
            // maxExp is not saved; it is rebuilt from the loaded level with the same 9999 fallback
            // as LevelUp.
            maxExp = expMap.ContainsKey(level) ? expMap[level] : 9999;
        }

        /// <summary>
        /// 動作データ保存処理
        /// </summary>
        public virtual void SaveData()
        {
            var playDataManager = SingletonMonoBehaviour<PlayDataManager>.Instance;
            string key = this.GetType().FullName;
            var d = new Dictionary<string, object>();
            d.Add("currentExp", currentExp);
            // Only level and current experience are written; maxExp comes back from expMap in
            // LoadData.
            d.Add("level", level);
            playDataManager.Save(key, d);
        }
    }
}
