/*
 * Runs the main in-game scene. At setup it configures purchases, ads, UI and spawned characters,
 * then it reacts to level-ups, menu buttons and app pause or resume. Lasting game state lives in
 * the StoryDataManager and GameLevelManager singletons, which these methods read and write
 * directly, so flags such as ValidSpown, CheckUsedAnItem, ProcessTalk and FirstHalfExp carry
 * across calls and scenes. Popups are chained through OverlayManager, where each popup's OnClose
 * listener opens the next step (stage clear, then item get, then book). Tutorial guidance goes
 * through the navigation label and the flashing navigationAllow objects, and enemies are respawned
 * from the saved character count plus the time since QuitTime was last stored.
 */
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.CQCommon.MasterData;
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.Momotaro.Game;
using jp.co.Fentatro.Momotaro.Purchase;
using jp.co.Fentatro.Momotaro.UI;
using Soomla.Store;
using System.IO;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using jp.co.Fentatro.Momotaro.Common;
using jp.co.Fentatro.Momotaro.MasterData;
using System.Collections;
using System.Collections.Generic;
using System.IO.Compression;

namespace jp.co.Fentatro.Momotaro.Game
{
    /// <summary>
    /// Scene controller built on BaseInGameSceneManager, overriding its hooks (GameSetup, Start,
    /// Update, OnLevelUp, EvolutionEvent and others). targetSpowner is cast to ExTargetSpowner in
    /// many places, so the scene must assign that subtype or those casts throw.
    /// </summary>
    public class InGameSceneManager : BaseInGameSceneManager
    {
        /// <summary>
        /// Popup handed to OverlayManager.AddItem when a level is cleared; its child named "Image"
        /// gets the current stage item's sprite just before.
        /// </summary>
        [SerializeField]
        protected GameObject stageClearPanel;

        /// <summary>
        /// Popup opened when the stage-clear popup closes; ItemGet and ItemGetByClear set its
        /// "Image" child sprite and its item name.
        /// </summary>
        [SerializeField]
        protected GameObject itemGetPanel;

        /// <summary>
        /// Opened by the book button with the banner hidden, and by ClearStory with IsStageClear
        /// set on the resulting popup.
        /// </summary>
        [SerializeField]
        protected GameObject bookPanel;

        [SerializeField]
        protected GameObject tabCollectionBookPanel;

        [SerializeField]
        protected GameObject talkPanel;

        [SerializeField]
        protected GameObject storyPanel;

        /// <summary>
        /// Holds the NavigationLabel that SetInfoText fills; Update hides it once the label stops
        /// processing and no flash is running.
        /// </summary>
        [SerializeField]
        protected GameObject navigation;

        /// <summary>
        /// First of five indicator objects; HideAllows turns all five off, and each tutorial text
        /// method turns a single one on and makes it flash.
        /// </summary>
        [SerializeField]
        protected GameObject navigationAllow;

        [SerializeField]
        protected GameObject navigationAllow2;

        [SerializeField]
        protected GameObject navigationAllow3;

        [SerializeField]
        protected GameObject navigationAllow4;

        [SerializeField]
        protected GameObject navigationAllow5;

        /// <summary>
        /// Shown by Update only while the navigation label is processing or FlasherProcess is true.
        /// </summary>
        [SerializeField]
        protected GameObject navigationPanel;

        /// <summary>
        /// Text that Update rewrites every frame with the summed incense stock.
        /// </summary>
        [SerializeField]
        protected GameObject incenseCount;


        [SerializeField]
        protected GameObject insencePanel;

        [SerializeField]
        protected GameObject presentPanel;

        [SerializeField]
        protected GameObject background;

        [SerializeField]
        protected GameObject mainMenu;

        [SerializeField]
        protected GameObject itemMenu;

        [SerializeField]
        protected GameObject adMovie;

        [SerializeField]
        protected GameObject adUtility;

        /// <summary>
        /// Target of the alpha tweens in FadeIn, FadeOut and FadeInAndOut.
        /// </summary>
        [SerializeField]
        protected GameObject fadePanel;

        [SerializeField]
        public Text logText;

        public int MaxCharacterCount { get; set; }

        /// <summary>
        /// True while the kill-hint flash from SetKillOneEnemyText runs; it keeps navigationPanel
        /// visible in Update until FlashEnd clears it.
        /// </summary>
        public bool FlasherProcess { get; set; }

        /// <summary>
        /// Makes the kill hint in SetKillOneEnemyText appear once; SetStartNextStageText sets it
        /// back to false at tutorial level 1.
        /// </summary>
        private bool firstKill = false;

        private bool usedItem = false;

        private string adId = "YOUR_ADFURIKUN_APP_ID";


        private DateTime startTime;

