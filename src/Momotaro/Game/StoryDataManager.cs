/*
 * Singleton that keeps the player's persistent story progress: reward ids stocked per level, used
 * item history, incense stock, tutorial and first-event flags, counters, timers, volume, and
 * purchase and ad flags. Nearly every property setter stores its value and immediately calls
 * SaveData, which gathers all fields into one dictionary and passes it to PlayDataManager.Save
 * under the class's full name. LoadData reverses this, reading each key with a default while
 * loadMode holds off saving. The default item timer uses shareInterval, which Initialize reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.MasterData;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.Momotaro.MasterData;
using jp.co.Fentatro.Momotaro.Common;


namespace jp.co.Fentatro.Momotaro.Game
{
    /// <summary>
    /// 監視対象 : void Load(Playdata)
    /// データ保存時に自動的に呼ばれます
    /// </summary>
    public class StoryDataManager : SingletonMonoBehaviour<StoryDataManager>, IPlayDataControl
    {
        // お香取得情報
        protected Dictionary<int, List<string>> stockItems = new Dictionary<int, List<string>>();

        /// <summary>
        /// お香使用履歴
        /// </summary>
        protected List<string> usedItems = new List<string>();

        /// <summary>
        /// 在庫お香情報
        /// </summary>
        protected Dictionary<int, int> stockIncense = new Dictionary<int, int>();

        /// <summary>
        /// 音量
        /// </summary>
        private float volume;

        /// <summary>
        /// ストーリー表示回数
        /// </summary>
        private int storyViewCount;

        /// <summary>
        /// ステージクリア回数
        /// </summary>
        private int stageClearCount;

        /// <summary>
        /// アイテム使用した回数
        /// </summary>
        private int usedItemCount;

        /// <summary>
        /// 広告表示時間（秒）
        /// </summary>
        private int shareInterval;

        #region シェアボーナス位置情報
        private bool validSpown;
        // Validかどうかはタイマー以外にも共有が必要な為、別途判定用フラグを保持します
        public bool ValidSpown
        {
            get
            {
                return validSpown;
            }
            set
            {
                validSpown = value;
                // Each setter in this class saves the whole snapshot, so assigning several
                // properties in a row writes the full state once per assignment.
                SaveData();
            }
        }

        /// <summary>
        /// 【SNSシェア】が選択されたかどうか
        /// </summary>
        private bool isShare;

        public bool IsShare
        {
            get { return isShare; }
            set
            {
                isShare = value;
                Debug.Log("Set IsShare=" + value);
                SaveData();
            }
        }

        /// <summary>
        /// [取得/設定]最後に使用されたお香ID
        /// </summary>
        private string usedItem;

        public string UsedItem
        {
            get
            {
                return usedItem;
            }
            set
            {
                usedItem = value;
                SaveData();
            }
        }
        #endregion

        #region ヒント（探索）
        /// <summary>
        /// 新規獲得、アイテム使用補記フラグ
        /// </summary>
        private bool checkUsedAnItem;

        public bool CheckUsedAnItem
        {
            get
            {
                return checkUsedAnItem;
            }
            set
            {
                checkUsedAnItem = value;
                SaveData();
            }
        }

        /// <summary>
        /// [取得/設定]ストーリー確認後フラグ
        /// </summary>
        private bool processTalk;
        public bool ProcessTalk
        {
            get
            {
                return processTalk;
            }
            set
            {
                processTalk = value;
                SaveData();
            }
        }
        #endregion

        #region アプリ復帰/再起動制御

        /// <summary>
        /// アプリ終了した時刻
        /// </summary>
        private DateTime quitTime;
        public DateTime QuitTime
        {
            get { return quitTime; }
            set
            {
                quitTime = value;
                SaveData();
            }
        }
        #endregion

        #region フェイスADハードシップ
        /// <summary>
        /// アイテム取得タイマー
        /// </summary>
        /// <value>The timer.</value>
        public GameTimer Timer { get; set; }

        /// <summary>
        /// 敵湧きタイマー
        /// </summary>
        public GameTimer EnemyTimer
        {
            get;
            set;
        }

        private bool buyBlueIncense;

        public bool BuyBlueIncense
        {
            get
            {
                return buyBlueIncense;
            }
            set
            {
                buyBlueIncense = value;
                SaveData();
            }
        }

        private bool buyRedIncense;

        public bool BuyRedIncense
        {
            get
            {
                return buyRedIncense;
            }
            set
            {
                buyRedIncense = value;
                SaveData();
            }
        }

        private bool buyProcess;

        public bool BuyProcess
        {
            get
            {
                return buyProcess;
            }
            set
            {
                buyProcess = value;
                SaveData();
            }
        }

        private bool adMovieStart;

        public bool AdMovieStart
        {
            get
            {
                return adMovieStart;
            }
            set
            {
                adMovieStart = value;
                SaveData();
            }
        }

        private bool adMovieEnd;

        public bool AdMovieEnd
        {
            get
            {
                return adMovieEnd;
            }
            set
            {
                adMovieEnd = value;
                SaveData();
            }
        }

        private int currentCharacterCount;

        public int CurrentCharacterCount
        {
            get
            {
                return currentCharacterCount;
            }
            set
            {
                currentCharacterCount = value;
                Debug.Log("Set CurrentCharacterCount:" + value);
                SaveData();
            }
        }

        private bool isFirstBoot;

        public bool IsFirstBoot
        {
            get
            {
                return isFirstBoot;
            }
            set
            {
                isFirstBoot = value;

                SaveData();
            }
        }
        #endregion
        /// <summary>
        /// ゲームタイマーのリセット
        /// </summary>
        public void ResetTimer()
        {
            // Timer is only created in LoadData, so calling this before the first load throws a
            // NullReferenceException. The same holds for EnemyTimer in ResetEnemyTimer.
            Timer.ResetTimer();
        }

        public void ResetEnemyTimer()
        {
            EnemyTimer.ResetTimer();
        }

        /// <summary>
        /// チュートリアル中
        /// </summary>
        private bool isTutorial;

        public bool IsTutorial
        {
            get
            {
                return isTutorial;
            }
            set
            {
                isTutorial = value;
                SaveData();
            }
        }

        /// <summary>
        /// お香使用履歴
        /// </summary>
        private bool usedRedIncense = false;

        public bool UsedRedIncense
        {
            get
            {
                return usedRedIncense;
            }
            set
            {
                usedRedIncense = value;
                SaveData();
            }
        }

        private bool firstKill;

        public bool FirstKill
        {
            get
            {
                return firstKill;
            }
            set
            {
                firstKill = value;
                SaveData();
            }
        }

        private bool firstAllKill;

        public bool FirstAllKill
        {
            get
            {
                return firstAllKill;
            }
            set
            {
                firstAllKill = value;
                SaveData();
            }
        }

        private bool firstHalfExp;

        public bool FirstHalfExp
        {
            get
            {
                return firstHalfExp;
            }
            set
            {
                firstHalfExp = value;
                SaveData();
            }
        }

        private bool firstUsedInsence;

        public bool FirstUsedInsence
        {
            get
            {
                return firstUsedInsence;
            }
            set
            {
                firstUsedInsence = value;
                SaveData();
            }
        }

        private bool firstUsedItem;

        public bool FirstUsedItem
        {
            get
            {
                return firstUsedItem;
            }
            set
            {
                firstUsedItem = value;
                SaveData();
            }
        }

        /// <summary>
        /// （最初の）チュートリアルプレイ中
        /// </summary>
        public bool IsPlaingTutorial
        {
            get
            {
                // True while any of these three first-event flags is set; FirstAllKill and
                // FirstHalfExp do not count. The value is derived, so SaveData does not store it.
                return FirstKill || FirstUsedInsence || FirstUsedItem;
            }
        }


        private bool bookSelectProcess;

        public bool BookSelectProcess
        {
            get
            {
                return bookSelectProcess;
            }
            set
            {
                bookSelectProcess = value;
                SaveData();
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Casts the master's GameSystem to GameSystemMaster. The interval read here feeds the
            // default Timer in LoadData and GetShareInterval, so it has to be set before either
            // runs.
            this.shareInterval = ((GameSystemMaster)SingletonMonoBehaviour<MasterDataManager>.Instance.GameSystem).adMoviePlayInterval;
        }

        bool loadMode;

        /// <summary>
        /// プレイデータが読み込まれた後に呼ばれる関数
        /// データの参照を直に持たないこと！別の変数に代入！
        /// </summary>
        public virtual void LoadData(PlayData data)
        {
            // Makes SaveData return early until loadMode is cleared below, so a save reached
            // during this stretch cannot write half-loaded fields.
            loadMode = true;

            // クラス名をそのままキー名に使用する
            string keyName = this.GetType().FullName;

            // データを取り出してコード内の対象変数列に代入していく
            this.stockItems     = data.Load(keyName, "stockItems", new Dictionary<int, List<string>>());
            // Each key string here must match the one SaveData writes, or that value will not
            // round-trip between save and load.
            this.usedItems      = data.Load(keyName, "usedItems", new List<string>());
            this.stockIncense   = data.Load(keyName, "stockIncense", new Dictionary<int, int>());
            // An empty incense stock is seeded with keys 0 and 1 at zero, so both entries exist
            // for readers of StockIncense.
            if(this.stockIncense.Count == 0)
            {
                this.stockIncense[0] = 0;
                this.stockIncense[1] = 0;
            }

            // isTutorial defaults to true, and so does validSpown below. Every other loaded flag
            // defaults to false.
            this.isTutorial     = data.Load(keyName, "isTutorial", true);
            this.usedRedIncense = data.Load(keyName, "usedRedIncense", false);
            this.volume         = data.Load(keyName, "volume", 1.0f);
            // Applies the loaded volume to AudioManager through the getter, which does not save.
            AudioManager.SetVolume(this.Volume);

            this.firstKill      = data.Load(keyName, "firstKill", false);
            this.firstAllKill   = data.Load(keyName, "firstAllKill", false);
            this.firstHalfExp   = data.Load(keyName, "firstHalfExp", false);
            this.firstUsedInsence = data.Load(keyName, "firstUsedInsence", false);
            this.firstUsedItem  = data.Load(keyName, "firstUsedItem", false);

            this.storyViewCount = data.Load(keyName, "storyViewCount", 0);
            this.stageClearCount = data.Load(keyName, "stageClearCount", 0);
            this.usedItemCount  = data.Load(keyName, "usedItemCount", 0);

            // The default item timer has its time set shareInterval seconds before now. With
            // shareInterval 300 on a fresh save, time lands five minutes in the past.
            var timer = new GameTimer()
            {
                time = System.DateTime.Now.AddSeconds(-1 * this.shareInterval)
            };

            this.Timer          = data.Load(keyName, "timer", timer);

            this.validSpown     = data.Load(keyName, "validSpown", true);
            this.isShare        = data.Load(keyName, "isShare", false);
            this.usedItem       = data.Load<string>(keyName, "usedItem", null);

            this.checkUsedAnItem = data.Load(keyName, "checkUsedAnItem", false);
            this.processTalk    = data.Load(keyName, "processTalk", false);

            // Cleared before the remaining lines. Those lines assign fields or the EnemyTimer
            // auto-property directly, so they still trigger no save.
            this.loadMode = false;

            // A missing enemyTimer defaults to a new GameTimer with no time set here.
            EnemyTimer = data.Load(keyName, "enemyTimer", new GameTimer());

            // A missing quitTime defaults to the moment of loading.
            quitTime   = data.Load(keyName, "quitTime", System.DateTime.Now);

            buyBlueIncense = data.Load(keyName, "buyBlueIncense", false);
            buyRedIncense = data.Load(keyName, "buyRedIncense", false);

            adMovieStart = data.Load(keyName, "adMovieStart", false);
            adMovieEnd = data.Load(keyName, "adMovieEnd", false);

            currentCharacterCount = data.Load(keyName, "currentCharacterCount", 0);

            isFirstBoot = data.Load(keyName, "isFirstBoot", false);
            bookSelectProcess = data.Load(keyName, "bookSelectProcess", false);
        }

        /// <summary>
        /// プレイデータが保存される前に呼ばれる関数
        /// 変数を事前に対象の変数に代入しておいてください
        /// </summary>
        public virtual void SaveData()
        {
            if (loadMode)
            {
                return;
            }

            PlayDataManager playData = PlayDataManager.Instance;
            string keyName = this.GetType().FullName;

            // Keys must be unique, since Dictionary.Add throws ArgumentException on a duplicate,
            // and each must match its LoadData counterpart. Values are read through the
            // properties, whose getters have no side effects.
            var saveData = new Dictionary<string, object>();
            saveData.Add("stockItems", this.stockItems);
            saveData.Add("usedItems", this.usedItems);
            saveData.Add("stockIncense", this.stockIncense);

            saveData.Add("isTutorial", this.IsTutorial);
            saveData.Add("usedRedIncense", this.UsedRedIncense);
            saveData.Add("volume", this.Volume);

            saveData.Add("firstKill", this.FirstKill);
            saveData.Add("firstAllKill", this.FirstAllKill);
            saveData.Add("firstHalfExp", this.FirstHalfExp);
            saveData.Add("firstUsedInsence", this.FirstUsedInsence);
            saveData.Add("firstUsedItem", this.FirstUsedItem);

            saveData.Add("storyViewCount", this.StoryViewCount);
            saveData.Add("stageClearCount", this.StageClearCount);
            saveData.Add("usedItemCount", this.UsedItemCount);
            saveData.Add("timer", this.Timer);
            saveData.Add("validSpown", this.ValidSpown);
            saveData.Add("isShare", this.IsShare);
            saveData.Add("usedItem", this.UsedItem);

            saveData.Add("checkUsedAnItem", this.CheckUsedAnItem);
            saveData.Add("processTalk", this.ProcessTalk);

            saveData.Add("enemyTimer", this.EnemyTimer);
            saveData.Add("quitTime", this.QuitTime);

            saveData.Add("buyBlueIncense", this.BuyBlueIncense);
            saveData.Add("buyRedIncense", this.BuyRedIncense);

            saveData.Add("adMovieStart", this.AdMovieStart);
            saveData.Add("adMovieEnd", this.AdMovieEnd);

            saveData.Add("currentCharacterCount", this.CurrentCharacterCount);

            saveData.Add("isFirstBoot", this.IsFirstBoot);

            saveData.Add("bookSelectProcess", this.BookSelectProcess);

            // The whole state is passed in one call under the class's full name, the same key that
            // LoadData reads with.
            playData.Save(keyName, saveData);
        }

        public BaseStageItem AddItem()
        {
            // Casts the master manager to ExMasterDataManager and its stage master to StageMaster;
            // a different concrete type throws InvalidCastException.
            BaseStageMaster stageMaster = ((ExMasterDataManager)SingletonMonoBehaviour<MasterDataManager>.Instance).StageMaster;
            // Level minus one is used as a zero-based index: level 3 maps to key 2 in stockItems
            // and to index 2 in StageItems.
            int level = GameLevelManager.Instance.Level - 1;
            // StageItems is indexed directly, so a level outside its range throws.
            BaseStageItem item = ((StageMaster)stageMaster).StageItems[level];
            // ItemId applies StageItem's clear-count switch. Once StageClearCount reaches
            // MaxLevel, the second id is stocked when one exists.
            var itemId = ((StageItem)item).ItemId;
            if (this.stockItems.ContainsKey(level))
            {
                // There is no duplicate check: stocking the same stage reward twice stores the id
                // twice in that level's list.
                this.stockItems[level].Add(itemId);
            }
            else
            {
                var list = new List<string>();

                list.Add(itemId);

                this.stockItems.Add(level, list);
            }

            // Saved explicitly, because changing the dictionary goes through no setter.
            this.SaveData();

            return item;
        }

        public void AddUsedItem(string item)
        {
            // A leading "2_" is stripped before recording, so "2_x" and "x" count as the same used
            // item. ContainsUsedItem and ContainsStockItem strip the query the same way.
            if(item.StartsWith("2_"))
            {
                item = item.Substring("2_".Length);
            }

            if (!usedItems.Contains(item))
            {
                usedItems.Add(item);
            }
            // Assigning through the setter records the last used item and saves, which also
            // persists the list change above.
            this.UsedItem = item;
        }

        public bool ContainsUsedItem(string item)
        {
            if (item.StartsWith("2_"))
            {
                item = item.Substring("2_".Length);
            }

            return usedItems.Contains(item);
        }

        public bool ContainsStockItem(string item)
        {
            bool result = false;
            if (item.StartsWith("2_"))
            {
                item = item.Substring("2_".Length);
            }

            // Searches keys 0 through MaxLevel - 1 only, and stops at the first list containing
            // the id. With MaxLevel 5, entries under key 5 or higher are never seen.
            for (int i = 0; i < GameLevelManager.Instance.MaxLevel; i++)
            {
                if (this.stockItems.ContainsKey(i) == true)
                {
                    if (this.stockItems[i].Contains(item))
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        public List<string> GetStockItem()
        {
            int level = GameLevelManager.Instance.Level - 1;
            // Returns the stored list itself, so changes a caller makes land in the state without
            // a save. A level with no stock gives null, not an empty list.
            if (this.stockItems.ContainsKey(level))
            {
                return stockItems[level];
            }
            return null;
        }

        public void ResetStockItem()
        {
            // Clears all levels without calling SaveData; the cleared state is written on the next
            // save that some setter triggers.
            this.stockItems.Clear();
        }

        public int GetShareInterval()
        {
            // Subtracts the floored value of Timer.GetTotalSeconds from shareInterval. With an
            // interval of 300 and 120.7 seconds, the result is 300 - 120 = 180, and it goes
            // negative once the total passes the interval.
            return this.shareInterval - Mathf.FloorToInt((float)this.Timer.GetTotalSeconds());
        }

        public void MuteVolume()
        {
            // Silences AudioManager without touching the stored volume, so ResetVolume can bring
            // it back.
            AudioManager.SetVolume(0.0f);
        }

        public void ResetVolume()
        {
            // Reapplies the stored Volume to AudioManager, undoing MuteVolume.
            AudioManager.SetVolume(this.Volume);
        }

        /// <summary>
        /// Exposes the live dictionary, so edits made through it are saved only when some later
        /// SaveData runs.
        /// </summary>
        public Dictionary<int, int> StockIncense
        {
            get
            {
                return this.stockIncense;
            }
        }

        public float Volume
        {
            get
            {
                return this.volume;
            }
            set
            {
                this.volume = value;
                // Stores and saves the value but does not call AudioManager.SetVolume. The new
                // level takes effect through ResetVolume or the next LoadData.
                this.SaveData();
            }
        }

        public bool IsCleard
        {
            get
            {
                // Counts as cleared once StageClearCount reaches MaxLevel - 1: with MaxLevel 5, a
                // count of 4 returns true and 3 returns false. StageItem's variant switch needs
                // the full MaxLevel.
                if(StageClearCount < GameLevelManager.Instance.MaxLevel -1)
                {
                    return false;
                }
                return true;
            }
        }

        public int StoryViewCount
        {
            get
            {
                return this.storyViewCount;
            }
            set
            {
                this.storyViewCount = value;
                this.SaveData();
            }
        }

        public int StageClearCount
        {
            get
            {
                return this.stageClearCount;
            }
            set
            {
                // StageItem getters read this count on every access, so raising it to MaxLevel or
                // more switches their reward values immediately.
                this.stageClearCount = value;
                this.SaveData();
            }
        }

        public int UsedItemCount
        {
            get
            {
                return this.usedItemCount;
            }
            set
            {
                this.usedItemCount = value;
                this.SaveData();
            }
        }
    }
}
