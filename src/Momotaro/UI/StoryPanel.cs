/*
 * Runs a story pop-up that reveals story text one line at a time over an image, and lets the
 * player use an item to switch to a changed image and a second set of lines. Start loads the lines
 * and image for Item at Index. It then fades the fade panel and the fade image from opaque to
 * clear, one after the other, and schedules the first UpdateText call. Each UpdateText call adds
 * one line, from storyList or, once UsedItem is true, from changeStoryList. When that list runs
 * out, it shows buttons or moves page on, depending on StoryPlayOnly, EndingPlayOnly, IsEnding and
 * whether the last item was used. The enableProcess flag and CheckProcess both gate UpdateText, so
 * a new line appears only after earlier lines finish fading and never while a button waits for the
 * player. Close is overridden so the panel fades out first, and the base close runs only when that
 * fade completes.
 */
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.Momotaro.Common;
using jp.co.Fentatro.Momotaro.Game;
using jp.co.Fentatro.Momotaro.MasterData;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// ==============================
// ストーリーパネル
// [Assets/Scripts/UI/StoryPanel.cs]
// ==============================

namespace jp.co.Fentatro.Momotaro.UI
{
    public class StoryPanel : PopUpViewManager
    {
        // イメージ画面
        [SerializeField]
        public GameObject image;

        // 使うボタン
        [SerializeField]
        public GameObject useItemButton;

        // 戻るボタン
        [SerializeField]
        public GameObject returnButton;

        // 次へボタン
        [SerializeField]
        public GameObject nextButton;

        // 次へテキストボタン
        [SerializeField]
        public GameObject nextTextButton;

        // 閉じるボタン
        [SerializeField]
        public GameObject closeButton;

        // タイトルパネル
        [SerializeField]
        public GameObject stageTitlePanel;

        // シェアパネル
        [SerializeField]
        public GameObject sharePanel;

        // フェードイン画像
        [SerializeField]
        public GameObject fadeImage;

        // フェードパネル
        [SerializeField]
        public GameObject fadePanel;

        // コンテンツ
        [SerializeField]
        public GameObject content;

        // テキスト
        [SerializeField]
        public GameObject text;

        // スキップ用ボタン
        [SerializeField]
        public GameObject skipButton;

        // ナビゲーション
        [SerializeField]
        public GameObject navigation;

        // ストーリーリスト
        private string[] storyList;

        // アイテム利用後ストーリーリスト
        private string[] changeStoryList;

        // ストーリーインデックス
        private int storyIndex = 0;

        // ページ
        private int page = 0;

        // ページ数
        private int pageCount = 3;

        // 有効処理
        private bool enableProcess = true;

        // 最終ストーリー
        private bool isFinalStory = false;

        // クリア
        private bool isClear = false;

        // 利用後の画像パス
        private string changeImagePath;

        // 効果音再生済み
        private bool isFirstPlaySFX = false;

        // フェードイン処理中
        private bool fadeInProcess = false;

        // 有効エンディング処理
        private bool enableEndingProcess = true;

        // ストーリー利用
        public bool UsedItem { set; get; }

        // エンディング
        public bool IsEnding { set; get; }

        /// <summary>
        /// アイテム
        /// </summary>
        public StoryItem Item { set; get; }

        /// <summary>
        /// インデックス
        /// </summary>
        public int Index { set; get; }

        /// <summary>
        /// パネルの初期色
        /// </summary>
        private Color panelBaseColor;

        /// <summary>
        /// 画像の初期色
        /// </summary>
        private Color imageBaseColor;

        /// <summary>
        /// Stores the starting colours of both fade objects so that every fade step can rebuild the
        /// colour and change only its alpha.
        /// </summary>
        private void Awake()
        {
            // フェードパネルの初期色を取得
            panelBaseColor = fadePanel.GetComponent<Image>().color;

            // 画像の初期色を取得
            imageBaseColor = fadeImage.GetComponent<Image>().color;
        }