        /// <summary>
        /// Runs once per scene load, before the story or talk chains start. The max-level check
        /// comes first so that a finished game reopens on the stage-clear popup rather than on
        /// tutorial or next-stage guidance.
        /// </summary>
        protected override void GameSetup()
        {
            //Soomla初期化
            SoomlaStore.Initialize(GetSoomlaAssets());

            // Loads a story texture from Resources and writes it as a PNG into persistentDataPath
            // on every setup, replacing any earlier file; EncodeToPNG requires the texture import
            // to be readable.
            Texture2D texture = Resources.Load<Texture2D>("Textures/Stories/story_1_13");
            System.IO.File.WriteAllBytes(Application.persistentDataPath + "/sns_momotaro_incense.png", texture.EncodeToPNG());

            //UI表示
            SingletonMonoBehaviour<UIManager>.Instance.SwitchUI(UIManager.UIType.Main);

            // Ties the gauge's level-up event to OnLevelUp, which drives all stage-clear popups
            // and item rewards.
            expGauge.GetComponent<ExpGauge>().OnLevelUp.AddListener(OnLevelUp);

            // When IsPlaingTutorial is set, the tutorial flag is cleared before the branches below
            // read IsTutorial.
            if (SingletonMonoBehaviour<StoryDataManager>.Instance.IsPlaingTutorial)
            {
                SingletonMonoBehaviour<StoryDataManager>.Instance.IsTutorial = false;
            }

            //ゲーム全クリアチェック
            if (SingletonMonoBehaviour<GameLevelManager>.Instance.IsMaxLevel())
            {
                //ステージクリアポップアップ表示
                StageItem item = GameDataUtils.GetStageItem(true, false);
                // Same popup and listener as OnLevelUp's final-level branch, so reloading at max
                // level still ends in ItemGetByClear and then ClearStory.
                Image image = stageClearPanel.transform.FindChild("Image").GetComponent<Image>();
                image.sprite = item.LoadItem();

                GameObject popUp = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(stageClearPanel.gameObject);
                popUp.GetComponent<PopUpViewManager>().OnClose.AddListener(ItemGetByClear);

                background.GetComponent<BackgroundChanger>().Reset();
            }
            else
            {
                if (SingletonMonoBehaviour<StoryDataManager>.Instance.IsTutorial)
                {
                    SetTutorialMenuSetting();
                }

                if (!SingletonMonoBehaviour<StoryDataManager>.Instance.IsTutorial && SingletonMonoBehaviour<GameLevelManager>.Instance.Level == 1)
                {
                    // Invoke finds the method by its name string, so renaming
                    // SetStartNextStageText silently stops this delayed hint; the 1.5 s delay runs
                    // after setup finishes.
                    Invoke("SetStartNextStageText", 1.5f);
                }
            }

            // ProcessTalk is set in ShowNextTalk and cleared in EndTalk and RestartGame, so a true
            // value here means a talk was left open and it is reopened.
            if (SingletonMonoBehaviour<StoryDataManager>.Instance.ProcessTalk)
            {
                ShowNextTalk();
            }

            // Restores the book-selection menu state that OnLevelUp set and EndTalk clears.
            if (SingletonMonoBehaviour<StoryDataManager>.Instance.BookSelectProcess)
            {
                mainMenu.GetComponent<ExMainMenu>().BookAndCollectionBookAndPresentActive();
            }

            HideAllows();

            GameObject adUtilityObject = GameObject.Find("AdfurikunUtility");
            // The ad object is looked up by its scene name, and the custom-size ad is added only
            // when that object exists; the numeric layout arguments are passed as they stand.
            if (adUtilityObject != null)
            {
                AdfurikunUtility script = adUtilityObject.GetComponent<AdfurikunUtility>();
                script.addCustomSizeAd(
                    adId,
                    450.0f,
                    40.0f,
                    250.0f,
                    100.0f,
                    default(AdfurikunBannerAd.AndroidTransition),
                    true);

            }

            AudioManager.PlaySound("GamePlay");
            // Both ad movie flags are cleared on every scene setup.
            SingletonMonoBehaviour<StoryDataManager>.Instance.AdMovieStart = false;
            SingletonMonoBehaviour<StoryDataManager>.Instance.AdMovieEnd = false;
        }

        /// <summary>
        /// Runs after the base Start: it places the player, restores enemies and then either starts
        /// the story chain or fades the screen in.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            ((ExTargetSpowner)targetSpowner).PlayerSpown();

            //*****************************************
            //キャラクタースポーン
            //*****************************************
            int useStage = SingletonMonoBehaviour<StoryDataManager>.Instance.UsedItemCount;
            int level = SingletonMonoBehaviour<GameLevelManager>.Instance.Level;
            // Example: level 3 with UsedItemCount 2 matches level - 1, so if the stage is not
            // cleared this branch runs; level 3 with UsedItemCount 1 falls to the else branch.
            if ((level == 1 || useStage == (level - 1)) && !SingletonMonoBehaviour<StoryDataManager>.Instance.IsCleard)
            {
                // When IsFirstBoot is still false, existing characters are removed and the flag is
                // set, so enemies are restored only from the next start onward.
                if (SingletonMonoBehaviour<StoryDataManager>.Instance.IsFirstBoot)
                {
                    EnemySpown();
                }
                else
                {
                    //初スポーンは表示しない
                    ((ExTargetSpowner)targetSpowner).ResetCharacter();
                    SingletonMonoBehaviour<StoryDataManager>.Instance.IsFirstBoot = true;
                }
            }
            else
            {
                //2ステージチュートリアルの時は出さない
                //最終話は出さない
                if (SingletonMonoBehaviour<StoryDataManager>.Instance.ValidSpown && !SingletonMonoBehaviour<GameLevelManager>.Instance.IsMaxLevel())
                {
                    // Same guard as OnApplicationPause's resume path: no spawn at level 2 during
                    // the tutorial, none at max level, and none once ValidSpown is false.
                    if (level != 2 || !SingletonMonoBehaviour<StoryDataManager>.Instance.IsTutorial)
                    {
                        EnemySpown();
                    }
                }
            }

