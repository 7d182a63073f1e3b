/*
 * Runs the main in-game scene of a level-up collection game. On start it attaches listeners to the
 * level, overlay and evolution events, initializes the store, and picks one opening path: help on
 * first boot, the ending at max level, route selection, or ads and a normal boot. Then it spawns
 * the stage and switches to the main UI. Item buttons add experience and send a soul effect whose
 * arrival fills the exp gauge; the gauge's level-up callback leads to the ending or to the
 * EvolutionEvent coroutine. Many flows start their next step from a popup's OnClose, so they
 * advance only as the player closes each popup.
 */
using jp.co.Fentatro.CQCommon.Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Soomla.Store;
using jp.co.Fentatro.CQCommon.Analytics;
using jp.co.Fentatro.CQCommon.UI;
using UnityEngine.Serialization;

namespace jp.co.Fentatro.CQCommon.Game
{
    /// <summary>
    /// Abstract base for the in-game scene; subclasses supply the store assets and may override any
    /// step of the flow.
    /// </summary>
    public abstract class BaseInGameSceneManager : SceneManager<BaseInGameSceneManager>, ISceneManager
    {
        /// <summary>
        /// 進化イベント終了時に呼び出されます
        /// </summary>
        [System.Serializable]
        public class OnFinishEvolutionEvent : UnityEvent
        {

        }
        /// <summary>
        /// 進化終了時にイベントを呼び出す
        /// </summary>
        [FormerlySerializedAs("OnFinishEvolution")]
        [SerializeField]
        protected OnFinishEvolutionEvent onFinishEvolution = new OnFinishEvolutionEvent();
        /// <summary>
        /// GameSetup attaches its finish listener to the current instance, so replacing the event
        /// after GameSetup drops that listener.
        /// </summary>
        public OnFinishEvolutionEvent OnFinishEvolution { get { return onFinishEvolution; } set { onFinishEvolution = value; } }
        [SerializeField]
        protected Battery battery;
        [SerializeField]
        protected TargetSpowner targetSpowner;
        [SerializeField]
        protected PopUpViewManager evolutionInfomation;
        [SerializeField]
        protected PopUpViewManager storyView;
        [SerializeField]
        protected PopUpViewManager storyRouteView;
        [SerializeField]
        protected PopUpViewManager storyRouteSelectPanel;
        [SerializeField]
        protected PopUpViewManager collectionBook;
        [SerializeField]
        protected PopUpViewManager clearInfomation;
        [SerializeField]
        protected PopUpViewManager smallItemZeroMoviePanel;
        [SerializeField]
        protected PopUpViewManager largeItemZeroMoviePanel;
        [SerializeField]
        protected GameObject endingPanel;
        [SerializeField]
        protected GameObject help;
        [SerializeField]
        protected GameObject soul;
        [SerializeField]
        protected GameObject soulRed;
        [SerializeField]
        protected GameObject expGauge;
        [SerializeField]
        protected GameObject levelupEffect;
        [SerializeField]
        protected GameObject brazier;
        [SerializeField]
        protected GameObject levelUpText;

        [SerializeField]
        private PopUpViewManager triggerAdMoviePanel;

        [SerializeField]
        protected GameObject adMovieMenu;

        /// <summary>
        /// Shared by Update, EvolutionEvent, the going-out buttons and StartBonus; only GoingOut
        /// makes Update act on touches.
        /// </summary>
        public ScreenState screenState;

        public enum ScreenState
        {
            Main,
            GoingOut,
            LevelUp,
            Bonus
        }

        protected float _bulletInterval;
        /// <summary>
        /// ShowStage destroys this object, when set, before spawning the next stage.
        /// </summary>
        protected GameObject stage;
        /// <summary>
        /// Supplies the assets passed to SoomlaStore.Initialize in GameSetup.
        /// </summary>
        protected abstract IStoreAssets GetSoomlaAssets();

        /// <summary>
        /// Registered on GameLevelManager.OnLevelUp; it locks the main UI, pauses exp items and
        /// clears enemies, and the UI is unlocked again at the end of EvolutionEvent or in
        /// RestartGame.
        /// </summary>
        protected virtual void LevelUpEvent()
        {
            SingletonMonoBehaviour<UIManager>.Instance.SetInteractable(UIManager.UIType.Main, false);
            SingletonMonoBehaviour<ExpItemManager>.Instance.Suspend();
            ResetEnemy();
        }
        /// <summary>
        /// Base setup runs first; GameSetup then attaches every listener once for this scene start.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            GameSetup();
        }

