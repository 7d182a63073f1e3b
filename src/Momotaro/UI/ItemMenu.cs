/*
 * Drives the incense button on the in-game screen. Update recolors the button every frame from
 * StoryDataManager.StockIncense, where key 0 is the blue incense count and key 1 the red one,
 * judging by the messages each check shows. ToggleMenu picks one of two flows. Before the story is
 * cleared, a press goes straight to using blue incense or shows a refusal; after it, a press opens
 * or closes the two sub-menus. Every use asks for confirmation through a NoticePanel whose OK
 * listener calls the scene manager.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.Momotaro.Game;

namespace jp.co.Fentatro.Momotaro.UI{
	public class ItemMenu : MonoBehaviour {
        [SerializeField]
        public GameObject menuButton;
        [SerializeField]
        public GameObject menu1;
        [SerializeField]
        public GameObject menu2;
        [SerializeField]
        public GameObject infoPanel;
        [SerializeField]
        public Text menu1Count;
        [SerializeField]
        public Text menu2Count;
        /// <summary>
        /// True while menu1 and menu2 are shown by incenseMenuForSecondLater; DeactiveMenu clears
        /// it.
        /// </summary>
        private bool isMenuOpen;
        private Color activeColor;
        private Color deactiveColor;

        
        // Use this for initialization
        void Start () {
            // The color set on the button in the scene is kept as the active color before it is
            // dimmed.
            activeColor = menuButton.GetComponent<Image>().color;
            // Each RGB channel is lowered by 0.5, e.g. (1, 0.8, 0.6) becomes (0.5, 0.3, 0.1); the
            // three-argument Color constructor sets alpha to 1.
            deactiveColor = new Color(activeColor.r - 0.5f, activeColor.g - 0.5f, activeColor.b - 0.5f);
            menuButton.GetComponent<Image>().color = deactiveColor;
            menu1.SetActive(false);
            menu2.SetActive(false);
        }
	    
		// Update is called once per frame
		void Update () {
            var stockIncense = StoryDataManager.Instance.StockIncense;
            var color = menuButton.GetComponent<Image>().color;
            // The key count check avoids indexing an empty dictionary; the button looks active
            // when either stock is above zero.
            if((0 < stockIncense.Keys.Count) && ((0 < stockIncense[0]) || (0 < stockIncense[1])))
            {
                menuButton.GetComponent<Image>().color = activeColor;
                // D2 pads to two digits, so a stock of 3 shows as "03".
                menu1Count.text = string.Format("{0:D2}", stockIncense[0]);
                menu2Count.text = string.Format("{0:D2}", stockIncense[1]);

            }else
            {
                menuButton.GetComponent<Image>().color = deactiveColor;
            }
        }

        public void ToggleMenu()
        {
            var stockIncense = StoryDataManager.Instance.StockIncense;
            var currentCharacterCount = StoryDataManager.Instance.CurrentCharacterCount;

            if (!StoryDataManager.Instance.IsCleard)
            {
                incenseMenuForFirst(stockIncense,currentCharacterCount);
            }
            else {
                incenseMenuForSecondLater(stockIncense,currentCharacterCount);
            }
        }

        /// <summary>
        /// First-playthrough flow. Red stock alone is refused with the red message. Blue is used
        /// directly when no item has been used yet, fewer than 10 characters are present and blue
        /// stock remains. Anything else gets the blue refusal notice, shown with a single OK
        /// button.
        /// </summary>
        private void incenseMenuForFirst(Dictionary<int, int> stockIncense,int currentCharacterCount)
        {
            if (stockIncense[1] > 0 && stockIncense[0] == 0)
            {
                var notice = OverlayManager.Instance.AddItem(infoPanel);
                var noticePanel = notice.GetComponent<NoticePanel>();
                noticePanel.SetMessage("今は赤のお香を使えません");
                noticePanel.IsOkOnly = true;
            }
            else if(!StoryDataManager.Instance.CheckUsedAnItem && currentCharacterCount < 10 && stockIncense[0] > 0)
            {
                OnClickUseBlueIncense();
            }
            else
            {
                var notice = OverlayManager.Instance.AddItem(infoPanel);
                var noticePanel = notice.GetComponent<NoticePanel>();
                noticePanel.SetMessage("今は青のお香を使えません");
                noticePanel.IsOkOnly = true;
            }
        }

        /// <summary>
        /// After clearing, a press closes the sub-menus if open, refuses when both stocks are zero,
        /// and otherwise refreshes both counts and shows the sub-menus.
        /// </summary>
        private void incenseMenuForSecondLater(Dictionary<int, int> stockIncense, int currentCharacterCount)
        {
            if (isMenuOpen)
            {
                DeactiveMenu();
            }
            else if(stockIncense[0] == 0 && stockIncense[1] == 0)
            {
                var notice = OverlayManager.Instance.AddItem(infoPanel);
                var noticePanel = notice.GetComponent<NoticePanel>();
                noticePanel.SetMessage("今は青のお香を使えません");
                noticePanel.IsOkOnly = true;
            }
            else
            {
                menu1Count.text = string.Format("{0:D2}", stockIncense[0]);
                menu2Count.text = string.Format("{0:D2}", stockIncense[1]);
                menu1.SetActive(true);
                menu2.SetActive(true);
                isMenuOpen = true;
            }
        }

        public void DeactiveMenu()
        {
            menu1.SetActive(false);
            menu2.SetActive(false);
            isMenuOpen = false;
        }

        public void OnClickUseBlueIncense()
        {
            var currentCharacterCount = StoryDataManager.Instance.CurrentCharacterCount;
            var stockIncense = StoryDataManager.Instance.StockIncense;
            // && binds tighter than ||, so this reads (cleared and (an item already used or
            // exactly 10 characters)) or no blue stock; before clearing, only an empty blue stock
            // refuses here.
            if((StoryDataManager.Instance.IsCleard)&&
                (StoryDataManager.Instance.CheckUsedAnItem || currentCharacterCount == 10)
                || stockIncense[0] == 0)
            { 
                var notice = OverlayManager.Instance.AddItem(infoPanel);
                var noticePanel = notice.GetComponent<NoticePanel>();
                noticePanel.SetMessage("今は青のお香を使えません");
                noticePanel.IsOkOnly = true;
            }else
            {
                var notice = OverlayManager.Instance.AddItem(infoPanel);
                var noticePanel = notice.GetComponent<NoticePanel>();
                noticePanel.SetMessage("お香を使いますか？");
                noticePanel.IsOkOnly = false;
                // UseBlueIncense runs only when OK is pressed; NoticePanel.InvokeOnOkClick calls
                // the listeners and then closes the panel.
                noticePanel.OnOkClick.AddListener(UseBlueIncense);
            }
        }

        protected void UseBlueIncense()
        {
            ((InGameSceneManager)BaseInGameSceneManager.Instance).OnTouchBlueIncenseButton();
        }

        public void OnClickUseRedIncense()
        {
            var stockIncense = StoryDataManager.Instance.StockIncense;
            // Refused when an item has already been used after clearing, or when no red stock is
            // left. These checks come before the once-per-stage check, so an empty stock gets the
            // general refusal message.
            if ((StoryDataManager.Instance.IsCleard && StoryDataManager.Instance.CheckUsedAnItem)
                || stockIncense[1] == 0)
            {
                var notice = OverlayManager.Instance.AddItem(infoPanel);
                var noticePanel = notice.GetComponent<NoticePanel>();
                noticePanel.SetMessage("今は赤のお香を使えません");
                noticePanel.IsOkOnly = true;
            }
            else if(StoryDataManager.Instance.UsedRedIncense)
            {
                var notice = OverlayManager.Instance.AddItem(infoPanel);
                var noticePanel = notice.GetComponent<NoticePanel>();
                noticePanel.SetMessage("赤のお香は\n1ステージに1つのみ\n使えます。");
                noticePanel.IsOkOnly = true;
            }
            else
            {
                var notice = OverlayManager.Instance.AddItem(infoPanel);
                var noticePanel = notice.GetComponent<NoticePanel>();
                noticePanel.SetMessage("お香を使いますか？");
                noticePanel.IsOkOnly = false;
                noticePanel.OnOkClick.AddListener(UseRedIncense);
            }
        }

        protected void UseRedIncense()
        {
            ((InGameSceneManager)BaseInGameSceneManager.Instance).OnTouchRedIncenseButton();
        }
	}

}