            //ストーリー再生
            if (SingletonMonoBehaviour<StoryDataManager>.Instance.StoryViewCount == 0)
            {
                // A StoryViewCount of 0 means no talk has been closed yet; EndTalk increments it,
                // so the story-then-talk chain runs until the first talk closes.
                ShowNextStory();
            }
            else
            {
                // Fade starts only when the story is skipped; the story path leaves the fade panel
                // as it is.
                FadeOut(0.5f);
            }
        }

        /// <summary>
        /// Rebuilds enemies from the saved count, then adds extra ones for the time since QuitTime.
        /// Called from Start and on app resume.
        /// </summary>
        protected void EnemySpown()
        {
            // CheckUsedAnItem is set by OnLevelUp after a non-final clear, so no enemies appear
            // until that flag is cleared outside this class.
            if (SingletonMonoBehaviour<StoryDataManager>.Instance.CheckUsedAnItem)
            {
                return;
            }

            // QuitTime is stored on pause, on quit and by SaveQuitTime; the difference in seconds
            // drives the timed spawns below.
            TimeSpan span = DateTime.Now - SingletonMonoBehaviour<StoryDataManager>.Instance.QuitTime;
            double elapsedTime = span.TotalSeconds;
            Debug.Log("Save QuiteTime:" + SingletonMonoBehaviour<StoryDataManager>.Instance.QuitTime);
            Debug.Log("QuitTime:" + elapsedTime + " CurrentCharacterCount:" + SingletonMonoBehaviour<StoryDataManager>.Instance.CurrentCharacterCount);

            // The count is read once before the loop so that calls inside the loop cannot change
            // how many characters are restored.
            int currentCount = SingletonMonoBehaviour<StoryDataManager>.Instance.CurrentCharacterCount;

            ((ExTargetSpowner)targetSpowner).Reset();

            for (int i = 0; i < currentCount; i++)
            {
                ((ExTargetSpowner)targetSpowner).CharacterSpown();

                Debug.Log("spown!" + SingletonMonoBehaviour<StoryDataManager>.Instance.CurrentCharacterCount);
            }



            // Example: 95 s elapsed with a timeOut of 30 gives floor(3.17) = 3; with
            // CurrentCharacterCount 8 the sum 11 exceeds 10, so count becomes 10 - 8 = 2.
            double count = Math.Floor(elapsedTime / ((ExTargetSpowner)targetSpowner).timeOut);
            Debug.Log("Count:" + count);
            if (10 < (count + SingletonMonoBehaviour<StoryDataManager>.Instance.CurrentCharacterCount))
            {
                //残数が種類異常になる場合は
                count = 10 - SingletonMonoBehaviour<StoryDataManager>.Instance.CurrentCharacterCount;
            }

            // If the stored count is already above 10, count ends negative and this loop runs zero
            // times.
            for (int i = 0; i < count; i++)
            {
                ((ExTargetSpowner)targetSpowner).CharacterSpown();

                Debug.Log("timeout spown!" + SingletonMonoBehaviour<StoryDataManager>.Instance.CurrentCharacterCount);
            }
        }

        /// <summary>
        /// Also invoked by name from SetUseIncenseText, so the method name must stay as it is.
        /// </summary>
        protected void HideAllows()
        {
            navigationAllow.SetActive(false);
            navigationAllow2.SetActive(false);
            navigationAllow3.SetActive(false);
            navigationAllow4.SetActive(false);
            navigationAllow5.SetActive(false);
        }

        /// <summary>
        /// Each frame it refreshes the incense counter, forwards taps to targets and shows or hides
        /// the navigation panel.
        /// </summary>
        protected override void Update()
        {
            //インセンスカウント更新
            Dictionary<int, int> dic = SingletonMonoBehaviour<StoryDataManager>.Instance.StockIncense;
            if (dic != null)
            {
                int count = 0;
                // Key 0 holds blue incense and key 1 red, as the incense buttons use them. For
                // example {0:2, 1:1} shows "x3", an empty dictionary shows "x0", and a null
                // dictionary leaves the text unchanged.
                if (dic.Count != 0)
                {
                    count = dic[0] + dic[1];
                }
                incenseCount.GetComponent<Text>().text = "x" + count;
            }

            //移動したか
            GoingOutAction();

            // The panel stays up while the label is still processing or a kill-hint flash runs;
            // otherwise both the label object and the panel are turned off.
            if (navigation.GetComponent<Momotaro.UI.NavigationLabel>().IsProcess || FlasherProcess)
            {
                navigationPanel.SetActive(true);
            }
            else
            {
                navigation.SetActive(false);
                navigationPanel.SetActive(false);
            }
        }

        /// <summary>
        /// Asset set handed to SoomlaStore.Initialize in GameSetup.
        /// </summary>
        protected override IStoreAssets GetSoomlaAssets()
        {
            return new SoomlaAssets();
        }
        //ターゲットにヒット
        public override void OnHitTarget(BaseCollectionItem item)
        {
        }

        /// <summary>
        /// Hides both the standard banner and the custom-size ad at index 0; ShowBanner reverses
        /// both and is attached as OnClose of the book, collection and item popups.
        /// </summary>
        public void HiddenBanner()
        {
            adUtility.GetComponent<AdfurikunUtility>().hideBannerAd(0);
            adUtility.GetComponent<AdfurikunUtility>().hideCustomSizeAd(0);
        }

        public void ShowBanner()
        {
            adUtility.GetComponent<AdfurikunUtility>().showBannerAd(0);
            adUtility.GetComponent<AdfurikunUtility>().showCustomSizeAd(0);
        }