        /// <summary>
        /// ゲームを開始します。
        /// 初回のみ起動に必要な処理を行います
        /// </summary>
        protected virtual void GameSetup()
        {
            AudioManager.PlaySound("Home");
            // LevelUpEvent reacts to the level manager, while OnLevelUp reacts to the exp gauge,
            // so the evolution scene starts from the gauge's callback.
            SingletonMonoBehaviour<GameLevelManager>.Instance.OnLevelUp.AddListener(LevelUpEvent);
            expGauge.GetComponent<ExpGauge>().OnLevelUp.AddListener(OnLevelUp);
            // While any overlay is open the bonus banner is suspended and, except on first boot,
            // the ad banner is hidden; the OnClose listener below reverses both.
            SingletonMonoBehaviour<OverlayManager>.Instance.OnOpen.AddListener(() =>
            {
                SingletonMonoBehaviour<BonusManager>.Instance.SuspendBonusBannerDisplay();
                if (!SingletonMonoBehaviour<ApplicationStateManager>.Instance.IsFirstBoot())
                {
                    SingletonMonoBehaviour<AdsManager>.Instance.BannerHide();
                }
            });
            SingletonMonoBehaviour<OverlayManager>.Instance.OnClose.AddListener(() =>
            {
                // Resumes only if the banner was suspended, so a close without a matching open
                // leaves it untouched.
                if (SingletonMonoBehaviour<BonusManager>.Instance.IsSuspendBonusBannerDisplay())
                {
                    SingletonMonoBehaviour<BonusManager>.Instance.ResumeBonusBannerDisplay();
                }
                if (!SingletonMonoBehaviour<ApplicationStateManager>.Instance.IsFirstBoot())
                {
                    SingletonMonoBehaviour<AdsManager>.Instance.BannerShow();
                }
            });
            // After evolution, a pending route selection takes priority; otherwise exp items
            // paused by LevelUpEvent resume and the evolution info popup opens.
            onFinishEvolution.AddListener(() =>
            {
                if (SingletonMonoBehaviour<StoryRouteManager>.Instance.isRouteSelecting)
                {
                    StartRouteSelect();
                }
                else
                {
                    SingletonMonoBehaviour<ExpItemManager>.Instance.Resume();
                    OpenEvolutionInfomation();
                }
            });
            // The store is initialized before the branches, so it happens on every path including
            // first boot.
            SoomlaStore.Initialize(GetSoomlaAssets());

            // The branches are exclusive and checked in order: first boot wins even at max level
            // or during route selection.
            if (SingletonMonoBehaviour<ApplicationStateManager>.Instance.IsFirstBoot())
            {
                // ゲーム起動時にキャッシュをリセットする
                SingletonMonoBehaviour<SingletonInitializer>.Instance.ResourceManager.RemoveAllCache();
                // ゲーム初回起動

                // 起動をアナリティクスに送信
                SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("boot", "initial", "boot", 0);

                BaseCollectionItem item = SingletonMonoBehaviour<CollectItemManager>.Instance.Get(1,StoryRouteManager.Route.Main);

                // On first boot OpenHelp chains SetEndOfFirstBoot and the evolution info popup to
                // the help popup's close.
                OpenHelp();
            }
            else if (SingletonMonoBehaviour<GameLevelManager>.Instance.IsMaxLevel())
            {
                // Maxレベルに到達している
                StartEnding();
            }
            else if (SingletonMonoBehaviour<StoryRouteManager>.Instance.isRouteSelecting)
            {
                // ルート選択中
                StartRouteSelect();
            }
            else
            {
                // ゲーム初回起動ではない
                if (!SingletonMonoBehaviour<ReviewManager>.Instance.ReviewCheck())
                {
                    // Home and start-up interstitial ads are shown only when ReviewCheck returns
                    // false.
                    SingletonMonoBehaviour<AdsManager>.Instance.ShowHome();
                    SingletonMonoBehaviour<AdsManager>.Instance.ShowInst("ApplicationStartInst");
                }

                // 起動をアナリティクスに送信
                SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("boot", "normal", "boot", 0);
            }
            // Runs on every branch, so the stage is spawned even behind the help or ending
            // overlays.
            ShowStage();
            // ゲームUIに切り替える
            SingletonMonoBehaviour<UIManager>.Instance.SwitchUI(UIManager.UIType.Main);
        }

