/*
 * Debug popup that lives across scene loads: its open button is hidden at Start and is turned on
 * once the loaded scene name is in supportedScenes. Nothing in this class hides the button again.
 * OpenMenu creates the popup under this object, suspends the bonus banner and hides the ad banner,
 * and restores both when the popup closes. The remaining public methods are debug actions: they
 * grant a chosen currency pack, force level-ups, reset enemies or show the share banner.
 * ForceLevelUp also closes open popups and disables the open button for 15 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Soomla.Store;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.UI;

namespace jp.co.Fentatro.CQCommon.Game
{
	public class DebugMenu : SingletonDontDestroyOnLoadMonoBehaviour<DebugMenu> 
	{
		[SerializeField]
		GameObject OpenButton;

		[SerializeField]
		GameObject debugMenuPopUp;

        [SerializeField]
        List<string> supportedScenes;

        [SerializeField]
        string oneItemPackItemId;

        public void OpenMenu()
		{
			GameObject popup = Instantiate(debugMenuPopUp);
			popup.transform.SetParent(transform, false);
			popup.SetActive(true);

			SingletonMonoBehaviour<BonusManager>.Instance.SuspendBonusBannerDisplay();
			SingletonMonoBehaviour<AdsManager>.Instance.BannerHide();
			var menu = popup.GetComponent<PopUpViewManager>();
			menu.OnClose.AddListener(() => {
				// The bonus banner is resumed only if it is still suspended when the popup closes.
				if (SingletonMonoBehaviour<BonusManager>.Instance.IsSuspendBonusBannerDisplay()) {
					SingletonMonoBehaviour<BonusManager>.Instance.ResumeBonusBannerDisplay();
				}
				SingletonMonoBehaviour<AdsManager>.Instance.BannerShow();
			});
		}

		void Start()
		{
			OpenButton.SetActive(false);
		}

		void Update()
		{
            // Checked every frame, so the button appears in the first frame a supported scene is
            // loaded.
            if (supportedScenes.Contains(Application.loadedLevelName))
			{
				OpenButton.SetActive(true);
			}
		}

        /// <summary>
        /// アイテムを追加する
        /// </summary>
        public void AddItem()
        {
            // type,countだけだとconfigの値の変更(binary.dを更新)がupdateされない為、指定したものを
            // 無理矢理通貨配布している
            var cur = StoreInfo.CurrencyPacks;
            // Gives one unit of the first pack whose ItemId matches oneItemPackItemId; with no
            // match nothing is given.
            foreach (var pack in cur) {
                if (pack.ItemId == oneItemPackItemId)
                {
                    pack.Give(1);
                    break;
                }
            }
        }

        /// <summary>
        /// レベルアップ
        /// </summary>
        public void ForceLevelUp()
		{
			GameLevelManager level = SingletonMonoBehaviour<GameLevelManager>.Instance;
			// The same MaxExp amount is added to the level manager and to the in-game gauge
			// target, so the gauge follows the level change.
			int baseExp = SingletonMonoBehaviour<GameLevelManager>.Instance.MaxExp;
			SingletonMonoBehaviour<GameLevelManager>.Instance.AddExp(baseExp);
			SingletonMonoBehaviour<BaseInGameSceneManager>.Instance.AddExpGaugeTargetExp(baseExp);

			// Closes every PopUpViewManager under this object, which includes an open debug menu.
			var views = GetComponentsInChildren<PopUpViewManager>();
			foreach (var view in views)
			{
				view.Close();
			}

			StartCoroutine(LockDebugButton());
		}

		/// <summary>
		/// ルート選択が出来る状態までレベルアップさせる
		/// </summary>
		public void ForceLevelUpToRouteSelect()
		{
			// Repeats until StoryRouteManager reports route selection; each pass starts another
			// 15-second button lock.
			while (!SingletonMonoBehaviour<StoryRouteManager>.Instance.isRouteSelecting)
			{
				ForceLevelUp();
			}
		}

        public void ForceEnemyReset()
        {
            SingletonMonoBehaviour<BaseInGameSceneManager>.Instance.ResetEnemy();
        }

	    public void ForceShareBannerOpen()
	    {
	        SingletonMonoBehaviour<BonusManager>.Instance.DisplayBonusBanner();
	    }

		IEnumerator LockDebugButton()
		{
			// The open button's Button is disabled for 15 seconds and then enabled again.
			OpenButton.transform.GetComponent<Button>().interactable = false;
			yield return new WaitForSeconds(15);
			OpenButton.transform.GetComponent<Button>().interactable = true;
		}
	}
}
