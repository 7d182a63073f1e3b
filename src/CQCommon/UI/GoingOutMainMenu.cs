/*
 * Cockpit menu with a back button and a sub-menu button. It localizes both captions, sends
 * back-button clicks to BaseInGameSceneManager.OnTouchBackButton, and lets callers switch both
 * buttons through IUiCockpit.
 */
using UnityEngine;
using UnityEngine.UI;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;

namespace jp.co.Fentatro.CQCommon.UI
{
	public class GoingOutMainMenu : MonoBehaviour, IUiCockpit
	{
		
		[SerializeField] private GameObject SmallExpItemStocker;
		
		[SerializeField] private GameObject Back;
		
		[SerializeField] private GameObject SubMenu;


		private void Awake()
		{
			// GetComponentInChildren returns the first Text on the object or its children, so each
			// button's caption must be found that way.
			Back.GetComponentInChildren<Text>().text = string.Empty;
			SubMenu.GetComponentInChildren<Text>().text = string.Empty;
		}

		private void Start()
		{
			var languageMaster = MasterDataManager.Instance.Language;
			Back.GetComponentInChildren<Text>().text = languageMaster.getText("back_button_name");
			SubMenu.GetComponentInChildren<Text>().text = languageMaster.getText("sub_menu_name");
			
			Back.GetComponent<Button>().onClick.AddListener(delegate
			{
				SingletonMonoBehaviour<BaseInGameSceneManager>.Instance.OnTouchBackButton();
			});

		}

		public void SetInteractable(bool interactable)
		{
			Back.GetComponent<Button>().interactable = interactable;
			SubMenu.GetComponent<Button>().interactable = interactable;

			// Disabling also closes an open sub menu, so it can't stay usable while its button is
			// off.
			if(!interactable) SubMenuForceClose();
		}

		public void SubMenuForceClose()
		{
			SubMenu.GetComponent<SubMenuManager>().Close(false);
		}
	}
}