        protected virtual void Update()
        {
            switch (screenState)
            {
                case ScreenState.Main:
                    break;
                case ScreenState.GoingOut:
                    GoingOutAction();
                    break;
                default:
                    break;
            }

            // GetKey stays true every frame the key is held, so the back handler runs on the first
            // such frame.
            if (Input.GetKey(KeyCode.Escape))
            {
                OnBackButtonTouched();
            }
        }
        /// <summary>
        /// バックキーが押下された場合に呼び出されます。
        /// </summary>
        protected virtual void OnBackButtonTouched()
        {
            // Application.Quit()を呼び出して終了しておきます。
            Application.Quit();
        }
        /// <summary>
        /// 終了インスト再生終了後にコールバックされます。
        /// </summary>
        public virtual void OnCallbackInst()
        {
            Application.Quit();
        }
        /// <summary>
        /// 出撃アクション
        /// </summary>
        protected virtual void GoingOutAction()
        {

            // A swipe on UI also counts as a touch here, not only a fresh mouse-down.
            if (Input.GetMouseButtonDown(0) || BaseCameraController.IsSwipeOnUi())
            {
                // タッチ時または、一マス移動後、移動したマスにタッチイベントを移す

                // リアル描画位置のUI上はタップ判定を無効にする
                if (BaseCameraController.IsTouchOnUi(Input.mousePosition) == true)
                {
                    return;
                }

                // Each hit target gets HitAction with its own hit position.
                List<CameraChanger.HittedTarget> hitedTargets = SingletonMonoBehaviour<CameraChanger>.Instance.GetHittedTargets();
                foreach (CameraChanger.HittedTarget target in hitedTargets)
                {
                    target.controller.HitAction(target.hitPosition);
                }
            }
        }
        /// <summary>
        /// 進化イベントを表示します
        /// </summary>
        protected virtual void OpenEvolutionEvent()
        {
            // Sends the current level as the value of the stage-clear event.
            SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("stageclear", "stage", "stage", SingletonMonoBehaviour<GameLevelManager>.Instance.Level);

            targetSpowner.CharacterDisActive();
            // Started by name, so the string must match the EvolutionEvent method.
            StartCoroutine("EvolutionEvent");
        }
        /// <summary>
        /// Level-up sequence: 0.5 s wait, camera move, 1 s effect, white fade-in, text for 1.5 s,
        /// fade-out, 3 s wait, return. Each color loop moves alpha by 0.02 per frame, so a full
        /// fade takes about 50 frames.
        /// </summary>
        protected virtual IEnumerator EvolutionEvent()
        {
            yield return new WaitForSeconds(0.5f);
            if (adMovieMenu != null)
            {
                adMovieMenu.SetActive(false);
            }

            //ここからLvup処理
            BaseCollectionItem character = SingletonMonoBehaviour<CollectItemManager>.Instance.Get(SingletonMonoBehaviour<GameLevelManager>.Instance.Level - 1,StoryRouteManager.Route.Main);

            if (SingletonMonoBehaviour<OverlayManager>.Instance.isActiveAndEnabled)
            {
                SingletonMonoBehaviour<OverlayManager>.Instance.enabled = false;
            }
            // LevelUp makes Update ignore touches until the state returns to Main below.
            screenState = ScreenState.LevelUp;

            if (SingletonMonoBehaviour<BonusManager>.Instance.IsBonusBannerDisplay)
            {
                SingletonMonoBehaviour<BonusManager>.Instance.CloseBonusBanner();
            }
            targetSpowner.StageClear();
            GameObject character_clone = targetSpowner.LvupCharacterSpown(character);
            // The agent is disabled so the clone stays where it was spawned.
            character_clone.GetComponent<NavMeshAgent>().enabled = false;

            //レベルアップようのステージに移動
            SingletonMonoBehaviour<CameraChanger>.Instance.MoveMainStageToLvUpStage();
            // Waits one frame after the camera change before reading the current camera.
            yield return null;

            // Music is lowered to 0.2 for the sequence and restored to 1 near the end.
            AudioManager.SetVolumeMusic(0.2f);
            AudioManager.PlaySFX(106);
            Vector3 vec = new Vector3(0.0f, 0.0f, 10.0f);
            var camera = SingletonMonoBehaviour<CameraChanger>.Instance.getCurrentCamera();
            // Moves the camera 10 units per frame until z is 20 or less, e.g. from z 50 it steps
            // to 40, 30, 20 and stops after three frames.
            while (camera.transform.position.z > 20.0f)
            {
                camera.transform.position -= vec;
                yield return null;
            }
            Instantiate(levelupEffect, new Vector3(0f, 1f, 0f), new Quaternion());
            yield return new WaitForSeconds(1f);

            AudioManager.PlaySFX(107);

            //ここからキャラクター関連
            Material mat = new Material(Shader.Find("Sprites/Default"));
            // The overlay material starts as fully transparent white; raising its alpha turns the
            // character white.
            mat.color = new Color(1f, 1f, 1f, 0f);
            Renderer rend = character_clone.GetComponentInChildren<Renderer>();
            Material[] ms = new Material[2];
            // Keeps only the first original material in slot 0 and puts the overlay in slot 1.
            ms[0] = rend.materials[0];
            ms[1] = mat;
            rend.materials = ms;
            yield return null;
            var c = new Color(0f, 0f, 0f, 0.02f);
            // Starting from alpha 0 this runs about 50 frames before reaching 1.
            while (rend.materials[1].color.a < 1f)
            {
                rend.materials[1].color += c;
                yield return null;
            }
            //　テキスト表示
            var UILvText = Instantiate(levelUpText);
            // Parented with worldPositionStays false so the text keeps its prefab layout under
            // uiRoot.
            UILvText.transform.SetParent(uiRoot.transform, false);
            // Called while the white overlay is fully opaque, before it fades out.
            character_clone.GetComponent<TargetController>().SetNormal();
            yield return new WaitForSeconds(1.5f);
            while (rend.materials[1].color.a > 0f)
            {
                rend.materials[1].color -= c;
                yield return null;
            }

            AudioManager.PlaySFX(111);

            yield return new WaitForSeconds(3f);
            SingletonMonoBehaviour<CameraChanger>.Instance.MoveLvUpStageToMainStage();

            targetSpowner.CharacterActive();

            // Back to Main, so going-out touches work again and the main UI is unlocked.
            screenState = ScreenState.Main;
            // ゲームUIに切り替える
            SingletonMonoBehaviour<UIManager>.Instance.SetInteractable(UIManager.UIType.Main, true);
            Destroy(UILvText);
            AudioManager.SetVolumeMusic(1f);
            Destroy(character_clone);
            // Destroys both materials in ms, the overlay and the original taken from the renderer.
            foreach (Material m in ms)
            {
                Destroy(m);
            }

            // Invoked through the property, so the current event instance and its listeners run.
            OnFinishEvolution.Invoke();
        }
        /// <summary>
        /// 進化情報表示
        /// </summary>
        protected virtual void OpenEvolutionInfomation()
        {
            // Hides the ad banner when the popup opens and opens the story view when it closes.
            var item = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(evolutionInfomation.gameObject);
            item.GetComponent<PopUpViewManager>().OnOpen.AddListener(SingletonMonoBehaviour<AdsManager>.Instance.BannerHide);
            // Respawns the stage for the current level and route before the player sees the info.
            ShowStage();
            item.GetComponent<PopUpViewManager>().OnClose.AddListener(OpenStoryView);
            if (adMovieMenu != null)
            {
                adMovieMenu.SetActive(true);
            }
        }
        /// <summary>
        /// Last step of the evolution-info chain; no further listener is attached.
        /// </summary>
        public virtual void OpenStoryView()
        {
            var item = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(storyView.gameObject);
        }