        /// <summary>
        /// Item and Index must already be set when this runs, because the first lists and image are
        /// read from them before anything else.
        /// </summary>
        private void Start()
        {
            enableProcess = true;
            enableEndingProcess = true;
            // Only the skip and next-text buttons start visible; the action buttons stay hidden
            // until a list runs out in UpdateText.
            useItemButton.SetActive(false);
            returnButton.SetActive(false);
            nextButton.SetActive(false);
            closeButton.SetActive(false);
            skipButton.SetActive(true);
            nextTextButton.SetActive(true);
            storyIndex = 0;
            // SplitStory gives the lines that AddStoryText hands out one per call, and storyIndex
            // was reset above so reading starts at the first line.
            storyList = StringUtils.SplitStory(Item.GetStory(Index));
            changeStoryList = StringUtils.SplitStory(Item.GetChangeStory(Index));
            image.GetComponent<Image>().sprite = Item.GetImage(Index);

            //-----ED用の処理-----
            if (EndingPlayOnly)
            {
                skipButton.SetActive(false);
                // In ending playback, page starts at Index instead of 0, so UpdateText's page
                // arithmetic continues from this story's own position.
                page = Index;
            }

            //-----ナビゲーション初期化-----
            SetNavigation(false);

            ExMasterDataManager masterDataManager = (ExMasterDataManager)SingletonMonoBehaviour<MasterDataManager>.Instance;
            // The skip check looks at the stage before the current level. At Level 3, skipIndex is
            // 2 and StageItems[2] supplies the item id; at Level 1, skipIndex is 0 and no check is
            // made.
            int skipIndex = SingletonMonoBehaviour<GameLevelManager>.Instance.Level - 1;

            // スキップ判定
            if (0 < skipIndex)
            {
                StageItem stageItem = (StageItem)((StageMaster)masterDataManager.StageMaster).StageItems[skipIndex];
                string itemID = stageItem.ItemId;

                // アイテムを持っていたらスキップボタンを非表示に
                if (SingletonMonoBehaviour<StoryDataManager>.Instance.ContainsStockItem(itemID))
                {
                    skipButton.SetActive(false);
                }
            }

            // Music is muted while the panel fades in; OnFadeInImageComplete raises it again
            // unless the level is the maximum.
            AudioManager.SetVolumeMusic(0);

            // フェードイン開始
            FadeInPanel();
            // The panel fade takes 2 seconds and the image fade another 2, so the first line is
            // requested at 3.5 seconds, before the image fade has ended.
            Invoke("UpdateText", 3.5f);
        }

        /// <summary>
        /// パネルフェードイン開始
        /// </summary>
        private void FadeInPanel()
        {
            // Panel alpha goes from 1 to 0 over 2 seconds; its completion starts the image fade,
            // so the two fades run in sequence.
            iTween.ValueTo(gameObject,
                iTween.Hash("from", 1.0f,
                            "to", 0.0f,
                            "time", 2.0f,
                            "onupdate", "SetFadeInPanelValue",
                            "oncomplete", "OnFadeInPanelComplete"));
        }

        /// <summary>
        /// パネルフェードアウト開始
        /// </summary>
        private void FadeOutPanel()
        {
            // The reverse tween, 0 to 1 over 2 seconds; only its completion callback actually
            // closes the pop-up.
            iTween.ValueTo(gameObject,
                iTween.Hash("from", 0.0f,
                            "to", 1.0f,
                            "time", 2.0f,
                            "onupdate", "SetFadeOutPanelValue",
                            "oncomplete", "OnFadeOutPanelComplete"));
        }

        /// <summary>
        /// フェードパネル値設定
        /// </summary>
        /// <param name="alpha">透明値</param> 
        private void SetFadeInPanelValue(float alpha)
        {
            // iTween calls this by name on each update with the current tween value; keeping
            // panelBaseColor's RGB means only transparency changes.
            fadePanel.GetComponent<Image>().color = new Color(panelBaseColor.r, panelBaseColor.g, panelBaseColor.b, alpha);
        }

        /// <summary>
        /// フェードパネル値設定
        /// </summary>
        /// <param name="alpha">透明値</param> 
        private void SetFadeOutPanelValue(float alpha)
        {
            // Same colour rebuild as the fade-in setter, driven by the 0-to-1 tween so the panel
            // becomes opaque again.
            fadePanel.GetComponent<Image>().color = new Color(panelBaseColor.r, panelBaseColor.g, panelBaseColor.b, alpha);
        }

        /// <summary>
        /// フェードイン完了
        /// </summary>
        private void OnFadeInPanelComplete()
        {
            // fadeInProcess stays true for the whole image fade, and UseItem ignores presses while
            // it is set.
            fadeInProcess = true;
            iTween.ValueTo(gameObject,
                iTween.Hash("from", 1.0f,
                            "to", 0.0f,
                            "time", 2.0f,
                            "onupdate", "SetFadeInImageValue",
                            "oncomplete", "OnFadeInImageComplete"));
        }

