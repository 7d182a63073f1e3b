/*
 * Drives a slide-up menu of buttons (collection book, store, ad game, other settings) that moves
 * its items panel by the panel's own height to open or close. Start measures the panel and derives
 * a per-item height from its child count. Open resizes the panel depending on whether the ad-game
 * button is shown, parks it below its origin, and slides it up; Close slides it back. isMenuOpen
 * and enableTouch are shared across these steps, and enableTouch is false while a slide runs, so
 * taps during a tween are ignored. Each menu button logs a tracking event, then opens its pop-up,
 * ad or screen.
 */
using jp.co.Fentatro.CQCommon.Analytics;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using UnityEngine;
using UnityEngine.UI;

namespace jp.co.Fentatro.CQCommon.UI
{
    public class SubMenuManager : MonoBehaviour
    {
        /// <summary>
        /// Panel holding the menu buttons as direct children; its height and child count set the
        /// slide distance.
        /// </summary>
        [SerializeField]
        private GameObject items;

        [SerializeField]
        private GameObject etcMenu;

        [SerializeField]
        private GameObject storePanel;

        [SerializeField]
        private GameObject collectionBookButton;

        [SerializeField]
        private GameObject storeButton;

        [SerializeField]
        private GameObject gameButton;

        [SerializeField]
        private GameObject etcButton;

        [SerializeField]
        private GameObject upArrow;

        [SerializeField]
        private GameObject downArrow;

        [SerializeField]
        private Text subMenuButtonTitle;

        [SerializeField]
        private float openAndCloseSpeed = 0.1f;

        /// <summary>
        /// Flipped only when a slide completes, so during a tween it still holds the state from
        /// before the move.
        /// </summary>
        protected bool isMenuOpen = false;

        private bool enableTouch = true;

        private Vector2 viewSize;

        /// <summary>
        /// Number of direct children of items at Start, which includes the ad-game button even when
        /// Open later hides it.
        /// </summary>
        private int fullItemCount;

        /// <summary>
        /// Per-item height from the starting panel height; e.g. 400 units over 4 children gives
        /// 100.
        /// </summary>
        private float itemHeight;

        /// <summary>
        /// Fills the button labels from the language master as soon as the object wakes.
        /// </summary>
        private void Awake()
        {
            var lang = SingletonMonoBehaviour<MasterDataManager>.Instance.Language;
            collectionBookButton.GetComponentInChildren<Text>().text = lang.getText("collection_book_name");
            storeButton.GetComponentInChildren<Text>().text = lang.getText("store_name");
            gameButton.GetComponentInChildren<Text>().text = lang.getText("suggest_game_button_name");
            etcButton.GetComponentInChildren<Text>().text = lang.getText("etc_menu_name");
            subMenuButtonTitle.text = lang.getText("sub_menu_name");
        }

        // Use this for initialization
        private void Start()
        {
            // The height read here must be the full panel with every child counted, since
            // itemHeight comes from it and both later panel sizes are rebuilt from itemHeight.
            var itemsRectTransform = items.GetComponent<RectTransform>();
            this.viewSize = itemsRectTransform.sizeDelta;

            this.fullItemCount = this.items.transform.childCount;
            this.itemHeight = this.viewSize.y / (float)this.fullItemCount;

            // Parks the items one panel height below origin, which is the closed position.
            this.SetItemStartPosition();

            var lang = SingletonMonoBehaviour<MasterDataManager>.Instance.Language;

            collectionBookButton.GetComponentInChildren<Text>().text = lang.getText("collection_book_name");
            storeButton.GetComponentInChildren<Text>().text = lang.getText("store_name");
            gameButton.GetComponentInChildren<Text>().text = lang.getText("suggest_game_button_name");
            etcButton.GetComponentInChildren<Text>().text = lang.getText("etc_menu_name");
            subMenuButtonTitle.text = lang.getText("sub_menu_name");

            this.collectionBookButton.GetComponent<Button>().onClick.AddListener(() => this.OpenCollectionBook());
            this.storeButton.GetComponent<Button>().onClick.AddListener(() => this.OpenStore());
            this.gameButton.GetComponent<Button>().onClick.AddListener(() => this.OpenGameAd());
            this.etcButton.GetComponent<Button>().onClick.AddListener(() => this.OpenEtcMenu());

            this.upArrow.SetActive(true);
            this.downArrow.SetActive(false);
        }

        /// <summary>
        /// Toggle entry point. Open and Close each do nothing while a tween is running, so a tap
        /// mid-slide changes nothing.
        /// </summary>
        public virtual void OnTouch()
        {
            SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("menu", "menu", "button");

            if (this.isMenuOpen)
            {
                this.Close();
            }
            else
            {
                this.Open();
            }
        }