        /// <summary>
        /// Level 0 leaves the book on its default page; above 0 it sets the page count to MaxLevel
        /// and scrolls to that page.
        /// </summary>
        public virtual void OpenCollectionBook(int level = 0)
        {
            //日誌情報の読み込み
            targetSpowner.UpdateCollectionBookTextures();

            var item = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(collectionBook.gameObject);


            //　指定されたページに移動
            if (level > 0)
            {
                item.GetComponentInChildren<SnapScrollRect>().HorizontalPages = SingletonMonoBehaviour<GameLevelManager>.Instance.MaxLevel;
                item.GetComponentInChildren<SnapScrollRect>().Scroll(level, 0);
            }
        }
        /// <summary>
        /// 経験値アイテム（花）のボタンが押されたときに呼び出されます。
        /// </summary>
        /// <param name="_bIsLongTap">
        /// 引数が true なら長押し中
        /// </param>
        public virtual void OnTouchSmallExpItemUseButton(bool _bIsLongTap)
        {
            // Without a small item the press does nothing.
            if (SingletonMonoBehaviour<ExpItemManager>.Instance.HasPossessionItem(ExpItem.ItemType.Small) == false)
            {
                return;
            }

            int exp = SingletonMonoBehaviour<ExpItemManager>.Instance.UseItem(ExpItem.ItemType.Small);
            if (SingletonMonoBehaviour<StoryRouteManager>.Instance.IsAllClear())
            {
                // All routes clear gives 1.5x experience rounded up, e.g. 5 becomes 7.5 and then
                // 8.
                exp = Mathf.CeilToInt(exp*1.5f);
            }
            // The level state changes now, while the gauge only catches up when the soul reaches
            // its target.
            bool levelUp = SingletonMonoBehaviour<GameLevelManager>.Instance.AddExp(exp);

            // Possession is checked now, before the soul arrives, so the callback sees the count
            // right after this use.
            bool hasItem = SingletonMonoBehaviour<ExpItemManager>.Instance.HasPossessionItem(ExpItem.ItemType.Small);

            EmitSoul(soul, this.gameObject, () =>
            {
                Debug.Log("Small Exp :" + exp);

                AddExpGaugeTargetExp(exp);
                // The interstitial plays only when this use did not level up and no small items
                // remain.
                if (!levelUp && !hasItem)
                {
                    SingletonMonoBehaviour<AdsManager>.Instance.ShowInst("ItemCountZeroInst");
                }
            });
        }
        /// <summary>
        /// 経験値アイテム（種）のボタンが押されたときに呼び出されます。
        /// </summary>
        public virtual void OnTouchLargeExpItemUseButton()
        {
            // The press is tracked even when no large item is owned.
            SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("main_a", "explarge", "button", 0);
            if (SingletonMonoBehaviour<ExpItemManager>.Instance.HasPossessionItem(ExpItem.ItemType.Large) == false)
            {
                return;
            }

            int exp = SingletonMonoBehaviour<ExpItemManager>.Instance.UseItem(ExpItem.ItemType.Large);
            if (SingletonMonoBehaviour<StoryRouteManager>.Instance.IsAllClear())
            {
                exp = Mathf.CeilToInt(exp*1.5f);
            }
            bool levelUp = SingletonMonoBehaviour<GameLevelManager>.Instance.AddExp(exp);

            bool hasItem = SingletonMonoBehaviour<ExpItemManager>.Instance.HasPossessionItem(ExpItem.ItemType.Large);

            EmitSoul(soulRed, this.gameObject, () =>
            {
                Debug.Log("Large Exp :" + exp);

                AddExpGaugeTargetExp(exp);
                if (!levelUp && !hasItem)
                {
                    // Unlike the small item, running out opens a movie panel tagged for the
                    // large-item-zero timing.
                    GameObject item = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(largeItemZeroMoviePanel.gameObject);
                    item.GetComponent<AdsPanelManager>().timing = AdsPanelManager.AdTiming.LargeExpItemZero;
                }
            });
        }

