/*
 * Backs one in-app purchase button. Start finds the Soomla currency pack whose ItemId matches the
 * serialized ItemId, fills in its description and price, and subscribes to store events. A click
 * sets the shared BuyProcess flag on StoryDataManager and shows the loading indicator before
 * asking StoreInventory to buy. Purchase, cancel and error events clear both again, and a
 * completed purchase sets BuyBlueIncense or BuyRedIncense depending on which pack was bought.
 */
using System.Collections.Generic;
using Soomla;
using Soomla.Store;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.MasterData;
using jp.co.Fentatro.Momotaro.UI;
using jp.co.Fentatro.CQCommon.UI;
using UnityEngine;
using UnityEngine.UI;
using jp.co.Fentatro.Momotaro.Game;

namespace jp.co.Fentatro.Momotaro.Purchase
{
	public class ItemData : MonoBehaviour {
		[SerializeField]
		private Text ItemDescription;

		[SerializeField]
		private Text ItemPrice;

		[SerializeField]
		private int ItemNo;

		/// <summary> ボタン</summary>
		[SerializeField]
		private Button BuyButton;

		[SerializeField]
		private string ItemName;

		[SerializeField]
		private string ItemId;

		[SerializeField]
		protected GameObject infoPanel;

		private VirtualCurrencyPack _pack;

		/// <summary> 追加 </summary>
		[SerializeField]
		private Loading loading;

		private void Awake() {
			// Both texts stay blank until Start reads the values from the store.
			BuyButton.GetComponentInChildren<Text>().text = string.Empty;
			ItemPrice.text = string.Empty;
		}

		private void Start () {
			// Purchase packs for real money are items of VirtualCurrencyPack, 
			// so we check if product is an instnace of it.
			foreach (VirtualCurrencyPack pack in StoreInfo.CurrencyPacks) {
				if (pack.ItemId == ItemId) {
					_pack = pack;
					break;
				}
			}
			
			if (ItemDescription != null) {
				ItemDescription.text = _pack.Description;
			}

			// The cast expects the pack to be bought through a market. MarketPriceAndCurrency is
			// preferred, and the bare price is used when it is empty.
			string formattedPrice = ((PurchaseWithMarket)_pack.PurchaseType).MarketItem.MarketPriceAndCurrency;
			if (string.IsNullOrEmpty(formattedPrice)) {
				// The format pads to at least three digits, so a price of 120 gives 120 and 5
				// gives 005.
				formattedPrice = ((PurchaseWithMarket)_pack.PurchaseType).MarketItem.Price.ToString("000");
			}
			BaseLanguageMaster language = SingletonMonoBehaviour<MasterDataManager>.Instance.Language;
			BuyButton.GetComponentInChildren<Text>().text = "５個 120円";
			string format = language.getText("item_price_display_format");
			// The language format receives the pack's currency amount and the price text as its
			// first and second arguments.
			string text = string.Format(format, _pack.CurrencyAmount, formattedPrice);
			ItemPrice.text = text;

			// false
			purchaseEnd();
			// These are static store events, so every ItemData instance handles every purchase,
			// not only its own.
			StoreEvents.OnMarketPurchase += onMarketPurchase;
			StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
			StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancel;
		}

		/// <summary>
		/// 購入処理
		/// </summary>
		public void OnClickBuy () {
			try {
				// BuyProcess lives on a singleton, so a purchase in progress blocks every buy
				// button.
				if (SingletonMonoBehaviour<StoryDataManager>.Instance.BuyProcess) {
					return;
				}
				purchaseStart();
				Debug.Log("@@@@@@@@@@@ " + _pack.ItemId);
				StoreInventory.BuyItem(_pack.ItemId);
			}
			catch (System.Exception ex) {
				// Any exception from the buy request clears the busy state, so the button can be
				// used again.
				Debug.LogError("SOOMLA/UNITY " + ex.Message);

				purchaseEnd();
			}
		}

		public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
			// The flag is chosen by the purchased item's id, not by this button's ItemId.
			if (pvi.ItemId == SoomlaAssets.BUY_OF_COIN_120.ItemId) {
				// 一つしか買えないようにする。
				if (!SingletonMonoBehaviour<StoryDataManager>.Instance.BuyBlueIncense) {
					// 購入フラグ
					SingletonMonoBehaviour<StoryDataManager>.Instance.BuyBlueIncense = true;
				}
			}
			else if (pvi.ItemId == SoomlaAssets.BUY_OF_COIN_120_2.ItemId) {
				if (!SingletonMonoBehaviour<StoryDataManager>.Instance.BuyRedIncense) {
					// 購入フラグ
					SingletonMonoBehaviour<StoryDataManager>.Instance.BuyRedIncense = true;
				}
			}

			purchaseEnd();
		}

		public void onMarketPurchaseCancel(PurchasableVirtualItem pvi) {
			purchaseEnd();
		}

		public void onUnexpectedStoreError(int errorCode) {
			Debug.LogError("error with code: " + errorCode);
			// The notice is created from the infoPanel prefab through OverlayManager and offers
			// only an OK button.
			GameObject obj = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(infoPanel);
			NoticePanel panel = obj.GetComponent<NoticePanel>();
			panel.SetMessage("アイテムが購入できませんでした。");
			panel.IsOkOnly = true;

			purchaseEnd();
		}

		private void purchaseStart() {
			loading.LoadingActive(true);
			SingletonMonoBehaviour<StoryDataManager>.Instance.BuyProcess = true;
		}

		private void purchaseEnd() {
			loading.LoadingActive(false);
			SingletonMonoBehaviour<StoryDataManager>.Instance.BuyProcess = false;
		}
	}
}