        /// <summary>
        /// フェードアウト完了
        /// </summary>
        private void OnFadeOutPanelComplete()
        {
            // The real close happens here, after the fade-out; the Close override below only
            // starts the fade.
            base.Close();
            // Clearing the flag lets OnClickSkip act again the next time the panel is used.
            isFirstPlaySFX = false;

            if (EndingPlayOnly)
            {
                // In ending playback, closing goes back to the "GamePlay" track at the stored
                // volume.
                AudioManager.PlaySound("GamePlay");
                AudioManager.SetVolumeMusic(SingletonMonoBehaviour<StoryDataManager>.Instance.Volume);
            }
        }

        /// <summary>
        /// 画像値設定
        /// </summary>
        /// <param name="alpha">透明値</param> 
        private void SetFadeInImageValue(float alpha)
        {
            fadeImage.GetComponent<Image>().color = new Color(imageBaseColor.r, imageBaseColor.g, imageBaseColor.b, alpha);
        }

        /// <summary>
        /// 画像フェードイン完了
        /// </summary>
        private void OnFadeInImageComplete()
        {
            // At the maximum level no track is started here, so the music muted in Start stays at
            // zero.
            if (!SingletonMonoBehaviour<GameLevelManager>.Instance.IsMaxLevel())
            {
                // エンディングは専用BGMに変更する
                if (EndingItem == "item_10")
                {
                    // The ending track is chosen only when EndingItem equals that exact id; any
                    // other value, including null, plays "Start".
                    AudioManager.PlaySound("Ending");
                }
                else
                {
                    AudioManager.PlaySound("Start");
                }
                AudioManager.SetVolumeMusic(SingletonMonoBehaviour<StoryDataManager>.Instance.Volume);
            }
            fadeInProcess = false;
        }

        private void Update()
        {
        }

        /// <summary>
        /// ナビゲーション切り替え
        /// </summary>
        /// <param name="active">切り替えフラグ true 表示 / false 非表示</param> 
        public void SetNavigation(bool active)
        {
            navigation.SetActive(active);
        }

        /// <summary>
        /// 次ページのストーリーを入力
        /// </summary>
        ///  <param name="page">ストーリーページ</param> 
        ///  <param name="nextImage">次の画像</param> 
        protected void SettingNextStory(int page, Sprite nextImage)
        {
            // Old lines are removed before the new page's lists are loaded, so the content area
            // shows only the current page.
            ClearText();

            // The page parameter, not the field of the same name, selects which story and
            // change-story lists are loaded.
            storyList = StringUtils.SplitStory(Item.GetStory(page));
            changeStoryList = StringUtils.SplitStory(Item.GetChangeStory(page));

            // Reset so that AddStoryText starts from the first line of whichever list UsedItem
            // selects.
            storyIndex = 0;

            //-----ED用の処理-----
            if (EndingPlayOnly)
            {
                // In ending playback, UsedItem is recomputed for each page from that page's item
                // id. The exception is page 5 of an IsEnding run, where UpdateText sets it after
                // this call.
                if (IsEnding == false || page != 5)
                {
                    string itemId = Item.GetItem(page);
                    // The literal "empty" means no item, so the plain story lines are shown.
                    if (itemId == "empty")
                    {
                        UsedItem = false;
                    }
                    else if (itemId.StartsWith("2_"))
                    {
                        // An id starting with "2_" counts as used only after more than 10 stage
                        // clears. With StageClearCount 11 the changed lines show; with 10 the
                        // plain ones do.
                        if (10 < SingletonMonoBehaviour<StoryDataManager>.Instance.StageClearCount)
                        {
                            UsedItem = true;
                        }
                        else
                        {
                            UsedItem = false;
                        }
                    }
                    else
                    {
                        UsedItem = true;
                    }
                }
            }

            // The sprite swap sits in the first fade's completion callback, so the image is
            // replaced between the two fades of fadeImage.
            TweenUtils.FadeOut(fadeImage, 0.5f, 1.0f, delegate { TweenUtils.FadeIn(fadeImage, 0.5f, 0.0f, null); image.GetComponent<Image>().sprite = nextImage; });
        }