        /// <summary>
        /// Opens the book popup with banners hidden until it closes; during the tutorial it first
        /// clears the indicators and the navigation text.
        /// </summary>
        public virtual void OnToucBookButton()
        {
            HiddenBanner();

            if (SingletonMonoBehaviour<StoryDataManager>.Instance.IsTutorial)
            {
                HideAllows();
                SetInfoText(null);
            }

            AudioManager.PlaySFX(105);
            GameObject popUp = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(bookPanel.gameObject);
            popUp.GetComponent<PopUpViewManager>().OnClose.AddListener(ShowBanner);

            usedItem = true;
        }

        public virtual void OnTouchCollectionBookButton()
        {
            HiddenBanner();

            AudioManager.PlaySFX(105);
            GameObject popUp = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(tabCollectionBookPanel.gameObject);
            popUp.GetComponent<PopUpViewManager>().OnClose.AddListener(ShowBanner);
        }

        public virtual void OnTouchItemButton()
        {
            HiddenBanner();

            AudioManager.PlaySFX(105);
            GameObject popUp = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(insencePanel.gameObject);
            popUp.GetComponent<PopUpViewManager>().OnClose.AddListener(ShowBanner);
        }

        /// <summary>
        /// Unlike the other menu buttons, this one leaves the banner visible and adds no close
        /// listener.
        /// </summary>
        public virtual void OnToucPresentButton()
        {
            AudioManager.PlaySFX(105);
            GameObject popUp = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(presentPanel.gameObject);
        }

        /// <summary>
        /// Plays the fade and SFX even when no blue incense is left; only the stock decrement and
        /// the spawns depend on the stock.
        /// </summary>
        public virtual void OnTouchBlueIncenseButton()
        {
            AudioManager.PlaySFX(106);
            FadeInAndOut(1.0f);
            Dictionary<int, int> dic = SingletonMonoBehaviour<StoryDataManager>.Instance.StockIncense;
            if (dic[0] != 0)
            {
                dic[0]--;

                //青お香の処置
                var target = GameDataUtils.GetCollectionItem(false, false);
                // One blue incense spawns ten copies of the same collection item through the base
                // spawner.
                for (int i = 0; i < 10; i++)
                {
                    targetSpowner.CharacterSpown(target);
                }

            }
            if (SingletonMonoBehaviour<StoryDataManager>.Instance.IsTutorial)
            {
                SetUseIncenseText();
            }

            itemMenu.GetComponent<Momotaro.UI.ItemMenu>().DeactiveMenu();
        }

        /// <summary>
        /// Consumes one red incense if any is left; its effect is only the UsedRedIncense flag,
        /// which OnLevelUp clears on the next level-up.
        /// </summary>
        public virtual void OnTouchRedIncenseButton()
        {
            AudioManager.PlaySFX(106);
            Dictionary<int, int> dic = SingletonMonoBehaviour<StoryDataManager>.Instance.StockIncense;
            if (dic[1] != 0)
            {
                dic[1]--;
                SingletonMonoBehaviour<StoryDataManager>.Instance.UsedRedIncense = true;
            }

            itemMenu.GetComponent<Momotaro.UI.ItemMenu>().DeactiveMenu();
        }

        protected override void ShowStage()
        {

        }

        /// <summary>
        /// This method has no yield, so it is not an iterator: the spawn runs as soon as the method
        /// is called, and the base coroutine is returned for the caller to run.
        /// </summary>
        protected override IEnumerator EvolutionEvent()
        {

            CollectionItem item = GameDataUtils.GetCollectionItem(true, false);
            targetSpowner.CharacterSpown(item);

            return base.EvolutionEvent();
        }

        /// <summary>
        /// Turns on the ad movie menu before the base bonus logic runs.
        /// </summary>
        public override void StartBonus(bool isUseStoreItem)
        {
            adMovieMenu.SetActive(true);
            base.StartBonus(isUseStoreItem);
        }

