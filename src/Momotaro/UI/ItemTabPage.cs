/*
 * Builds the item-tab grid for a scroll view. LoadItems hides the fade panel, then walks the
 * ending items of every story entry with the same filtering as the item-detail list. For each
 * remaining name it creates one ItemImage with a running Index, an active flag from whether the
 * player has used the item or its "_2" variant, and a sprite from GetItemImage. FadePanelOn and
 * FadePanelOff only toggle the fade panel object.
 */
using UnityEngine;
using System.Collections.Generic;
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.Momotaro.Common;
using jp.co.Fentatro.Momotaro.MasterData;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.Momotaro.Game;
using UnityEngine.UI;

namespace jp.co.Fentatro.Momotaro.UI{
	public class ItemTabPage : ExPopUpScrollViewManager {

        [SerializeField]
        public GameObject tabItemImage;
        [SerializeField]
        public GameObject fadePanel;
		
		// Use this for initialization
		void Awake () {
	    
		}

        /// <summary>
        /// Finds the first stage item whose GetItemImagePath returns a non-null path for the name
        /// and loads that path as a Sprite from Resources; returns null when no item matches.
        /// EnableSecondCheck is false only during the lookup and is set back to true on every way
        /// out of the loop body.
        /// </summary>
        public Sprite GetItemImage(string itemName)
        {
            //ゲーム内で入手したアイテムの名がstringで来る。下記コードに来る際に"2_"が安易なハードコーディングで付与されている。取得する際は初回登場時のみアイテムの名での取得となる問題により、これを除去する
            if (itemName.StartsWith("2_"))
            {
                itemName = itemName.Substring("2_".Length);
            }
            var masterStage = (StageMaster)((ExMasterDataManager)MasterDataManager.Instance).StageMaster;
            foreach (var item in masterStage.StageItems.Values)
            {
                var stageItem = (StageItem)item;
                stageItem.EnableSecondCheck = false;
                string path = stageItem.GetItemImagePath(itemName);
                if(path != null)
                {
                    stageItem.EnableSecondCheck = true;
                    return Resources.Load<Sprite>(path);
                }
                stageItem.EnableSecondCheck = true;
            }
            return null;
        }

        protected override List<GameObject> LoadItems()
        {
            FadePanelOff();
            
            List<GameObject> items = new List<GameObject>();

            var storyMaster = ((ExMasterDataManager)MasterDataManager.Instance).Story;
            var dataManagerLevel = GameLevelManager.Instance.Level;
            
            var index = 0;
            bool item10Listed = false;
            foreach (var storyItem in storyMaster.Items.Values)
            {
                foreach (var itemName in storyItem.GetEndingItems())
                {
                    // Placeholder names "empty" and "ending_item" are skipped.
                    if ( itemName != "empty" && itemName != "ending_item")
                    {
                        if (itemName == "item_10_2" && item10Listed != false)
                        {
                            continue;
                        }
                        // Second-variant names such as "item_3_2" (three underscore parts ending
                        // in "_2") get no tile; their use is checked below through itemName +
                        // "_2".
                        if (itemName.EndsWith("_2") && itemName.Split('_').Length == 3)
                        {
                            continue;
                        }
                        var gameObj = Instantiate(tabItemImage);
                        var itemImage = gameObj.GetComponent<ItemImage>();
                        // Index counts only tiles actually added, so skipped names leave no gaps:
                        // the first listed item is 0, the next 1, and so on.
                        itemImage.Index = index;
                        if (itemName == "item_10")
                        {
                            item10Listed = true;
                        }
                        // A tile is active if either the base item or its "_2" variant has been
                        // used, and inactive otherwise; the image is set in both cases.
                        if (StoryDataManager.Instance.ContainsUsedItem(itemName))
                        {
                            itemImage.SetActive(true);
                        }else
                        {
                            var itemName2 = itemName + "_2";
                            if (StoryDataManager.Instance.ContainsUsedItem(itemName2))
                            {
                                itemImage.SetActive(true);
                            }
                            else
                            {
                                itemImage.SetActive(false);
                            }
                        }
                        itemImage.SetImage(GetItemImage(itemName));
                        itemImage.EnableOpenItem = true;
                        // Parent points each tile back at this page's GameObject.
                        itemImage.Parent = this.gameObject;
                        items.Add(gameObj);
                        index++;
                    }
                }
            }
            return items;
        }

        public void FadePanelOn()
        {
            fadePanel.SetActive(true);
        }

        public void FadePanelOff()
        {
            fadePanel.SetActive(false);
        }
	}

}
