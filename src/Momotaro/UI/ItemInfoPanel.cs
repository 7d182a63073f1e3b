/*
 * Builds the item-detail list for a pop-up scroll view. LoadItems walks every ending item of every
 * story entry in master data and skips placeholders and second-variant names. It creates one
 * ItemInfoImage card per remaining name and fills it only if the player has used that item or its
 * "_2" variant. GetItem maps a name back to its StageItem by asking each stage item for an image
 * path.
 */
using UnityEngine;
using System.Collections.Generic;
using jp.co.Fentatro.Momotaro.Game;
using jp.co.Fentatro.Momotaro.Common;
using jp.co.Fentatro.Momotaro.MasterData;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.CQCommon.UI;
using UnityEngine.UI;

namespace jp.co.Fentatro.Momotaro.UI{

	public class ItemInfoPanel : PopUpScrollViewManager {

        [SerializeField]
        public GameObject itemInfoImage;

		
		// Use this for initialization
		void Awake () {
	    
		}

        public void OpenItem()
        {
        }

        /// <summary>
        /// Returns the first StageItem in the stage master whose GetItemImagePath gives a non-null
        /// path for the name, or null when none does. EnableSecondCheck is false only during each
        /// lookup and is restored to true before returning or moving to the next item.
        /// </summary>
        public StageItem GetItem(string itemName)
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
                    return stageItem;
                }
                stageItem.EnableSecondCheck = true;
            }
            return null;
        }

        protected override List<GameObject> LoadItems()
        {
            List<GameObject> items = new List<GameObject>();

            var storyMaster = ((ExMasterDataManager)MasterDataManager.Instance).Story;
            var dataManagerLevel = GameLevelManager.Instance.Level;
            
            var index = 0;
            bool item10Listed = false;
            foreach (var storyItem in storyMaster.Items.Values)
            {
                foreach (var itemName in storyItem.GetEndingItems())
                {
                    // "empty" and "ending_item" are placeholders and never produce a card.
                    if (itemName != "empty" && itemName != "ending_item" )
                    {
                        if (itemName == "item_10_2" && item10Listed != false)
                        {
                            continue;
                        }
                        // A name with exactly three underscore parts ending in "_2", such as
                        // "item_3_2", is a second variant and gets no card of its own; it is
                        // covered below through itemName + "_2". "item_2" splits into two parts
                        // and is kept.
                        if (itemName.EndsWith("_2") && itemName.Split('_').Length == 3 )
                        {
                            continue;
                        }
                        // The card is created and added even when neither form has been used; in
                        // that case SetItem is not called and the card keeps its prefab contents.
                        var gameObj = Instantiate(itemInfoImage);
                        var infoImage = gameObj.GetComponent<ItemInfoImage>();
                        if (StoryDataManager.Instance.ContainsUsedItem(itemName))
                        {
                            infoImage.SetItem(GetItem(itemName),itemName);
                        }
                        else
                        {
                            var itemName2 = itemName + "_2";
                            if (StoryDataManager.Instance.ContainsUsedItem(itemName2))
                            {
                                // Both branches pass the base name, so SetItem shows the
                                // first-variant fields even when only the "_2" item was used.
                                infoImage.SetItem(GetItem(itemName), itemName);
                            }
                        }
                        if (itemName == "item_10")
                        {
                            item10Listed = true;
                        }
                        items.Add(gameObj);
                        index++;
                    }
                }
            }
            return items;
        }

	}

}
