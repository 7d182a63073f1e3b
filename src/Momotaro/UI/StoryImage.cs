/*
 * Scroll-list entry for one story that shows its image and title. On selection it opens either an
 * item-use panel or a play-only story panel through the overlay manager. Item and Index come from
 * LoadImage and are passed on to the opened panel together with Parent. goImage is both the
 * visible use marker and the state read by EnableUseItem, so hiding it while a panel is open
 * blocks a second open until ResetButton shows it again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.MasterData;
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.Momotaro.Common;
using jp.co.Fentatro.Momotaro.Game;

namespace jp.co.Fentatro.Momotaro.UI
{
public class StoryImage : PopUpScrollViewItem {

        [SerializeField]
        public GameObject selectButton;

        [SerializeField]
        public GameObject enterStoryPanel;

        [SerializeField]
        public GameObject storyPanel;

        [SerializeField]
        public GameObject goImage;

        [SerializeField]
        public GameObject fadeImage;

        [SerializeField]
        public GameObject dummyImage;

        [SerializeField]
        public Image image;

        [SerializeField]
        public Text title;

        public int Level{get; set;}

        public int Index { get; set; }

        public StoryItem Item { get; set; }

        public GameObject Parent { get; set; }


        public bool StoryPlayOnly { get; set; }

        // Use this for initialization
        void Start () 
	    {
            List<string> items = SingletonMonoBehaviour<StoryDataManager>.Instance.GetStockItem();
            // With no stock items, the use marker is hidden from the start, which also makes
            // EnableUseItem false.
            if( items == null )
            {
                goImage.SetActive( false );
            }

        }
		
	    // Update is called once per frame
	    void Update () {
		
	    }

        /// <summary>
        /// The getter reads only goImage. The setter shows exactly one of goImage and dummyImage.
        /// </summary>
        public bool EnableUseItem 
        { 
            get
            {
                return goImage.activeSelf;
            }
            set
            {
                if( value )
                {
                    goImage.SetActive( true );
                    dummyImage.SetActive( false );
                }
                else
                {
                    goImage.SetActive( false );
                    dummyImage.SetActive( true );
                }
            }
        }


        public void OnClickDisableItem()
        {
            
        }
        public void OnSelectButtonClick()
        {
            if( !StoryPlayOnly )
            {
                List<string> items = SingletonMonoBehaviour<StoryDataManager>.Instance.GetStockItem();
                if( items != null && EnableUseItem)
                {
                    GameObject item = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem( enterStoryPanel.gameObject );
                    // ResetButton runs when the opened panel closes and re-shows goImage, so the
                    // entry can be selected again.
                    item.GetComponent<PopUpViewManager>().OnClose.AddListener( ResetButton );
                    EnterStoryPanel panel = item.GetComponent<EnterStoryPanel>();
                    panel.Item = this.Item;
                    panel.Index = this.Index;
                    panel.Parent = this.Parent;
                    goImage.SetActive( false );
                }
            }
            else
            {
                GameObject item = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(storyPanel.gameObject);
                StoryPanel panel = item.GetComponent<StoryPanel>();
                panel.StoryPlayOnly = true;

            }

            // The sound plays on every click, even when no panel opened because there were no
            // items or the marker was hidden.
            AudioManager.PlaySFX(105);
        }

        protected void ResetButton()
        {
            goImage.SetActive( true );
        }

        /// <summary>
        /// Keeps the item and index so a later select passes the same story entry on. SetImage and
        /// SetTitle change only what is shown.
        /// </summary>
        public void LoadImage( StoryItem item, int index )
	    {
            this.Item = item;
            this.Index = index;
            image.sprite = item.GetImage( index );
            title.text = item.GetTitle( index );
	    }

        public void SetImage( Sprite sprite )
        {
            this.image.sprite = sprite;
        }

        public void SetTitle( string title )
        {
            this.title.text = title;
        }

    }

}
