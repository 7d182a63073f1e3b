/*
 * Popup that grants a bonus. On start it shows the share or the other bonus text chosen by
 * messageType, gives one unit of the currency pack whose ItemId equals oneItemPackItemId, and
 * shows the balance of the first store currency. It listens to the store's balance-changed event
 * to refresh that display and stops listening in Close.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.MasterData;


namespace jp.co.Fentatro.CQCommon.UI
{
	public class GiveBonusItemInfo : PopUpViewManager
	{
		
		[SerializeField] public Text infomation;
		
		[SerializeField] public Text MyCoin;
		
		[SerializeField] public string oneItemPackItemId;
		
		[SerializeField] private MessageType messageType;
		
		private enum MessageType
		{
			Share,
			Review
		}

		private System.Action<VirtualCurrency, int, int> onCurrencyBalanceChanged;

		private void Awake()
		{
			infomation.text = string.Empty;
			MyCoin.text = string.Empty;
		}

		private void Start()
		{
			BaseLanguageMaster lang = SingletonMonoBehaviour<MasterDataManager>.Instance.Language;
			if (messageType == MessageType.Share)
			{
				infomation.text = lang.getText("share_bonus_item_infomation");
			}
			else
			{
				infomation.text = lang.getText("review_bonus_item_infomation");
			}

			foreach(VirtualCurrencyPack pack in StoreInfo.CurrencyPacks)
			{
				// Only the first matching pack is given, once per Start; if no pack matches,
				// nothing is given.
				if(pack.ItemId == oneItemPackItemId)
				{
					pack.Give(1);
					break;
				}
			}

			// Kept in a field so that Close can remove the same delegate instance.
			onCurrencyBalanceChanged = delegate (VirtualCurrency vc, int i, int j)
			{
				SetItemBalance();
			};
			StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
			
			SetItemBalance();
		}

		protected virtual void SetItemBalance()
		{
			BaseLanguageMaster lang = SingletonMonoBehaviour<MasterDataManager>.Instance.Language;
			string itemId = StoreInfo.Currencies[0].ItemId;
			string format = lang.getText("possession_item_display_format");
			// The localized format receives the balance as its first argument.
			string item = string.Format(format, StoreInventory.GetItemBalance(itemId));
			MyCoin.text = item;
		}

		public override void Close()
		{
			StoreEvents.OnCurrencyBalanceChanged -= onCurrencyBalanceChanged;
			base.Close();
		}
	}
}