        /// <summary>
        /// Increments the stage clear count and enables book selection, then shows the stage-clear
        /// popup. At max level, closing it leads to ItemGetByClear; otherwise it leads to ItemGet.
        /// </summary>
        protected override void OnLevelUp()
        {
            //レベルアップ
            SingletonMonoBehaviour<StoryDataManager>.Instance.StageClearCount += 1;
            SingletonMonoBehaviour<StoryDataManager>.Instance.BookSelectProcess = true;

            mainMenu.GetComponent<ExMainMenu>().BookAndCollectionBookAndPresentActive();

            //ゲーム全クリアチェック
            if (SingletonMonoBehaviour<GameLevelManager>.Instance.IsMaxLevel())
            {
                //ステージクリアポップアップ表示
                StageItem item = GameDataUtils.GetStageItem(true, false);
                Image image = stageClearPanel.transform.FindChild("Image").GetComponent<Image>();
                image.sprite = item.LoadItem();

                // Final-level path: closing this popup opens ItemGetByClear, whose close opens
                // ClearStory.
                GameObject popUp = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(stageClearPanel.gameObject);
                popUp.GetComponent<PopUpViewManager>().OnClose.AddListener(ItemGetByClear);

                //クリアアイテムセット
                SingletonMonoBehaviour<StoryDataManager>.Instance.AddItem();

                // SaveData is called after ValidSpown is set to false but before the spawner
                // reset, so the saved state already blocks automatic spawning.
                background.GetComponent<BackgroundChanger>().Reset();

                //鬼の自動出現をストップ
                SingletonMonoBehaviour<StoryDataManager>.Instance.ValidSpown = false;

                //最終の状態を保存しておく
                SingletonMonoBehaviour<StoryDataManager>.Instance.SaveData();
                ((ExTargetSpowner)targetSpowner).Reset();
            }
            else
            {
                //ステージクリアポップアップ表示
                StageItem item = GameDataUtils.GetStageItem(true, false);
                Image image = stageClearPanel.transform.FindChild("Image").GetComponent<Image>();
                image.sprite = item.LoadItem();

                GameObject popUp = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(stageClearPanel.gameObject);
                // On a non-final clear, closing the popup opens ItemGet only; there is no further
                // chain.
                popUp.GetComponent<PopUpViewManager>().OnClose.AddListener(ItemGet);

                ((ExTargetSpowner)targetSpowner).Reset();

                //1話ターゲット出現なしの処理
                SetTutorialMenuSetting();
                if (SingletonMonoBehaviour<StoryDataManager>.Instance.IsTutorial)
                {
                    int level = SingletonMonoBehaviour<GameLevelManager>.Instance.Level;
                    // Tutorial levels 1 and 2 keep the tutorial and point at the book; reaching
                    // level 3 or higher ends the tutorial and clears the navigation text.
                    if (2 < level)
                    {
                        SingletonMonoBehaviour<StoryDataManager>.Instance.IsTutorial = false;
                        SetInfoText(null);
                    }
                    else
                    {
                        SetSelectBookText();

                        mainMenu.GetComponent<ExMainMenu>().BookOnlyActive();
                    }
                }
                else
                {
                    HideAllows();
                    Invoke("SetStartNextStageText", 1.5f);
                }

                // After a normal clear, spawning stops and CheckUsedAnItem makes EnemySpown return
                // early, so no enemies come back until these flags change.
                SingletonMonoBehaviour<StoryDataManager>.Instance.AddItem();
                SingletonMonoBehaviour<StoryDataManager>.Instance.ValidSpown = false;
                SingletonMonoBehaviour<StoryDataManager>.Instance.CheckUsedAnItem = true;
            }

            itemMenu.GetComponent<Momotaro.UI.ItemMenu>().DeactiveMenu();

            // Red incense lasts until the next level-up, whichever branch ran.
            if (SingletonMonoBehaviour<StoryDataManager>.Instance.UsedRedIncense)
            {
                SingletonMonoBehaviour<StoryDataManager>.Instance.UsedRedIncense = false;
            }
        }

        public void ChangeBackground()
        {
            background.GetComponent<BackgroundChanger>().Change();
        }

        /// <summary>
        /// Shows only the first indicator, flashing 10 times, with book-selection text that neither
        /// auto-hides nor plays SFX.
        /// </summary>
        protected void SetSelectBookText()
        {
            HideAllows();

            navigationAllow.SetActive(true);
            navigationAllow.GetComponent<Flasher>().Flash(10);

            SetInfoText(GetTutorialText(CollectionItem.SerifType.MATER_FULL), false, false);
        }

        /// <summary>
        /// Sets the tutorial menu immediately and delays the hint text by the given seconds,
        /// through an Invoke by name.
        /// </summary>
        public void SetStartNextStageTextForDelay(float delay)
        {
            SetTutorialMenuSetting();
            Invoke("SetStartNextStageText", delay);
        }

        /// <summary>
        /// Only at tutorial level 1 is the menu restricted to the collection book; in every other
        /// case the menu is left as it is.
        /// </summary>
        public void SetTutorialMenuSetting()
        {
            //1:ステージでのブック表示
            if (SingletonMonoBehaviour<StoryDataManager>.Instance.IsTutorial && SingletonMonoBehaviour<GameLevelManager>.Instance.Level == 1)
            {
                mainMenu.GetComponent<ExMainMenu>().CollectionBookActive();
            }
        }

        /// <summary>
        /// Chooses the hint text for the current stage from the tutorial state, the level,
        /// UsedItemCount and the stage's item. It always resets FirstHalfExp, so SetHalfExpText can
        /// fire again.
        /// </summary>
        public void SetStartNextStageText()
        {
            //1ステージ目
            if (SingletonMonoBehaviour<StoryDataManager>.Instance.IsTutorial && SingletonMonoBehaviour<GameLevelManager>.Instance.Level == 1)
            {
                SetInfoText(GetTutorialText(CollectionItem.SerifType.INIT));
                firstKill = false;
            }
            else
            {
                int level = SingletonMonoBehaviour<GameLevelManager>.Instance.Level;
                int useStage = SingletonMonoBehaviour<StoryDataManager>.Instance.UsedItemCount;
                // Example: at level 4 with UsedItemCount 2, the stage counts as cleared and
                // spawning is stopped; at level 4 with UsedItemCount 3 the code checks the stage
                // item below.
                if (useStage == (level - 2))
                {
                    SetInfoText(GetInfoText(CollectionItem.SerifType.CLEAR_STAGE));
                    SingletonMonoBehaviour<StoryDataManager>.Instance.ValidSpown = false;
                    if (SingletonMonoBehaviour<StoryDataManager>.Instance.IsTutorial)
                    {
                        navigationAllow.SetActive(true);
                        navigationAllow.GetComponent<Flasher>().Flash(10);
                    }
                }
                else
                {
                    ExMasterDataManager masterDataManager = (ExMasterDataManager)SingletonMonoBehaviour<MasterDataManager>.Instance;
                    StageMaster stageMaster = (StageMaster)masterDataManager.StageMaster;

                    if (1 < level)
                    {
                        // StageItems is indexed from zero, so level 3 reads index 2. At level 1
                        // outside the tutorial, neither text branch runs and no hint is set.
                        BaseStageItem stageItem = stageMaster.StageItems[level - 1];
                        string itemId = ((StageItem)stageItem).ItemId;
                        if (SingletonMonoBehaviour<StoryDataManager>.Instance.ContainsStockItem(itemId) && !SingletonMonoBehaviour<StoryDataManager>.instance.CheckUsedAnItem)
                        {
                            SetInfoText(GetInfoText(CollectionItem.SerifType.INIT));
                        }
                        else
                        {
                            // Clear text is shown without auto-hide and without SFX when the stage
                            // item is not stocked or an item has already been used.
                            SetInfoText(GetInfoText(CollectionItem.SerifType.CLEAR_STAGE), false, false);
                        }
                    }
                }
            }

            SingletonMonoBehaviour<StoryDataManager>.Instance.FirstHalfExp = false;
        }