        /// <summary>
        /// ストーリーテキスト作成
        /// </summary>
        protected bool AddStoryText()
        {
            // The list is chosen again on every call, so if UsedItem flips partway through a page,
            // reading continues at the same storyIndex in the other list.
            if (UsedItem == false)
            {
                if (storyIndex < storyList.Length)
                {
                    // The line at storyIndex is shown, then the post-increment moves the index to
                    // the next line.
                    AddText(storyList[storyIndex++]);
                    return true;
                }
            }
            else
            {
                if (storyIndex < changeStoryList.Length)
                {
                    AddText(changeStoryList[storyIndex++]);
                    return true;
                }
            }

            // False means the current list is used up, and UpdateText treats that as the end of
            // the page.
            return false;
        }

        /// <summary>
        /// エンディング終了処理
        /// </summary>
        protected void EndingCloseProcess()
        {
            // Close only starts the 2-second fade-out; the game restart is scheduled 2 seconds
            // after this call.
            Close();
            Invoke("EndingRestartProcess", 2f);
        }

        /// <summary>
        /// エンディング再始動処理
        /// </summary>
        protected void EndingRestartProcess()
        {
            SingletonMonoBehaviour<BaseInGameSceneManager>.Instance.RestartGame();
        }

        /// <summary>
        /// テキスト更新
        /// </summary>
        public void UpdateText()
        {
            // Both guards must pass. enableProcess is false while a button waits for the player,
            // and CheckProcess is true while any line is still fading in, so taps during a fade do
            // nothing.
            if (enableProcess && CheckProcess() == false)
            {
                if (AddStoryText() == false)
                {
                    //-----最終的に使ったアイテムの処理-----
                    if (isFinalStory)
                    {
                        // アイテムの処理をスキップ
                        if (page == 2)
                        {
                            // Final-story paging: from page 0 it goes to 1, then 2, both under
                            // pageCount 3 and shown with their change images. From 2 it jumps to 4
                            // and then 5, which falls through to the title page.
                            page = page + 2;
                        }

                        page++;

                        // ページ数未満
                        if (page < pageCount)
                        {
                            SetNavigation(false);
                            changeImagePath = Item.GetChangeImagePath(page);
                            SettingNextStory(page, Item.GetChangeImage(page));
                        }

                        // タイトルを表示してクリアするパターン
                        else if (isClear == false)
                        {
                            // The title page uses the last change image, at index Item.Count - 1;
                            // isClear sends the next exhausted page to the clear branch instead.
                            changeImagePath = Item.GetChangeImagePath(Item.Count - 1);
                            SettingNextStory(page, Item.GetChangeImage(Item.Count - 1));
                            isClear = true;
                        }

                        // クリア処理
                        else
                        {
                            // enableEndingProcess lets the close-and-restart be scheduled only
                            // once, even if UpdateText is called again during the 2-second wait.
                            if (enableEndingProcess)
                            {
                                Invoke("EndingCloseProcess", 2f);
                                enableEndingProcess = false;
                            }
                        }
                    }

                    // 通常処理
                    else
                    {
                        // Storyアプリまたは、EDの処理であれば、処理を変更する
                        if (StoryPlayOnly == false)
                        {
                            // Going home is offered when the used-item count equals the current
                            // level, for example Level 2 with UsedItemCount 2.
                            int level = SingletonMonoBehaviour<GameLevelManager>.Instance.Level;
                            int usedItemCount = SingletonMonoBehaviour<StoryDataManager>.Instance.UsedItemCount;

                            // 帰る処理
                            if (usedItemCount == level)
                            {
                                SetReturnButtonSettings();
                            }
                            else
                            {
                                // アイテム未使用の時、使用ボタンを表示
                                if (UsedItem == false)
                                {
                                    SetNormalButtonSettings();

                                    if (SingletonMonoBehaviour<StoryDataManager>.Instance.IsTutorial)
                                    {
                                        SetTutorialText(GetTutorialText(CollectionItem.SerifType.USE_ITEM));
                                    }

                                    // Stops further UpdateText calls until ProcessUseItem sets
                                    // enableProcess back to true.
                                    enableProcess = false;
                                }

                                // アイテム使用済み
                                else
                                {
                                    // レベルが3以下なら
                                    if (level <= 3)
                                    {
                                        // At levels 1 to 3 the next button appears at once; above
                                        // that, a share panel is added to the overlay first.
                                        SetNextStoryButtonSettings();
                                    }
                                    else
                                    {
                                        // AddItem returns the created share panel, and its OnClose
                                        // is hooked so the next button appears only after that
                                        // panel closes.
                                        GameObject obj = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(sharePanel);

                                        // ボタンの設定はシェアを閉じたタイミングで行う
                                        obj.GetComponent<PopUpViewManager>().OnClose.AddListener(SetNextStoryButtonSettings);
                                    }

                                    // 次へテキストボタンを非表示
                                    nextTextButton.SetActive(false);
                                    // Text updates stay off here; the next-story button takes over
                                    // from this point.
                                    enableProcess = false;
                                }
                            }
                        }
                        else
                        {
                            // In story or ending playback, an exhausted page moves page forward
                            // instead of offering item buttons.
                            page++;

                            // Endingは処理を変更する
                            if (IsEnding)
                            {
                                // With IsEnding, pages under pageCount 3 show their change image.
                                // Any page of 3 or more other than 6 is moved to page 5 with the
                                // last change image. After page 5 runs out, page becomes 6 and the
                                // return button appears.
                                if (page < pageCount)
                                {
                                    SetNavigation(false);
                                    SettingNextStory(page, Item.GetChangeImage(page));
                                }
                                else if (page == 6)
                                {
                                    SetReturnButtonSettings();
                                }
                                else
                                {
                                    // 最終画像に切り替える
                                    page = 5;
                                    SettingNextStory(page, Item.GetChangeImage(Item.Count - 1));
                                    // Set after SettingNextStory, which leaves UsedItem alone on
                                    // page 5 of an IsEnding run.
                                    UsedItem = true;
                                }
                            }
                            else
                            {
                                // 通常処理
                                if (page < Item.Count)
                                {
                                    // Single-story ending playback: the story at index page - 1 is
                                    // loaded with its change image, and one line is added
                                    // immediately.
                                    if (EndingPlayOnly)
                                    {
                                        // 最終画像を設定
                                        SettingNextStory(page - 1, Item.GetChangeImage(page - 1));
                                        UpdateText();

                                        // ストーリー終端にして処理を終了させる
                                        page = Item.Count;
                                        // page equal to Item.Count sends the next exhausted list
                                        // to the return-button branch. UsedItem true with
                                        // storyIndex 1 makes the following calls continue from the
                                        // second line of changeStoryList.
                                        UsedItem = true;
                                        storyIndex = 1;
                                    }
                                    else
                                    {
                                        // Plain playback moves to the next page's normal image and
                                        // shows its first line straight away.
                                        SettingNextStory(page, Item.GetImage(page));
                                        UpdateText();
                                    }
                                }
                                else if (EndingPlayOnly)
                                {
                                    SetReturnButtonSettings();
                                }
                                else
                                {
                                    // Closes once all Item.Count pages have been read.
                                    Close();

                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// テキスト処理中判定
        /// </summary>
        protected bool CheckProcess()
        {
            // GetComponentsInChildren without arguments finds only active StoryText objects under
            // this panel, so only those lines can block.
            StoryText[] list = GetComponentsInChildren<StoryText>();
            foreach (StoryText obj in list)
            {
                if (obj.IsProcess)
                {
                    // A single line still fading is enough to make UpdateText wait.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// ボタン設定非表示
        /// </summary>
        protected void SetAllDeactiveButtonSettings()
        {
            // Hides every action button, the navigation and the next-text button; the skip button
            // is left as it is.
            useItemButton.SetActive(false);
            nextButton.SetActive(false);
            returnButton.SetActive(false);
            closeButton.SetActive(false);
            SetNavigation(false);
            nextTextButton.SetActive(false);
        }

        /// <summary>
        /// 通常ボタン設定
        /// </summary>
        protected void SetNormalButtonSettings()
        {
            // Waiting-for-item state: only the use-item button is shown, and the skip and
            // next-text buttons are hidden.
            useItemButton.SetActive(true);
            nextButton.SetActive(false);
            closeButton.SetActive(false);
            skipButton.SetActive(false);
            nextTextButton.SetActive(false);

            // During the tutorial, the return button is hidden and the navigation is shown
            // alongside the use button.
            if (SingletonMonoBehaviour<StoryDataManager>.Instance.IsTutorial)
            {
                returnButton.SetActive(false);
                navigation.SetActive(true);
            }
        }

        /// <summary>
        /// 次のストーリーボタン設定
        /// </summary>
        protected void SetNextStoryButtonSettings()
        {
            // Hands control to the next button alone, hiding every other action and the
            // navigation.
            useItemButton.SetActive(false);
            nextButton.SetActive(true);
            returnButton.SetActive(false);
            closeButton.SetActive(false);
            SetNavigation(false);
            nextTextButton.SetActive(false);
        }

        /// <summary>
        /// 帰りますボタン設定
        /// </summary>
        protected void SetReturnButtonSettings()
        {
            // Shows only the return button; navigation and skip are left in whatever state they
            // had.
            useItemButton.SetActive(false);
            nextButton.SetActive(false);
            returnButton.SetActive(true);
            closeButton.SetActive(false);
            nextTextButton.SetActive(false);
        }

        /// <summary>
        /// スキップボタン
        /// </summary>
        public void OnClickSkip()
        {
            // The flag makes repeated taps play the sound and close only once; it is cleared when
            // the fade-out completes.
            if (isFirstPlaySFX == false)
            {
                isFirstPlaySFX = true;
                AudioManager.PlaySFX(105);
                Close();
            }
        }

        /// <summary>
        /// アイテム利用
        /// </summary>
        public void UseItem()
        {
            // Presses are ignored while the image is still fading in or when the stock list is
            // null.
            List<string> stockItem = SingletonMonoBehaviour<StoryDataManager>.Instance.GetStockItem();
            if (fadeInProcess == false && stockItem != null)
            {
                // Hidden straight away so it cannot be pressed again during the flash.
                useItemButton.SetActive(false);
                AudioManager.SetVolumeMusic(0);
                AudioManager.PlaySFX(112);
                Flasher flasher = GetComponent<Flasher>();
                // ProcessUseItem runs when the flash ends, not at this point.
                flasher.OnFlashEnd.AddListener(ProcessUseItem);
                flasher.Flash(1, 1.0f, 1.5f, 1.5f);
            }
        }

        /// <summary>
        /// Encodes the texture as PNG and writes it to a fixed file name under persistentDataPath;
        /// File.WriteAllBytes replaces any earlier file there.
        /// </summary>
        protected void SaveImage(Texture2D target)
        {
            byte[] pngData = target.EncodeToPNG();
            System.IO.File.WriteAllBytes(Application.persistentDataPath + "/sns_momotaro.png", pngData);
        }

        /// <summary>
        /// アイテム利用処理
        /// </summary>
        protected void ProcessUseItem()
        {
            // Re-enables UpdateText, which was stopped when the use button appeared.
            enableProcess = true;
            // Both sides of the check below subtract 1, so it is true only when Level equals
            // MaxLevel.
            int level = SingletonMonoBehaviour<GameLevelManager>.Instance.Level - 1;

            // Switches the displayed image to the changed one and passes that image's texture to
            // SaveImage.
            image.GetComponent<Image>().sprite = Item.GetChangeImage(Index);
            SaveImage(Item.GetChangeImageTexture(Index));

            useItemButton.SetActive(false);
            returnButton.SetActive(false);

            SingletonMonoBehaviour<StoryDataManager>.Instance.ValidSpown = true;
            string itemId = Item.GetItem(Index);
            // From here on, AddStoryText reads from changeStoryList.
            UsedItem = true;

            SingletonMonoBehaviour<StoryDataManager>.Instance.AddUsedItem(itemId);
            SingletonMonoBehaviour<StoryDataManager>.Instance.CheckUsedAnItem = false;

            // ラストアイテム使用処理
            if (level == (SingletonMonoBehaviour<GameLevelManager>.Instance.MaxLevel - 1))
            {
                SingletonMonoBehaviour<StoryDataManager>.Instance.ProcessTalk = false;
                // isFinalStory switches UpdateText to the final-story paging, starting from page
                // 0.
                isFinalStory = true;
                page = 0;
                storyIndex = 0;
                // Lines are cleared and storyIndex is reset so the changed story starts from its
                // first line in an empty area.
                ClearText();

                // Endingに変更
                AudioManager.PlaySound("Ending");
                AudioManager.SetVolumeMusic(SingletonMonoBehaviour<StoryDataManager>.Instance.Volume);
            }

            // 通常処理
            else
            {
                SingletonMonoBehaviour<StoryDataManager>.Instance.ProcessTalk = true;

                //-----チュートリアル処理-----
                if (SingletonMonoBehaviour<StoryDataManager>.Instance.IsTutorial)
                {
                    SingletonMonoBehaviour<StoryDataManager>.Instance.FirstUsedItem = true;
                    ((InGameSceneManager)SingletonMonoBehaviour<BaseInGameSceneManager>.Instance).ActiveBookAndCollectionMenu();
                }
                // UpdateText compares this count with Level to decide when to offer the return
                // button.
                SingletonMonoBehaviour<StoryDataManager>.Instance.UsedItemCount = SingletonMonoBehaviour<StoryDataManager>.Instance.UsedItemCount + 1;
                storyIndex = 0;
                ClearText();
                SetAllDeactiveButtonSettings();
            }
            // Shown in both branches so the player can ask for the first changed line.
            nextTextButton.SetActive(true);
        }

        /// <summary>
        /// シェアパネルを表示したタイミングで次へボタンが押せるように
        /// </summary>
        public void OnClickSharePanel()
        {
            // Makes the next button usable as soon as the share panel is clicked, in addition to
            // the OnClose hook set in UpdateText.
            nextButton.SetActive(true);
            AudioManager.PlaySFX(105);
        }

        /// <summary>
        /// テキスト追加
        /// </summary>
        /// <param name="value">追加テキスト</param>
        protected void AddText(string value)
        {
            // Each line is a new copy of the text template placed under content; passing false to
            // SetParent keeps its local layout instead of its world position.
            GameObject obj = Instantiate(text);
            obj.GetComponent<Text>().text = value;
            obj.GetComponent<RectTransform>().SetParent(content.transform, false);

            // A line equal to that blank literal adds spacing without playing the text sound.
            if ((value != "　"))
            {
                AudioManager.PlaySFX(101);
            }
        }

        /// <summary>
        /// テキストクリア
        /// </summary>
        protected void ClearText()
        {
            // Every Text under content is removed, not only the ones AddText created.
            Text[] list = content.GetComponentsInChildren<Text>();
            foreach (var obj in list)
            {
                DestroyObject(obj.gameObject);
            }
        }

        /// <summary>
        /// 次のストーリー
        /// </summary>
        public void NextStory()
        {
            // The scene manager moves on to the next character, talk and background before the
            // fade-out starts, and the share flag is reset.
            InGameSceneManager sceneManager = (InGameSceneManager)SingletonMonoBehaviour<BaseInGameSceneManager>.Instance;
            sceneManager.NextCharacterSpwan();
            sceneManager.ShowNextTalk();
            sceneManager.ChangeBackground();
            StoryDataManager storyDataManager = SingletonMonoBehaviour<StoryDataManager>.Instance;
            storyDataManager.IsShare = false;

            Close();
        }

        /// <summary>
        /// チュートリアルテキスト設定
        /// </summary>
        /// <param name="list">チュートリアルテキスト</param>
        public void SetTutorialText(List<string> list)
        {
            // Navigation is hidden first and shown again only for a list with at least one entry,
            // so a null or empty list leaves it hidden.
            SetNavigation(false);
            if (list != null && 0 < list.Count)
            {
                NavigationLabel navigationLabel = navigation.GetComponent<NavigationLabel>();
                navigationLabel.Navigations = list;
                navigation.SetActive(true);
            }
        }

        /// <summary>
        /// チュートリアル時のテキストとチュートリアルのセリフタイプを取得する
        /// </summary>
        /// <param name="type">セリフの種類</param>
        protected virtual List<string> GetTutorialText(CollectionItem.SerifType type)
        {
            // Virtual so that subclasses can supply their own lines; here they come from the
            // collection item that GameDataUtils returns.
            CollectionItem item = GameDataUtils.GetCollectionItem(false, true);
            return item.GetSerif(type);
        }

        /// <summary>
        /// Starts only the 2-second fade-out; OnFadeOutPanelComplete performs the base close.
        /// </summary>
        public override void Close()
        {
            FadeOutPanel();
        }

        /// <summary>
        /// When true, an exhausted page moves page forward instead of showing the use, next or
        /// return buttons.
        /// </summary>
        public bool StoryPlayOnly { get; set; }

        /// <summary>
        /// Ending playback hides skip, starts page at Index, works out UsedItem per page and
        /// restores the "GamePlay" track on close.
        /// </summary>
        public bool EndingPlayOnly { get; set; }

        /// <summary>
        /// Compared in OnFadeInImageComplete to choose between the "Ending" and "Start" tracks.
        /// </summary>
        public string EndingItem { get; set; }
    }
}