        public virtual void AddExpGaugeTargetExp(int exp)
        {
            // Passes the amount to the gauge, which raises OnLevelUp that leads to OnLevelUp
            // below.
            expGauge.GetComponent<ExpGauge>().AddTargetExp(exp);
        }

        /// <summary>
        /// 経験値を取得した時のエフェクト
        /// </summary>
        /// <param name="target"></param>
        /// <param name="onTarget"></param>
        protected virtual void EmitSoul(GameObject soulPrefab, GameObject target, UnityAction onTarget)
        {
            // Starts from the touch point moved 60 pixels up; a z of 20 places it 20 units in
            // front of the main camera in ScreenToWorldPoint.
            var p = Input.mousePosition;
            p += Vector3.forward * 20;
            p += Vector3.up * 60;
            GameObject s = Instantiate(soulPrefab, Camera.main.ScreenToWorldPoint(p), Random.rotation);
            // The soul takes this manager's layer.
            s.layer = this.gameObject.layer;
            SoulController sc = s.GetComponent<SoulController>();
            // A SoulController is added when the prefab has none, so SetTarget always has a
            // component to work with.
            if (sc == null)
            {
                sc = s.AddComponent<SoulController>();
            }
            sc.SetTarget(target.transform);
            // onTarget runs when the soul reports reaching the target.
            sc.OnTarget.AddListener(onTarget);
        }