        /// <summary>
        /// Last link of the final-level chain: it clears the story route and opens the book popup
        /// marked as a stage-clear visit.
        /// </summary>
        protected virtual void ClearStory()
        {
            SingletonMonoBehaviour<StoryRouteManager>.Instance.Clear();

            GameObject popUp = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(bookPanel.gameObject);
            popUp.GetComponent<BookPanel>().IsStageClear = true;
        }


        /// <summary>
        /// Ending goes through RestartGame, so the ending popup and the reset share one path.
        /// </summary>
        protected override void StartEnding()
        {
            //ゲーム終了

            //ポップアップ表示
            RestartGame();

            //ゲームリセット
        }

        /// <summary>
        /// Shows the ending popup; the real reset happens only when it closes, in
        /// RestartGameProcess. Clearing ProcessTalk stops GameSetup from reopening a talk.
        /// </summary>
        public override void RestartGame()
        {
            GameObject popUp = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(endingPanel);
            popUp.GetComponent<PopUpViewManager>().OnClose.AddListener(RestartGameProcess);

            SingletonMonoBehaviour<StoryDataManager>.Instance.FirstHalfExp = false;
            SingletonMonoBehaviour<StoryDataManager>.Instance.ProcessTalk = false;
        }

        /// <summary>
        /// Resets level, story route, gauge and spawner, removes characters, then reopens every
        /// menu and replays the story chain from ShowNextStory.
        /// </summary>
        protected void RestartGameProcess()
        {
            Debug.Log("Restart Game ****");
            //ゲームステート初期化
            SingletonMonoBehaviour<GameLevelManager>.Instance.Reset();

            //ストーリー関係初期化
            SingletonMonoBehaviour<StoryRouteManager>.Instance.Reset();

            //EXPゲージ初期化
            expGauge.GetComponent<ExpGauge>().Reset();

            //ターゲットスポーン設定を初期化
            ((ExTargetSpowner)targetSpowner).Reset();

            //ターゲット削除
            ((ExTargetSpowner)targetSpowner).ResetCharacter();

            mainMenu.GetComponent<ExMainMenu>().AllActive();
            SetInfoText(GetInfoText(CollectionItem.SerifType.INIT));
            
            ShowNextStory();
        }

        /// <summary>
        /// Shows the current stage item's sprite and name; unlike ItemGetByClear, nothing else
        /// follows when it closes.
        /// </summary>
        protected void ItemGet()
        {
            //GetItemを表示する
            StageItem item = GameDataUtils.GetStageItem(true, false);

            Image image = itemGetPanel.gameObject.transform.FindChild("Image").GetComponentInChildren<Image>();
            image.sprite = item.LoadItem();

            GameObject popUp = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(itemGetPanel.gameObject);
            popUp.GetComponent<ItemGetPanel>().SetItemName(item.GetItemName());
        }

        /// <summary>
        /// Same display as ItemGet, but closing it continues to ClearStory.
        /// </summary>
        protected void ItemGetByClear()
        {
            //GetItemを表示する
            StageItem item = GameDataUtils.GetStageItem(true, false);

            Image image = itemGetPanel.gameObject.transform.FindChild("Image").GetComponentInChildren<Image>();
            image.sprite = item.LoadItem();

            GameObject popUp = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(itemGetPanel.gameObject);
            popUp.GetComponent<ItemGetPanel>().SetItemName(item.GetItemName());
            popUp.GetComponent<PopUpViewManager>().OnClose.AddListener(ClearStory);



        }

        /// <summary>
        /// Flashes the first indicator 10 times and shows the tutorial use-item text.
        /// </summary>
        public void UseItemTutorial()
        {
            HideAllows();

            //お香を使ってね

            navigationAllow.SetActive(true);
            navigationAllow.GetComponent<Flasher>().Flash(10);

            SetInfoText(GetTutorialText(CollectionItem.SerifType.USE_ITEM));
        }

        public void NextCharacterSpwan()
        {
            //ターゲット出現
            ((ExTargetSpowner)targetSpowner).NextCharacterSpawn();
        }

        /// <summary>
        /// Always plays story entry 1 in play-only mode; closing it opens the talk through
        /// ShowNextTalk, and closing the talk calls EndTalk.
        /// </summary>
        public void ShowNextStory()
        {
            ExMasterDataManager masterDataManager = (ExMasterDataManager)SingletonMonoBehaviour<MasterDataManager>.Instance;
            StoryMaster storyMaster = masterDataManager.Story;

            //ストーリー表示（パレード）
            StoryItem storyItem = storyMaster.Items[1];

            GameObject popUp = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(storyPanel.gameObject);
            popUp.GetComponent<PopUpViewManager>().OnClose.AddListener(ShowNextTalk);
            StoryPanel story = popUp.GetComponent<StoryPanel>();

            //ストーリー再生のみ
            story.StoryPlayOnly = true;
            popUp.GetComponent<StoryPanel>().Item = storyItem;
        }

