/*
 * Store popup that shows how much of the first store currency the player holds and lets them use
 * it to start a bonus. Start loads the localized labels and subscribes to balance changes so the
 * count stays current. Close removes that subscription before the base close.
 */
using jp.co.Fentatro.CQCommon.Analytics;
using System;
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;
using jp.co.Fentatro.CQCommon.Common;

namespace jp.co.Fentatro.CQCommon.UI
{
	public class StorePanelManager : PopUpViewManager
	{
      [SerializeField]
      private TweenMain CloseTweener;

      [SerializeField]
      private Text MyCoin;

      [SerializeField]
      private Button UseButton;

      [SerializeField]
      private Text Description;

      string _cItemId;

      private Action<VirtualCurrency, int, int> onCurrencyBalanceChanged;

      private void Awake()
      {
         // Blanks the labels so nothing shows before Start fills them in.
         UseButton.GetComponentInChildren<Text>().text = string.Empty;
         Description.text = string.Empty;
         MyCoin.text = string.Empty;
      }

      public void Start()
      {
         _cItemId = StoreInfo.Currencies [0].ItemId;
         
         var languageMaster = MasterDataManager.Instance.Language;

         UseButton.GetComponentInChildren<Text>().text = languageMaster.getText("use_item_button_name");
         Description.text = languageMaster.getText("item_description");

         // The lambda is kept in a field so Close can unsubscribe the same delegate instance.
         onCurrencyBalanceChanged = (vc, j, i) => SetItemBalance();
         StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;

         SetItemBalance();
      }

      private void SetItemBalance()
      {
         var languageMaster = MasterDataManager.Instance.Language;

         string format = languageMaster.getText("possession_item_display_format");
         // The localized format receives the balance as its first argument.
         string message = string.Format(format, StoreInventory.GetItemBalance(_cItemId));
         MyCoin.text = message;
      }

      public void OnClickItemUse()
      {
         // Does nothing without a positive balance; this method does not change the balance
         // itself.
         if (StoreInventory.GetItemBalance(_cItemId) > 0)
         {
            CGoogleAnalytics.Instance.Tracking("shop", "use", "button");

            Close();
            SingletonMonoBehaviour<Game.BaseInGameSceneManager>.Instance.StartBonus(true);
         }
      }

		public void OnClickClose()
      {
         // Only starts the closing tween; the close itself is left to TweenerFinished.
         CloseTweener.PlayForward();
      }

      public void TweenerFinished()
      {
         Close();
      }

      public override void Close()
      {
         StoreEvents.OnCurrencyBalanceChanged -= onCurrencyBalanceChanged;

         base.Close();
      }
   }
}
