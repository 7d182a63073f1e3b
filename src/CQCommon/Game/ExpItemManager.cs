/*
 * Produces experience items on timers, keeps them in two stages and turns used items into
 * experience points. Each frame Update asks IsProducible for every ItemType and calls Product,
 * which puts Large items straight into the possession counts and Small items into the stock list;
 * UseStockItem then moves one stock item into Small possession, and UseItem spends a held item for
 * experience. Possession counts, the stock list and one GameTimer per type are shared state that
 * only LoadData assigns, so LoadData has to run before Start, Update or Reset touch them, and most
 * changes are written back through SaveData. When the app starts or returns from pause,
 * addSuspendCount credits the intervals that passed, and on pause local notifications are
 * scheduled. The Large timer is suspended while Large possession sits at its limit and resumed
 * once a Large item is used.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Notification;
using jp.co.Fentatro.CQCommon.Analytics;

namespace jp.co.Fentatro.CQCommon.Game
{
    /// <summary>
    /// 経験値アイテムの管理をします。
    /// 
    /// アイテムの流れ
    /// -> 自動生成 -> 蓄積アイテム -> 所持アイテム -> 使用 ->
    /// </summary>
    public class ExpItemManager : SingletonMonoBehaviour<ExpItemManager>, IPlayDataControl
    {
        /// <summary>
        /// 取得アイテム変化を宣言するデリゲート
        /// </summary>
        [System.Serializable]
        public class OnUpdatePossessionItemEvent : UnityEvent<ExpItem> { }
        /// <summary>
        /// Invoked with the changed item by the private AddPossessionItem overload and by UseItem;
        /// the public AddPossessionItem(ItemType, int) changes counts without invoking it.
        /// </summary>
        [FormerlySerializedAs("OnUpdatePossessionItem")]
        [SerializeField]
        protected OnUpdatePossessionItemEvent onUpdatePossessionItem = new OnUpdatePossessionItemEvent();

        /// <summary>
        /// 取得アイテム変化を宣言するデリゲート
        /// </summary>
        [System.Serializable]
        public class OnUpdateStockItemEvent : UnityEvent<ExpItem> { }
        /// <summary>
        /// Invoked by AddStockItem, UseStockItem and ClearStock; ClearStock passes null, so
        /// listeners have to accept a null item.
        /// </summary>
        [FormerlySerializedAs("OnUpdateStockItem")]
        [SerializeField]
        protected OnUpdateStockItemEvent onUpdateStockItem = new OnUpdateStockItemEvent();

        /// <summary>
        /// 取得アイテム変化を宣言するデリゲート
        /// </summary>
        [System.Serializable]
        public class OnAddStockItemEvent : UnityEvent<ExpItem> { }
        /// <summary>
        /// Invoked only by AddStockItem, once per call, even when the stock limit stopped every
        /// addition.
        /// </summary>
        [FormerlySerializedAs("OnAddStockItem")]
        [SerializeField]
        protected OnAddStockItemEvent onAddStockItem = new OnAddStockItemEvent();

        /// <summary>
        /// Identifiers under which OnApplicationPause schedules the two local pushes on pause and
        /// cancels them on resume.
        /// </summary>
        private static readonly int LN_LARGE_KEY = 100;
        private static readonly int LN_REMINDER_KEY = 101;

        /// <summary>
        /// 所有アイテム
        /// </summary>
        private Dictionary<ExpItem.ItemType, int> possessionItems;

        /// <summary>
        /// 蓄積アイテム
        /// </summary>
        private List<ExpItem> stockItems;

        /// <summary>
        /// アイテム生産タイマ
        /// </summary>
        private Dictionary<ExpItem.ItemType, GameTimer> productTimers;

        /// <summary>
        /// 所有アイテム制限数
        /// </summary>
        public Dictionary<ExpItem.ItemType, int> possessionLimit;

        /// <summary>
        /// 蓄積アイテム制限数
        /// </summary>
        public int smallExpItemStockLimit;

        /// <summary>
        /// Smallアイテム生産間隔
        /// </summary>
        public float smallExpItemProductionInterval;

        /// <summary>
        /// Largeアイテム生産間隔
        /// </summary>
        public float largeExpItemProductionInterval;

        /// <summary>
        /// Flat experience that UseItem returns for one Small item.
        /// </summary>
        public int smallExpItemExp;

        /// <summary>
        /// Treated by UseItem as a percentage of GameLevelManager.MaxExp, not as flat experience;
        /// with MaxExp 250 and a value of 20, one Large item gives floor(250 * 20 / 100) = 50.
        /// </summary>
        public int largeExpItemExp;

        /// <summary>
        /// Moves the Large timer's start time back by one Large interval from now, so the elapsed
        /// time GetProgressProductCount measures from that start covers at least one full interval.
        /// </summary>
        public void AdddLargeExp()
        {
            productTimers[ExpItem.ItemType.Large].time = System.DateTime.Now.AddSeconds(-1f * this.largeExpItemProductionInterval);
        }

        public OnUpdatePossessionItemEvent OnUpdatePossessionItem
        {
            get
            {
                return onUpdatePossessionItem;
            }
            set
            {
                onUpdatePossessionItem = value;
            }
        }

        public OnUpdateStockItemEvent OnUpdateStockItem
        {
            get
            {
                return onUpdateStockItem;
            }
            set
            {
                onUpdateStockItem = value;
            }
        }

        public OnAddStockItemEvent OnAddStockItem
        {
            get
            {
                return onAddStockItem;
            }
            set
            {
                onAddStockItem = value;
            }
        }

        /// <summary>
        /// スクリプト動的生成用に初期化処理を追加しています。
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            var baseGameSystemMaster = SingletonMonoBehaviour<MasterDataManager>.Instance.GameSystem;
            // Only Small and Large limits are filled in here, while Update indexes possessionLimit
            // by every ItemType value through IsProducible, so each value it iterates needs an
            // entry.
            possessionLimit = new Dictionary<ExpItem.ItemType, int>();
            possessionLimit[ExpItem.ItemType.Small] = baseGameSystemMaster.smallExpItemPossessionLimit;
            possessionLimit[ExpItem.ItemType.Large] = baseGameSystemMaster.largeExpItemPossessionLimit;
            smallExpItemStockLimit = baseGameSystemMaster.smallExpItemStockLimit;
            smallExpItemProductionInterval = baseGameSystemMaster.smallExpItemProductionInterval;
            largeExpItemProductionInterval = baseGameSystemMaster.largeExpItemProductionInterval;
            smallExpItemExp = baseGameSystemMaster.smallExpItemExp;
            largeExpItemExp = baseGameSystemMaster.largeExpItemExp;
        }

        void Start()
        {
            // Credits production for the time that passed since the loaded timers' start times;
            // relies on LoadData having already filled the timers.
            addSuspendCount();
        }

        /// <summary>
        /// データをリセットする
        /// </summary>
        public void Reset()
        {
            // Zeroes each type's count and resets its timer; both dictionaries must already hold
            // every enum value, which LoadData arranges before calling this.
            foreach (ExpItem.ItemType type in System.Enum.GetValues(typeof(ExpItem.ItemType)))
            {
                possessionItems[type] = 0;
                productTimers[type].ResetTimer();
            }
            {
                var item = new ExpItem(ExpItem.ItemType.Large);
                // Filling Large possession up to its limit makes AddPossessionItem reset and
                // suspend the Large timer, so a fresh save starts with all Large items held and no
                // Large production running until one is used.
                AddPossessionItem(item, this.possessionLimit[ExpItem.ItemType.Large]);
                // Fills the stock up to smallExpItemStockLimit; Small possession stays at 0.
                StockFullCharge();
                SaveData();
            }
        }

        /// <summary>
        /// 供給アイテム生産プログレスの更新
        /// </summary>
        void Update()
        {
            // Product yields at most one item per type per frame; a backlog after time away is
            // credited in bulk by addSuspendCount instead.
            foreach (ExpItem.ItemType type in System.Enum.GetValues(typeof(ExpItem.ItemType)))
            {
                if (IsProducible(type))
                {
                    this.Product(type);
                }
            }
        }

        /// <summary>
        /// アプリ中断処理
        /// </summary>
        /// <param name="pauseStatus"></param>
        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                // A result of 0 means Large possession is already at its limit, or the last
                // missing item is due now, and then no Large push is scheduled.
                int largeSec = this.getTimeItemFull(ExpItem.ItemType.Large);
                UnityEngine.Debug.Log("LocalNotification. <LargeItem> set = " + largeSec);
                var localNotifyScript = new LocalNotifyScript();
                if (largeSec > 0)
                {
                    localNotifyScript.AddLocalPush(
                        SingletonMonoBehaviour<MasterDataManager>.Instance.Language.getText("LN_LargeItemFullTitle"),
                        SingletonMonoBehaviour<MasterDataManager>.Instance.Language.getText("LN_LargeItemFullText"), 
                        largeSec, 
                        LN_LARGE_KEY);
                }

                // The reminder is scheduled on every pause whatever the item counts are, with this
                // master-data value passed in the same delay argument that receives largeSec.
                int reMinute =
                    SingletonMonoBehaviour<MasterDataManager>.Instance.GameSystem.localNotificationReminder;
                localNotifyScript.AddLocalPush(SingletonMonoBehaviour<MasterDataManager>.Instance.Language.getText("LN_ReminderTitle"),
                    SingletonMonoBehaviour<MasterDataManager>.Instance.Language.getText("LN_ReminderText"), 
                    reMinute, 
                    LN_REMINDER_KEY);

                SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("sleep", "background", "background");
            }
            else {
                // Items for the time spent in the background are credited first; the pushes set at
                // pause are then cancelled by the same keys.
                addSuspendCount();
                var localNotifyScript = new LocalNotifyScript();
                localNotifyScript.CancelLocalPush(LN_LARGE_KEY);
                localNotifyScript.CancelLocalPush(LN_REMINDER_KEY);

                SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("sleep", "foreground", "foreground");
            }
        }

        /// <summary>
        /// 所持アイテムが上限になるまでの時間(秒)
        /// </summary>
        private int getTimeItemFull(ExpItem.ItemType t)
        {
            // f counts the items still needed after the one in progress, whose time comes from
            // GetRemainingProductTime; with limit 5, 2 held, a 600-second interval and 120 seconds
            // left, f = 2 and the result is 2 * 600 + 120 = 1320. The interval is truncated to
            // whole seconds.
            int f = (possessionLimit[t] - possessionItems[t] - 1);
            if (f < 0) {
                return 0;
            }
            float productionInterval = t == ExpItem.ItemType.Small ?  smallExpItemProductionInterval : largeExpItemProductionInterval;
            int sec = f * (int)productionInterval + (int)GetRemainingProductTime(t);
            return sec;
        }

        /// <summary>
        /// アプリが落ちていた時間分、カウントをアイテムに追加する
        /// </summary>
        private void addSuspendCount()
        {
            // For each type, all whole intervals elapsed since the timer start are credited at
            // once: Large into possession, clamped at its limit, and Small into the stock, stopped
            // at the stock limit; anything over a limit is not kept.
            foreach (ExpItem.ItemType type in System.Enum.GetValues(typeof(ExpItem.ItemType)))
            {
                ExpItem item = new ExpItem(type);
                int progCount = GetProgressProductCount(type);
                if (progCount > 0)
                {
                    if (item.type == ExpItem.ItemType.Large)
                    {
                        UnityEngine.Debug.Log("Larget Item Add Count. [" + progCount + "]");
                        AddPossessionItem(item, progCount);
                    }
                    else {
                        UnityEngine.Debug.Log("Small Item Add Count. [" + progCount + "]");
                        AddStockItem(item, progCount);
                    }
                    float productionInterval = type == ExpItem.ItemType.Small ? smallExpItemProductionInterval : largeExpItemProductionInterval;
                    // The part of the elapsed time beyond the credited intervals; with a
                    // 300-second interval and 1000 seconds elapsed, progCount is 3 and leftSeconds
                    // is 100.
                    double leftSeconds = (System.DateTime.Now - productTimers[type].time).TotalSeconds - progCount * productionInterval;
                    ResetProductTimer(type);
                    // After the reset, the start time is moved back by leftSeconds so the partial
                    // interval carries into the next item instead of being lost; ResetProductTimer
                    // has already suspended a full Large timer.
                    productTimers[type].time = productTimers[type].time.AddSeconds(-leftSeconds);
                }
            }
        }

        /// <summary>
        /// アイテム所持数が上限かどうか
        /// </summary>
        /// <returns></returns>
        private bool IsLimitOverPossessionItem(ExpItem.ItemType t)
        {
            // Reaching the limit counts as full, so production stops at exactly the limit.
            return (possessionLimit[t] <= CountPossessionItem(t));
        }

        /// <summary>
        /// あるアイテムが生産可能かどうか
        /// 所持アイテムが上限以下かつタイマーアイテムの生産周期を超えたら生産される
        /// </summary>
        /// <returns></returns>
        public bool IsProducible(ExpItem.ItemType t)
        {
            if (IsLimitOverPossessionItem(t))
            {
                return false;
            }
            // Small is also blocked when the stock is full, since Product sends Small items to the
            // stock rather than to possession.
            if (t == ExpItem.ItemType.Small && this.smallExpItemStockLimit <= CountStockItem())
            {
                return false;
            }
            // Any remaining time above zero means the current interval has not finished.
            if (GetRemainingProductTime(t) > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// アイテムを生産する
        /// 所持アイテムが制限数を超えないように、アイテムは生成されない
        /// </summary>
        private ExpItem Product(ExpItem.ItemType t)
        {
            // Large items go straight to possession and Small items to the stock;
            // ResetProductTimer then starts the next interval and suspends the Large timer if this
            // item filled possession.
            var item = new ExpItem(t);
            if (item.type == ExpItem.ItemType.Large)
            {
                AddPossessionItem(item);
            }
            else {
                AddStockItem(item);
            }

            ResetProductTimer(t);
            return item;
        }

        /// <summary>
        /// アイテムを所持アイテムに追加する
        /// 所持数が超えないように、アイテムは追加されない
        /// </summary>
        private void AddPossessionItem(ExpItem item)
        {
            AddPossessionItem(item, 1);
        }

        /// <summary>
        /// Itemを追加
        /// </summary>
        /// <param name="_eItemType"></param>
        /// <param name="_iNum"></param>
        public void AddPossessionItem(ExpItem.ItemType _eItemType, int _iNum) {
            // Adds, then clamps down to the limit; with limit 3, 2 held and 5 added, the count
            // becomes 7 and is set to 3. This overload saves but does not invoke
            // onUpdatePossessionItem.
            possessionItems[_eItemType] += _iNum;
            if (IsLimitOverPossessionItem(_eItemType))
            {
                possessionItems[_eItemType] = possessionLimit[_eItemType];
            }
            SaveData();
        }

        private void AddPossessionItem(ExpItem item, int num)
        {
            AddPossessionItem(item.type, num);

            ExpItem.ItemType type = item.type;
            // Exactly at the limit the Large timer is reset and suspended so no progress builds up
            // while full; UseItem resumes it once a Large item is spent.
            if (type == ExpItem.ItemType.Large && possessionItems[type] == possessionLimit[type])
            {
                productTimers[type].ResetTimer();
                productTimers[type].Suspend();
            }

            onUpdatePossessionItem.Invoke(item);
            SaveData();
        }

        /// <summary>
        /// Vacuumアイテム経験値追加時に蓄積量MAXを補充する。
        /// </summary>
        public void StockFullCharge() {
            // Asking for smallExpItemStockLimit items and letting AddStockItem stop at the limit
            // fills whatever room is left in the stock.
            var item = new ExpItem(ExpItem.ItemType.Small);
            AddStockItem(item, smallExpItemStockLimit);
            UnityEngine.Debug.Log("stock full charge: " + CountStockItem());
        }

        /// <summary>
        /// アイテムを蓄積アイテムに追加する
        /// 蓄積数が超えないように、アイテムは追加されない
        /// </summary>
        public void AddStockItem(ExpItem item, int num = 1)
        {
            // The same ExpItem instance is added up to num times; the loop stops once the stock
            // reaches its limit, and the events and save below run even if nothing was added.
            for (int i = 0; i < num; i++)
            {
                if (this.smallExpItemStockLimit <= CountStockItem())
                {
                    break;
                }
                stockItems.Add(item);
            }
            onAddStockItem.Invoke(item);
            onUpdateStockItem.Invoke(item);
            SaveData();
        }

        public void AddItem(BaseCollectionItem item)
        {
            // Any collected item becomes one Small possession, clamped at the Small limit by
            // AddPossessionItem.
            var expItem = new ExpItem(ExpItem.ItemType.Small);
            AddPossessionItem(expItem, 1);
        }

        /// <summary>
        /// 所持アイテムを使用し、経験値を返却する。
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public int UseItem(ExpItem.ItemType t)
        {
            // Returns 0 experience and changes nothing when none of that type is held.
            if (HasPossessionItem(t))
            {
                possessionItems[t]--;
                var item = new ExpItem(t);
                onUpdatePossessionItem.Invoke(item);
                // Spending an item drops the count below the limit, so a timer suspended at the
                // limit starts producing again.
                if (productTimers[t].IsSuspend())
                {
                    productTimers[t].Resume();
                }

                if (t == ExpItem.ItemType.Small)
                {
                    return this.smallExpItemExp;
                }
                else {
                    // The Large reward scales with the experience needed for the current level.
                    float maxExp = SingletonMonoBehaviour<GameLevelManager>.Instance.MaxExp;
                    float rate = this.largeExpItemExp;
                    return Mathf.FloorToInt(maxExp * rate / 100);
                }
            }
            return 0;
        }

        /// <summary>
        /// 蓄積アイテムを消費し、所持アイテムに移項する
        /// </summary>
        public void UseStockItem(BaseCollectionItem item)
        {
            if (HasStockItem())
            {
                // The last stock entry is removed. If Small possession is already at its limit,
                // the entry is still consumed and the count stays at the limit.
                int index = CountStockItem() - 1;
                stockItems.RemoveAt(index);

                var baseItem = new ExpItem(ExpItem.ItemType.Small);
                AddPossessionItem(baseItem, 1);
                onUpdateStockItem.Invoke(baseItem);

                SaveData();
            }
        }

        /// <summary>
        /// アイテム生産タイマの生産周期を0にする
        /// </summary>
        public void ResetProductTimer(ExpItem.ItemType t)
        {
            productTimers[t].ResetTimer();
            ExpItem.ItemType type = t;
            // Keeps a full Large type paused right after its timer restarts, matching the check in
            // AddPossessionItem.
            if (type == ExpItem.ItemType.Large && possessionItems[type] == possessionLimit[type])
            {
                productTimers[type].Suspend();
            }
        }

        /// <summary>
        /// アイテムが何個生産出来るのか
        /// タイマーの経過時間が生産周期を超えた数を返却する
        /// </summary>
        /// <returns></returns>
        public int GetProgressProductCount(ExpItem.ItemType t)
        {
            ExpItem item = new ExpItem(t);
            float productionInterval = item.type == ExpItem.ItemType.Small ? this.smallExpItemProductionInterval : this.largeExpItemProductionInterval;
            // Reads the timer's start time directly and does not check IsSuspend.
            System.TimeSpan passTime = System.DateTime.Now - productTimers[t].time;
            // Whole intervals elapsed, rounded down; with a 600-second interval and 1500 seconds
            // elapsed this is 2. A start time in the future gives a negative count, which
            // addSuspendCount skips by testing > 0.
            int num = Mathf.FloorToInt((float)passTime.TotalSeconds / productionInterval);
            return num;
        }

        /// <summary>
        /// アイテム生産までの残り時間(秒)
        /// </summary>
        public float GetRemainingProductTime(ExpItem.ItemType t)
        {
            ExpItem item = new ExpItem(t);
            float productionInterval = item.type == ExpItem.ItemType.Small ? this.smallExpItemProductionInterval : this.largeExpItemProductionInterval;
            // Elapsed time comes from the timer's own GetTotalSeconds here, not from its start
            // time as in GetProgressProductCount.
            var nowSec = (float)productTimers[t].GetTotalSeconds();
            float remainingTime = productionInterval - nowSec;
            // Clamped at 0 once the interval has passed; with a 600-second interval and 450
            // seconds counted, 150 remains.
            return remainingTime < 0 ? 0 : remainingTime;
        }

        /// <summary>
        /// 所持アイテムがあるか
        /// </summary>
        public bool HasPossessionItem(ExpItem.ItemType t)
        {
            return (CountPossessionItem(t) > 0);
        }
        public bool HasStockItem()
        {
            return (CountStockItem() > 0);
        }

        /// <summary>
        /// 所持アイテムの数
        /// </summary>
        public int CountPossessionItem(ExpItem.ItemType t)
        {
            return possessionItems[t];
        }
        public int CountStockItem()
        {
            return stockItems.Count;
        }

        /// <summary>
        /// 生産が一時中断中かどうか
        /// </summary>
        public bool IsSuspend(ExpItem.ItemType t)
        {
            return productTimers[t].IsSuspend();
        }

        /// <summary>
        /// 生産を一時中断する
        /// </summary>
        public void Suspend()
        {
            // Suspends every type's timer, Large and Small alike.
            foreach (var timer in productTimers.Values)
            {
                timer.Suspend();
            }
        }

        /// <summary>
        /// 生産を再開する
        /// </summary>
        public void Resume()
        {
            foreach (ExpItem.ItemType t in productTimers.Keys)
            {
                var type = t;
                // A Large timer stays suspended while Large possession is at or above its limit,
                // so a full Large type is not restarted here.
                if (type == ExpItem.ItemType.Large)
                {
                    if (possessionItems[type] < possessionLimit[type])
                    {
                        productTimers[type].Resume();
                    }
                }
                else {
                    productTimers[type].Resume();
                }
            }
        }

        /// <summary>
        /// 溜まったexpItemを全て削除する。
        /// </summary>
        public void ClearStock()
        {
            stockItems.Clear();
            // Null is passed because no single item changed; the stock is empty afterwards.
            onUpdateStockItem.Invoke(null);
            SaveData();
        }

        /// <summary>
        /// アイテムデータ読み込み処理
        /// </summary>
        public virtual void LoadData(PlayData data)
        {
            // The runtime type's full name is the save key, so a subclass reads and writes its own
            // entry.
            string key = this.GetType().FullName;
            possessionItems = data.Load<Dictionary<ExpItem.ItemType, int>>(key, "possessionItems", new Dictionary<ExpItem.ItemType, int>());
            stockItems = data.Load<List<ExpItem>>(key, "stockItems", new List<ExpItem>());
            productTimers = data.Load<Dictionary<ExpItem.ItemType, GameTimer>>(key, "productTimers", new Dictionary<ExpItem.ItemType, GameTimer>());
            // No saved counts means a first run: each ItemType gets a zero count and a new timer,
            // and Reset then fills Large possession and the stock and saves.
            if (possessionItems.Keys.Count == 0)
            {
                foreach (ExpItem.ItemType type in System.Enum.GetValues(typeof(ExpItem.ItemType)))
                {
                    possessionItems.Add(type, 0);
                    productTimers.Add(type, new GameTimer());
                }
                Reset();
            }
            // Timers restored from the save are restarted here, except a Large timer whose type is
            // at its limit.
            Resume();
        }

        /// <summary>
        /// アイテムデータ保存処理
        /// </summary>
        public virtual void SaveData()
        {
            var playDataManager = SingletonMonoBehaviour<PlayDataManager>.Instance;
            string key = this.GetType().FullName;
            // The entry names match the ones LoadData reads; the collections themselves are
            // stored, not copies.
            var d = new Dictionary<string, object>();
            d.Add("possessionItems", possessionItems);
            d.Add("stockItems", stockItems);
            d.Add("productTimers", productTimers);
            playDataManager.Save(key, d);
        }
    }
}