        /// <summary>
        /// 出撃ボタンタッチ
        /// </summary>
        public virtual void OnTouchGoingOutButton()
        {
            // Closes the bonus banner, moves to the going-out stage and sets GoingOut so Update
            // starts handling hits.
            SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("main_a", "out", "button", 0);
            SingletonMonoBehaviour<BonusManager>.Instance.CloseBonusBanner();
            SingletonMonoBehaviour<CameraChanger>.Instance.MoveMainStageToGoingOutStage();
            AudioManager.PlaySound("Battle");
            screenState = ScreenState.GoingOut;
            // ステージに切り替える
            SingletonMonoBehaviour<UIManager>.Instance.SwitchUI(UIManager.UIType.GoingOut);
        }
        /// <summary>
        /// 拠点に戻るボタンタッチ
        /// </summary>
        public virtual void OnTouchBackButton()
        {
            SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("out", "back_a", "button", 0);
            // Returns to the main stage, clears all bullets and shows an interstitial.
            SingletonMonoBehaviour<CameraChanger>.Instance.MoveGoingOutStageToMainStage();
            AudioManager.PlaySound("Home");
            screenState = ScreenState.Main;
            battery.DestroyAllBullet();
            // ゲームUIに切り替える
            SingletonMonoBehaviour<UIManager>.Instance.SwitchUI(UIManager.UIType.Main);

            SingletonMonoBehaviour<AdsManager>.Instance.ShowInst("ChangeShimaToBaseInst");
            if (adMovieMenu != null)
            {
                adMovieMenu.SetActive(true);
            }
        }
        public virtual void OnTouchTriggerAdButton()
        {
            // Timing is set on the serialized panel before it goes to AddItem, while other panels
            // set it on the returned object.
            triggerAdMoviePanel.GetComponent<AdsPanelManager>().timing = AdsPanelManager.AdTiming.PushMovieButton;
            GameObject item = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(triggerAdMoviePanel.gameObject);
        }

        public virtual void OnHitTarget(BaseCollectionItem item)
        {
            // When the stock is empty and the ad can play, the movie panel opens and the ad timer
            // restarts.
            SingletonMonoBehaviour<ExpItemManager>.Instance.UseStockItem(item);
            if (!SingletonMonoBehaviour<ExpItemManager>.Instance.HasStockItem() &&
                SingletonMonoBehaviour<AdsManager>.Instance.IsPlayableSmallExpItemZeroMovieAd())
            {
                GameObject ad = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(smallItemZeroMoviePanel.gameObject);
                ad.GetComponent<AdsPanelManager>().timing = AdsPanelManager.AdTiming.SmallExpItemZero;
                SingletonMonoBehaviour<AdsManager>.Instance.ResetSmallExpItemZeroMovieAdTimer();
            }
        }
        public virtual void OnHitBonusTarget(BaseCollectionItem item)
        {
            // A bonus hit adds the item and reports one hit to the spawner.
            SingletonMonoBehaviour<ExpItemManager>.Instance.AddItem(item);
            targetSpowner.BonusHitAction(1);
        }

        public virtual void RestartGame()
        {
            Debug.Log("Restart Game ****");
            // All resets run inside the fade-out callback; FadeIn starts partway through them.
            SingletonMonoBehaviour<OverlayManager>.Instance.FadeOut(() =>
            {
                SingletonMonoBehaviour<GameLevelManager>.Instance.Reset();
                //ゲームルートのリセット
                SingletonMonoBehaviour<StoryRouteManager>.Instance.Reset();
                SingletonMonoBehaviour<OverlayManager>.Instance.FadeIn();
                expGauge.GetComponent<ExpGauge>().Reset();
                SingletonMonoBehaviour<BonusManager>.Instance.CloseBonusBanner();
                targetSpowner.Reset();
                SingletonMonoBehaviour<ExpItemManager>.Instance.Reset();
                SingletonMonoBehaviour<UIManager>.Instance.SetInteractable(UIManager.UIType.Main, true);
                // When every route is clear the evolution info opens directly; otherwise it opens
                // after the clear-info popup closes.
                if (SingletonMonoBehaviour<StoryRouteManager>.Instance.IsAllClear())
                {
                    OpenEvolutionInfomation();
                }
                else
                {
                    var clearInfo = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(clearInfomation.gameObject);
                    clearInfo.GetComponent<PopUpViewManager>().OnClose.AddListener(() => { OpenEvolutionInfomation(); });
                }
            });
        }

