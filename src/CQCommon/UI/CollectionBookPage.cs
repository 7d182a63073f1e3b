/*
 * One page of the collection book, which LoadItem fills for a level and route in one of three
 * looks: locked, complete or current stage. The social share buttons are turned off first and
 * turned back on only for complete and current pages. Twitter posts the item's SNS image by its
 * Id. Facebook and Line first ask CharacterCapture for a capture and post only in its callback,
 * using a path that depends on whether the item is complete. Start shows the overall completion
 * rate.
 */
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.CQCommon.MasterData;
using UnityEngine;
using UnityEngine.UI;

namespace jp.co.Fentatro.CQCommon.UI {
    /// <summary>
    /// コレクションブックUIページ
    /// </summary>
    public class CollectionBookPage : PopUpScrollViewItem {
        /// <summary>
        /// 動作効果対象：攻略率
        /// </summary>
        [SerializeField]
        private Text completeRate;

        /// <summary>
        /// 動作効果対象：達成率名称
        /// </summary>
        [SerializeField]
        private Text collectionName;

        /// <summary>
        /// 動作効果対象：ストーリー
        /// </summary>
        [SerializeField]
        private Text story;

        /// <summary>
        /// 動作効果対象：画像
        /// </summary>
        [SerializeField]
        private RawImage chara;

        /// <summary>
        /// 動作効果対象：次へ
        /// </summary>
        [SerializeField]
        private Image next;

        /// <summary>
        /// 動作効果対象：錠前
        /// </summary>
        [SerializeField]
        private Image lockIcon;

        /// <summary>
        /// コレクションブックのアイテム
        /// </summary>
        protected BaseCollectionItem collectionItem;

        /// <summary>
        /// 初期化処理
        /// </summary>
        private void Awake() {
            // Awake runs inside Instantiate for an active prefab, before CollectionBook calls
            // LoadItem, so this clearing does not wipe the texts that LoadItem sets.
            completeRate.text = string.Empty;
            collectionName.text = string.Empty;
            story.text = string.Empty;
        }

        // Use this for initialization
        private void Start() {
            // GetCompleteRate takes no level or route, so every page shows the same figure, read
            // in Start after LoadItem has run.
            var rate = SingletonMonoBehaviour<CollectItemManager>.Instance.GetCompleteRate();
            var unit = SingletonMonoBehaviour<MasterDataManager>.Instance.Language.getText("collection_book_unit");
            // For example, a unit text of "Complete" and a rate of 42 shows "Complete 42%".
            completeRate.text = unit + " " + rate.ToString() + "%";
        }

        /// <summary>
        /// 各アイテムを設定する
        /// </summary>
        /// <param name="level">レベル</param>
        /// <param name="route">ルート</param>
        public void LoadItem(int level, StoryRouteManager.Route route) {
            //ソーシャル関連付加の初期化
            var socialComponent = GetComponentInChildren<SocialSharerManager>();
            // Disabled up front so that locked pages, which return early without touching it,
            // never offer sharing.
            socialComponent.DisableSupportedButton();

            //多言語対応
            var languageMaster = SingletonMonoBehaviour<MasterDataManager>.Instance.Language;

            //コレクション情報生成
            this.collectionItem = SingletonMonoBehaviour<CollectItemManager>.Instance.Get(level, route);

            //矢印表示
            next.enabled = false;

            // Level and StoryRoute are set before the null check, so locked pages still report
            // the level and route they stand for.
            Level = level;
            StoryRoute = route;

            //データなしの場合
            if (collectionItem == null) {
                // With no item at this level and route, the page shows the default name and story
                // with the lock and no character image, and the arrow stays hidden.
                this.collectionName.text = languageMaster.getText("collection_book_default_character_name");
                this.story.text = languageMaster.getText("collection_book_default_character_story");
                lockIcon.enabled = true;
                // chara is only ever switched off here; the unlocked branches leave it as the
                // prefab set it.
                chara.enabled = false;
                return;
            }

            //全ターゲットクリアデータの場合
            if (collectionItem.IsCompleteItem()) {
                // A fully cleared item shows its real name and after-story; the arrow stays off
                // and the share buttons come back on.
                this.collectionName.text = collectionItem.Name;
                this.story.text = collectionItem.GetAfterStory();
                lockIcon.enabled = false;
                socialComponent.EnableSupportedButton();
                return;
            }

            //現在設定中のレベルデータの場合
            if (collectionItem.IsCurrentStageItem()) {
                // This is checked after the complete test, so an item that is both complete and
                // current is shown as complete. Here the name gets the not-obtained suffix, and
                // the before-story and the next arrow appear.
                var notGetSuffix = languageMaster.getText("not_get_character_suffix");
                this.collectionName.text = collectionItem.Name + notGetSuffix;
                story.text = collectionItem.GetBeforeStory();
                next.enabled = true;
                lockIcon.enabled = false;
                socialComponent.EnableSupportedButton();
                return;
            }

            //該当外の場合
            this.collectionName.text = languageMaster.getText("collection_book_default_character_name");
            // An item that is neither complete nor current is shown exactly like a missing one.
            this.story.text = languageMaster.getText("collection_book_default_character_story");
            lockIcon.enabled = true;
            chara.enabled = false;
        }

