/*
 * Fills one item card in a pop-up scroll list. SetItem first shows the main image, hides the
 * unlock image and switches off every marker image under the two rarity groups. It then writes the
 * name, parameter text, description, sprite and marker counts from either the first or the second
 * variant of the given StageItem; the name string only chooses the variant.
 */
using UnityEngine;
using jp.co.Fentatro.Momotaro.Game;
using jp.co.Fentatro.CQCommon.UI;
using UnityEngine.UI;

namespace jp.co.Fentatro.Momotaro.UI{
	public class ItemInfoImage : PopUpScrollViewItem {

        [SerializeField]
        protected Text name;
        [SerializeField]
        protected Text rareName;
        [SerializeField]
        protected Text pareameterName;
        [SerializeField]
        protected Text info;
        [SerializeField]
        protected Image image;
        [SerializeField]
        protected Image unlockItemImage;
        [SerializeField]
        protected GameObject rare;
        [SerializeField]
        protected GameObject parameterRare;

		// Use this for initialization
		void Start () {
	    
		}
	
		
		// Update is called once per frame
		void Update () {
		}

        public void SetItem(StageItem item,string itemName)
        {
            image.gameObject.SetActive(true);
            unlockItemImage.gameObject.SetActive(false);
            // Passing true includes inactive children, so markers switched on by an earlier call
            // are found again and cleared.
            var rarePanels = rare.GetComponentsInChildren<Image>(true);
            foreach (var rarePanel in rarePanels)
            {
                rarePanel.gameObject.SetActive(false);
            }
            var ParameterRarePanels = parameterRare.GetComponentsInChildren<Image>(true);
            foreach (var ParameterRarePanel in ParameterRarePanels)
            {
                ParameterRarePanel.gameObject.SetActive(false);
            }
            // A "2_" prefix selects the second-variant fields (ItemName2, Rare2 and so on); any
            // other name uses the first.
            if (itemName.StartsWith("2_"))
            {
                name.text = item.ItemName2;
                pareameterName.text = item.Parameter2;
                info.text = item.Text2;
                image.sprite = item.LoadItem2();
                // Lights Rare2 - 1 markers in child order: Rare2 = 3 turns on markers 0 and 1, and
                // a value of 1 or less lights none.
                for (int i = 0; i < item.Rare2 - 1; i++)
                {
                    rarePanels[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < item.ParameterRare2 - 1; i++)
                {
                    ParameterRarePanels[i].gameObject.SetActive(true);
                }
            }
            else
            {
                // EnableSecondCheck stays false while the first-variant fields and sprite are read
                // and is set back to true afterwards, the same pattern the list pages use around
                // GetItemImagePath.
                item.EnableSecondCheck = false;
                name.text = item.ItemName;
                pareameterName.text = item.Parameter;
                info.text = item.Text;
                image.sprite = item.LoadItem();
                for (int i = 0; i < item.Rare - 1; i++)
                {
                    rarePanels[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < item.ParameterRare - 1; i++)
                {
                    ParameterRarePanels[i].gameObject.SetActive(true);
                }
                item.EnableSecondCheck = true;

            }
            
        }

	}

}