        protected virtual void OpenHelp()
        {
            // Help can open from any caller, but the first-boot chain is attached only while first
            // boot is set.
            GameObject helpObj = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(help);

            if (SingletonMonoBehaviour<ApplicationStateManager>.Instance.IsFirstBoot())
            {
                helpObj.GetComponent<PopUpViewManager>().OnClose.AddListener(() =>
                {
                    // The first-boot flag is cleared only when the help popup closes.
                    SingletonMonoBehaviour<ApplicationStateManager>.Instance.SetEndOfFirstBoot();
                    OpenEvolutionInfomation();

                    SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("boot", "helpend", "helpend", 0);
                });
            }
        }
        protected virtual void OnLevelUp()
        {
            // At max level the route is cleared and the ending starts; below it the evolution
            // sequence plays.
            if (SingletonMonoBehaviour<GameLevelManager>.Instance.IsMaxLevel())
            {
                SingletonMonoBehaviour<StoryRouteManager>.Instance.Clear();
                StartEnding();
            }
            else
            {
                OpenEvolutionEvent();
            }
        }
        public virtual void StartBonus(bool isUseStoreItem)
        {
            // Bonus leaves Update with no per-frame action while the bonus game runs.
            screenState = ScreenState.Bonus;
            SingletonMonoBehaviour<BonusGameManager>.Instance.ResetBonusGame();
            SingletonMonoBehaviour<BonusGameManager>.Instance.StartBonus(isUseStoreItem);
        }
        protected virtual void StartRouteSelect()
        {
            // Items stay paused through both popups and resume only once a route is fixed.
            SingletonMonoBehaviour<ExpItemManager>.Instance.Suspend();
            var item = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(storyRouteView.gameObject);
            item.GetComponent<PopUpViewManager>().OnClose.AddListener(() =>
            {
                var routeSelectView = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(storyRouteSelectPanel.gameObject);
                routeSelectView.GetComponent<StoryRouteSelectPopUpViewManager>().OnFixRoute.AddListener((route) =>
                {
                    // The chosen route is stored before OpenEvolutionInfomation, whose ShowStage
                    // reads it.
                    SingletonMonoBehaviour<StoryRouteManager>.Instance.SetRoute(route);
                    SingletonMonoBehaviour<ExpItemManager>.Instance.Resume();
                    OpenEvolutionInfomation();
                });
            });
        }
        protected virtual void StartEnding()
        {
            // Items stay paused; closing the ending panel calls RestartGame.
            SingletonMonoBehaviour<ExpItemManager>.Instance.Suspend();
            SingletonMonoBehaviour<OverlayManager>.Instance.FadeOut(() =>
            {
                var item = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(endingPanel);
                SingletonMonoBehaviour<OverlayManager>.Instance.FadeIn();
                item.GetComponent<PopUpViewManager>().OnClose.AddListener(() => { RestartGame(); });
            });
        }
        protected virtual void ShowStage()
        {
            if (stage != null)
            {
                Destroy(stage);
            }
            // The stage comes from the master data for the current level and route.
            int level = SingletonMonoBehaviour<GameLevelManager>.Instance.Level;

            StoryRouteManager.Route route = SingletonMonoBehaviour<StoryRouteManager>.Instance.storyRoute;

            BaseStageItem item = SingletonMonoBehaviour<MasterDataManager>.Instance.StageMaster.Get(level, route);
            targetSpowner.StageSpown(item);
        }
        public virtual void ResetEnemy()
        {
            // Clears enemies and refills the stock to full.
            targetSpowner.EnemyClear();
            SingletonMonoBehaviour<ExpItemManager>.Instance.StockFullCharge();
        }
        /// <summary>
        /// Empty hook for subclasses.
        /// </summary>
        public virtual void OnReleaseExpButton()
        {
        }
        void ISceneManager.Save()
        {
            // The explicit interface methods forward to the Save and Load reachable from this
            // class.
            Save();
        }

        void ISceneManager.Load()
        {
            Load();
        }
    }
}