        public void Open(bool useTween = true)
        {
            if (!this.isMenuOpen && this.enableTouch)
            {
                // When ads can be published, the ad-game button is shown and the panel spans all
                // items. Otherwise the button is hidden and the panel shrinks by one item, e.g.
                // 100 x (4 - 1) = 300.
                if (SingletonMonoBehaviour<AdsPublishChecker>.Instance.isEnablePublish)
                {
                    this.gameButton.SetActive(true);
                    var wh = this.itemHeight * this.fullItemCount;
                    this.viewSize = new Vector2(this.viewSize.x, wh);

                    var itemsRectTransform = items.GetComponent<RectTransform>();
                    itemsRectTransform.sizeDelta = this.viewSize;
                }
                else
                {
                    this.gameButton.SetActive(false);

                    var wh = this.itemHeight * (this.fullItemCount - 1);
                    this.viewSize = new Vector2(this.viewSize.x, wh);

                    var itemsRectTransform = items.GetComponent<RectTransform>();
                    itemsRectTransform.sizeDelta = this.viewSize;
                }

                // Resets to the closed position for the new height, so the slide always starts one
                // panel height below origin.
                this.SetItemStartPosition();

                this.OpenOrCloseTween(useTween);
            }
        }

        public void Close(bool useTween = true)
        {
            if (this.isMenuOpen && this.enableTouch)
            {
                this.OpenOrCloseTween(useTween);
            }
        }

        /// <summary>
        /// Moves items up by the panel height when closed, or down by it when open, then flips
        /// isMenuOpen and swaps the arrows. enableTouch is cleared first and restored only at the
        /// end, which in the tweened path is inside the completion callback.
        /// </summary>
        private void OpenOrCloseTween(bool useTween)
        {
            this.enableTouch = false;
            Vector3 itemMoveTo = items.transform.localPosition;
            // Example: with a 300 high panel parked at y -300, opening moves it to y 0 and closing
            // moves it back to -300.
            itemMoveTo.y = itemMoveTo.y + ((!this.isMenuOpen) ? this.viewSize.y : (-this.viewSize.y));

            if (useTween)
            {
                UnityEngine.UI.TweenPos twn = UnityEngine.UI.TweenPos.Tween(
                    items,
                    this.openAndCloseSpeed,
                    itemMoveTo,
                    () =>
                    {
                        this.isMenuOpen = !this.isMenuOpen;

                        // The up arrow shows while the menu is closed and the down arrow while it
                        // is open.
                        this.upArrow.SetActive(!this.isMenuOpen);
                        this.downArrow.SetActive(this.isMenuOpen);
                        this.enableTouch = true;
                    },
                    Space.Self);
            }
            else
            {
                items.transform.localPosition = itemMoveTo;
                this.isMenuOpen = !this.isMenuOpen;

                this.upArrow.SetActive(!this.isMenuOpen);
                this.downArrow.SetActive(this.isMenuOpen);
                this.enableTouch = true;
            }
        }

        public void OpenEtcMenu()
        {
            SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("menu", "other", "button");

            // The overlay manager's close is attached to the pop-up's close event, so closing this
            // menu also clears the overlay.
            var popUp = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(this.etcMenu);

            var terms = SingletonMonoBehaviour<MasterDataManager>.Instance.Language.getText("term_of_service_android");
            // An empty terms text hides the terms-of-service entry, so the menu does not offer a
            // blank terms page.
            if (terms.Length == 0)
            {
                var contents = popUp.transform.FindChild("EtcMenus").gameObject;

                contents.transform
                    .FindChild("TermsOfService").gameObject
                    .SetActive(false);
            }

            popUp.GetComponent<PopUpViewManager>().OnClose.AddListener(
                () => SingletonMonoBehaviour<OverlayManager>.Instance.Close(null, false));
        }

        public void OpenGameAd()
        {
            SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("main_a", "hima", "button");

            // Asks the ads manager to show the ad registered under the "TriggerInst" key.
            SingletonMonoBehaviour<AdsManager>.Instance.ShowInst("TriggerInst");
        }

        public void OpenStore()
        {
            SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("shop", "shop", "button");

            // The store pop-up is cleared through the overlay manager like the other menu, and
            // Open is called only after the close listener is in place.
            var popUp = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(this.storePanel);
            var popUpManager = popUp.GetComponent<StorePanelManager>();
            popUpManager.OnClose.AddListener(
                () => SingletonMonoBehaviour<OverlayManager>.Instance.Close(null, false));
            popUpManager.Open();
        }

        /// <summary>
        /// 図鑑画面を開く
        /// </summary>
        public void OpenCollectionBook()
        {
            SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("menu", "zukan", "button");

            SingletonMonoBehaviour<BaseInGameSceneManager>.Instance.OpenCollectionBook(0);
        }

        /// <summary>
        /// Sets only y and keeps x and z, so it relies on viewSize already holding the height for
        /// the coming open.
        /// </summary>
        public void SetItemStartPosition()
        {
            Vector3 pos = items.transform.localPosition;
            pos.y = -this.viewSize.y;
            items.transform.localPosition = pos;
        }
    }
}