        /// <summary>
        /// ProcessTalk stays true until EndTalk runs, so a scene reload during the talk reopens it
        /// in GameSetup.
        /// </summary>
        public void ShowNextTalk()
        {
            //ポップアップ表示
            GameObject popUp = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(talkPanel.gameObject);
            popUp.GetComponent<PopUpViewManager>().OnClose.AddListener(EndTalk);

            SingletonMonoBehaviour<StoryDataManager>.Instance.ProcessTalk = true;
        }

        /// <summary>
        /// Counts one finished talk, clears the talk and book-selection flags, and opens only the
        /// book during the tutorial or every menu otherwise.
        /// </summary>
        public void EndTalk()
        {
            SingletonMonoBehaviour<StoryDataManager>.Instance.StoryViewCount += 1;
            SingletonMonoBehaviour<StoryDataManager>.Instance.ProcessTalk = false;

            SingletonMonoBehaviour<StoryDataManager>.Instance.BookSelectProcess = false;
            if (SingletonMonoBehaviour<StoryDataManager>.Instance.IsTutorial)
            {
                mainMenu.GetComponent<ExMainMenu>().BookOnlyActive();
            }
            else
            {
                mainMenu.GetComponent<ExMainMenu>().AllActive();
            }
        }

        /// <summary>
        /// Runs once until firstKill is reset: it flashes the fifth indicator twice and sets
        /// FlasherProcess, which FlashEnd clears when the flash finishes.
        /// </summary>
        public void SetKillOneEnemyText()
        {
            if (!firstKill)
            {
                navigationAllow5.SetActive(true);
                Flasher flasher = navigationAllow5.GetComponent<Flasher>();
                flasher.OnFlashEnd.AddListener(FlashEnd);
                flasher.Flash(2);
                FlasherProcess = true;

                SetInfoText(GetTutorialText(CollectionItem.SerifType.KILL_ONE_ENEMY));
                firstKill = true;
            }
        }

        private void FlashEnd()
        {
            navigationAllow5.SetActive(false);
            FlasherProcess = false;
        }



        /// <summary>
        /// Shown once until FirstHalfExp is cleared in SetStartNextStageText or RestartGame; the
        /// text auto-hides and plays SFX.
        /// </summary>
        public void SetHalfExpText()
        {
            if (!SingletonMonoBehaviour<StoryDataManager>.Instance.FirstHalfExp)
            {
                SetInfoText(GetInfoText(CollectionItem.SerifType.KILL_HALF_ENEMY), true, true);
                SingletonMonoBehaviour<StoryDataManager>.Instance.FirstHalfExp = true;
            }
        }

        /// <summary>
        /// FirstAllKill is only recorded here; the kill-all text is shown on every call.
        /// </summary>
        public void SetKillAllEnemyText()
        {
            if (!SingletonMonoBehaviour<StoryDataManager>.Instance.FirstAllKill)
            {

                SingletonMonoBehaviour<StoryDataManager>.Instance.FirstAllKill = true;
            }
            SetInfoText(GetInfoText(CollectionItem.SerifType.KILL_ALL_ENEMY));

        }

        public void SetUseItemText()
        {
            HideAllows();

            //初回お香を使った後
            SetInfoText(GetTutorialText(CollectionItem.SerifType.USE_ITEM));
        }

        /// <summary>
        /// Flashes the fourth indicator with the incense info text and opens every menu.
        /// </summary>
        public void SetIncenseInfoText()
        {
            HideAllows();

            navigationAllow4.SetActive(true);
            navigationAllow4.GetComponent<Flasher>().Flash(10);

            SetInfoText(GetInfoText(CollectionItem.SerifType.INCENSE_INFO));

            //1st
            mainMenu.GetComponent<ExMainMenu>().AllActive();
        }

        /// <summary>
        /// Marks the first incense use and flashes the third indicator; the by-name Invoke hides
        /// all indicators 12 seconds later.
        /// </summary>
        public void SetUseIncenseText()
        {
            HideAllows();

            navigationAllow3.SetActive(true);
            navigationAllow3.GetComponent<Flasher>().Flash(10);

            SetInfoText(GetInfoText(CollectionItem.SerifType.USE_INCENSE));

            //2st
            mainMenu.GetComponent<ExMainMenu>().BookAndCollectionBookAndPresentActive();

            SingletonMonoBehaviour<StoryDataManager>.Instance.FirstUsedInsence = true;

            Invoke("HideAllows", 12.0f);
        }

        /// <summary>
        /// The label object is turned off first, and it is turned back on only for a non-empty
        /// list, so passing null or an empty list clears the hint. Properties are set before the
        /// object is reactivated.
        /// </summary>
        public void SetInfoText(List<string> list, bool autoDeactive = false, bool playSFX = true)
        {
            navigation.SetActive(false);

            if (list != null && 0 < list.Count)
            {
                NavigationLabel label = navigation.GetComponent<NavigationLabel>();
                label.Navigations = list;
                label.IsAutoDeactive = autoDeactive;
                label.PlaySFX = playSFX;
                navigation.SetActive(true);
            }
        }