        /// <summary>
        /// ツイートする(SNS用の丸アイコンの絵柄をそのままつかう)
        /// </summary>
        public void SendTwitterCollectionBook() {
            //画像パスの取得
            var imagePath = SingletonMonoBehaviour<SingletonInitializer>.Instance.ResourceManager.GetSNSPath(collectionItem.Id);

            //SNSへの投稿
            gameObject.GetComponentInChildren<SocialSharerManager>().SendTwitter(
                SingletonMonoBehaviour<MasterDataManager>.Instance.Language.getText("twitter_collection_book"), null, imagePath);
        }

        /// <summary>
        /// Facebookにツイートする(ツイート時にキャラクターキャプチャ画像を取得してそれを使う)
        /// </summary>
        public void SendFacebookCollectionBook() {
            //キャラクター画像読込・キャプチャ
            SingletonMonoBehaviour<CharacterCapture>.Instance.Capture(collectionItem, () => {
                // 画像パスの取得
                var imagePath = SingletonMonoBehaviour<SingletonInitializer>.Instance.ResourceManager.GetCollectionItemCapturePath(
                    collectionItem.Id, collectionItem.IsCompleteItem());
                //SNSへの投稿
                gameObject.GetComponentInChildren<SocialSharerManager>().SendFacebook(
                    SingletonMonoBehaviour<MasterDataManager>.Instance.Language.getText("facebook_collection_book"), null, imagePath);
            }
            );
        }

        /// <summary>
        /// Lineにツイートする(ツイート時にキャラクターキャプチャ画像を取得してそれを使う)
        /// </summary>
        public void SendLineCollectionBook() {
            //キャラクター画像読込・キャプチャ
            SingletonMonoBehaviour<CharacterCapture>.Instance.Capture(collectionItem, () => {
                // 画像パスの取得
                var imagePath = SingletonMonoBehaviour<SingletonInitializer>.Instance.ResourceManager.GetCollectionItemCapturePath(
                    collectionItem.Id, collectionItem.IsCompleteItem());
                //SNSへの投稿
                gameObject.GetComponentInChildren<SocialSharerManager>().SendLine(
                    SingletonMonoBehaviour<MasterDataManager>.Instance.Language.getText("line_collection_book"), null, imagePath);
            }
            );
        }

        /// <summary>
        /// ステージのレベル
        /// </summary>
        /// <value>ステージのレベル</value>
        public int Level { get; private set; }
        /// <summary>
        /// 解答者のストーリールート
        /// </summary>
        /// <value>ストーリールート</value>
        public StoryRouteManager.Route StoryRoute { get; private set; }
    }
}
