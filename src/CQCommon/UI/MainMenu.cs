/*
 * Main cockpit menu. Awake wires the small and large experience-item buttons and the going-out
 * button to BaseInGameSceneManager, and Start localizes the going-out and sub-menu captions. The
 * small button reports a tap with false, each long-press repeat with true, and the end of a hold
 * through OnReleaseExpButton. SetInteractable switches all four buttons and closes the sub menu
 * when they are disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;

namespace jp.co.Fentatro.CQCommon.UI
{
	public class MainMenu : MonoBehaviour, IUiCockpit
	{

		[SerializeField] private GameObject SmallExpItemStocker;

		[SerializeField] private GameObject LargeExpItemStocker;

		[SerializeField] private GameObject GoingOut;

		[SerializeField] private GameObject SubMenu;

		private void Awake()
		{
			GoingOut.GetComponentInChildren<Text>().text = string.Empty;
			SubMenu.GetComponentInChildren<Text>().text = string.Empty;

			// Listeners are added in Awake, once per instance.
			SmallExpItemStocker.GetComponent<Button>().onClick.AddListener(delegate
			{
				SingletonMonoBehaviour<BaseInGameSceneManager>.Instance.OnTouchSmallExpItemUseButton(false);
			});
			// Needs a LongPressEventTrigger on the same object, which fires this repeatedly while
			// the button is held.
			SmallExpItemStocker.GetComponent<LongPressEventTrigger>().OnLongPress.AddListener(delegate
			{
				SingletonMonoBehaviour<BaseInGameSceneManager>.Instance.OnTouchSmallExpItemUseButton(true);
			});
			SmallExpItemStocker.GetComponent<LongPressEventTrigger>().OnResetPress.AddListener(delegate
			{
				SingletonMonoBehaviour<BaseInGameSceneManager>.Instance.OnReleaseExpButton();
			});

			LargeExpItemStocker.GetComponent<Button>().onClick.AddListener(delegate
			{
				SingletonMonoBehaviour<BaseInGameSceneManager>.Instance.OnTouchLargeExpItemUseButton();
			});

			GoingOut.GetComponent<Button>().onClick.AddListener(delegate
			{
				SingletonMonoBehaviour<BaseInGameSceneManager>.Instance.OnTouchGoingOutButton();
			});
		}

		private void Start()
		{
			var languageMaster = MasterDataManager.Instance.Language;
			GoingOut.GetComponentInChildren<Text>().text = languageMaster.getText("going_out_button_name");
			SubMenu.GetComponentInChildren<Text>().text = languageMaster.getText("sub_menu_name");
		}

		public void SetInteractable(bool interactable)
		{
			// Turning this button off also stops the long-press repeats, because
			// LongPressEventTrigger checks this Selectable's interactable every frame.
			SmallExpItemStocker.GetComponent<Button>().interactable = interactable;
			LargeExpItemStocker.GetComponent<Button>().interactable = interactable;
			GoingOut.GetComponent<Button>().interactable = interactable;
			SubMenu.GetComponent<Button>().interactable = interactable;

			// The forced close keeps the sub menu from staying open while its button is disabled.
			if(!interactable) SubMenuForceClose();
		}

		public void SubMenuForceClose()
		{
			SubMenu.GetComponent<SubMenuManager>().Close(false);
		}
	}
}