        /// <summary>
        /// Grants one blue incense (key 0) on top of the kill-all text, then flashes the second
        /// indicator.
        /// </summary>
        public void SetTutorialIncense()
        {
            SetKillAllEnemyText();

            Dictionary<int, int> dic = SingletonMonoBehaviour<StoryDataManager>.Instance.StockIncense;
            dic[0]++;

            HideAllows();

            navigationAllow2.SetActive(true);
            navigationAllow2.GetComponent<Flasher>().Flash(10);
        }

        /// <summary>
        /// Both text getters read the serif list from a collection item; they differ only in the
        /// second flag passed to GetCollectionItem.
        /// </summary>
        protected virtual List<string> GetTutorialText(CollectionItem.SerifType type)
        {
            CollectionItem collectionData = GameDataUtils.GetCollectionItem(false, true);
            return collectionData.GetSerif(type);
        }

        protected virtual List<string> GetInfoText(CollectionItem.SerifType type)
        {
            CollectionItem collectionData = GameDataUtils.GetCollectionItem(false, false);
            return collectionData.GetSerif(type);
        }

        /// <summary>
        /// 図鑑とコレクションブックのみ開くようにしたメニューをアクティブにする
        /// </summary>
        public void ActiveBookAndCollectionMenu()
        {
            mainMenu.GetComponent<ExMainMenu>().BookAndCollectionBookActive();
        }

        /// <summary>
        /// 全てのメニューを開くようにしたメニューをアクティブにする
        /// </summary>
        public void SetAllActiveMenu()
        {
            mainMenu.GetComponent<ExMainMenu>().AllActive();
        }

        //広告再生
        public void PlayAdMovie(UnityAction endEvent, UnityAction failedEvent)
        {
            // Listeners are added to the same AdMovie component on each call. If Play returns
            // false, the failure callback runs at once.
            AdMovie movie = adMovie.GetComponent<AdMovie>();
            movie.OnPlayEnd.AddListener(endEvent);
            movie.OnPlayFailed.AddListener(failedEvent);

            if (!movie.Play())
            {
                failedEvent();
            }
        }

        //フェードイン
        //fromMask 0f -> toMask 1f
        public void FadeIn(float delay = 0.0f, UnityAction onFinish = null)
        {
            // Tweens the fade panel to alpha 1, using the given delay argument and an optional
            // finish callback.
            TweenAlpha.Tween(fadePanel, delay, 1.0f, onFinish);
        }

        //フェードアウト
        //fromMask 1f -> toMask 0f
        public void FadeOut(float delay = 0.0f, UnityAction onFinish = null)
        {
            TweenAlpha.Tween(fadePanel, delay, 0.0f, onFinish);
        }

        /// <summary>
        /// Tweens the panel toward 1 and then, in the completion callback, back toward 0, each step
        /// using the same duration.
        /// </summary>
        public void FadeInAndOut(float duration)
        {
            TweenUtils.FadeOut(fadePanel, duration, 1.0f, () => { 
                TweenUtils.FadeIn(fadePanel, duration, 0.0f, null); 
            });
        }

        //UpdateのOutをコピー
        //Update時の処理を追加するのはとても大変なのでコピーで対応
        protected override void GoingOutAction()
        {
            // Runs on a mouse-down or a UI swipe. Taps over UI are ignored; otherwise every hit
            // target reported by CameraChanger receives its hit position.
            if (Input.GetMouseButtonDown(0) || BaseCameraController.IsSwipeOnUi())
            {
                if (BaseCameraController.IsTouchOnUi(Input.mousePosition))
                {
                    return;
                }

                var touchedTargets = SingletonMonoBehaviour<CameraChanger>.Instance.GetHittedTargets();
                foreach (CameraChanger.HittedTarget hittedTarget in touchedTargets)
                {
                    hittedTarget.controller.HitAction(hittedTarget.hitPosition);
                }
            }
        }

        //-----------------------------
        //アプリが閉じたタイミングを保存
        //-----------------------------
        private void OnApplicationPause(bool pauseStatus)
        {
            // Pausing stores QuitTime. Resuming respawns enemies with the same guards as Start's
            // non-first-boot path, so time spent in the background adds enemies.
            if (pauseStatus)
            {
                //----------------
                //終了時間を保存
                //----------------
                SingletonMonoBehaviour<StoryDataManager>.Instance.QuitTime = DateTime.Now;
            }
            else
            {
                //再開のみ

                //ValidSpownがtrueなら
                if (SingletonMonoBehaviour<StoryDataManager>.Instance.ValidSpown)
                {
                    int level = SingletonMonoBehaviour<GameLevelManager>.Instance.Level;
                    if (!SingletonMonoBehaviour<GameLevelManager>.Instance.IsMaxLevel())
                    {
                        if (level != 2 || !SingletonMonoBehaviour<StoryDataManager>.Instance.IsTutorial)
                        {
                            EnemySpown();
                        }
                    }
                }

            }

        }

        /// <summary>
        /// Public hook for storing QuitTime at points other than pause or quit.
        /// </summary>
        public void SaveQuitTime()
        {
            SingletonMonoBehaviour<StoryDataManager>.Instance.QuitTime = DateTime.Now;
        }

        /// <summary>
        /// Stores QuitTime so the next EnemySpown can count the time the app was closed.
        /// </summary>
        private void OnApplicationQuit()
        {
            SingletonMonoBehaviour<StoryDataManager>.Instance.QuitTime = DateTime.Now;
        }
    }
}
