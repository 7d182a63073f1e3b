/*
 * Runs a popup menu of extra links. At start it opens itself, fills four button captions from the
 * language master and hides the license button when there is no license text. Each public Open
 * method is a button handler: it logs a "menu" analytics event with its own label, then either
 * hands a prepared GameObject to the OverlayManager or forwards to another manager.
 */
using UnityEngine;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Analytics;
using jp.co.Fentatro.CQCommon.Game;

namespace jp.co.Fentatro.CQCommon.UI
{
	public class EtcMenu : PopUpViewManager
	{
		
		[SerializeField] private WebviewPanelManager recommendAppsWebViewPanel;
		
		[SerializeField] private GameObject help;
		
		[SerializeField] private GameObject termOfService;
		
		[SerializeField] private GameObject license;
		
		[SerializeField] private UnityEngine.UI.Text recommendAppButtonLabel;
		
		[SerializeField] private UnityEngine.UI.Text helpButtonLabel;
		
		[SerializeField] private UnityEngine.UI.Text reviewButtonLabel;
		
		[SerializeField] private UnityEngine.UI.Text termOfServiceButtonLabel;
		
		[SerializeField] private GameObject licenseButton;

		private void Awake()
		{
			// Blank the captions so no stale text shows before Start replaces them with localized
			// strings.
			recommendAppButtonLabel.text = string.Empty;
			helpButtonLabel.text = string.Empty;
			reviewButtonLabel.text = string.Empty;
			termOfServiceButtonLabel.text = string.Empty;
		}

		private void Start()
		{
			// The popup is opened before the captions are filled, so the localized text is set on
			// a panel that is already open.
			Open();
			
			var languageMaster = MasterDataManager.Instance.Language;
			recommendAppButtonLabel.text = languageMaster.getText("recommend_app_button");
			helpButtonLabel.text = languageMaster.getText("help_button");
			reviewButtonLabel.text = languageMaster.getText("review_button");
			termOfServiceButtonLabel.text = languageMaster.getText("term_of_service_button");
			
			//ライセンスの文言が空ならボタン非表示
			var hasLicense = false;
			// This is the same "license_android" key that License.Start displays. A null or empty
			// string hides the button, so that popup can't be reached from this menu.
			var licence = MasterDataManager.Instance.Language.getText("license_android");
			hasLicense = !string.IsNullOrEmpty(licence) ? true : false;
			if(!hasLicense) licenseButton.SetActive(false);
		}
		
		public void OpenRecommendApps()
		{
			SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("menu", "osusume", "button");
			// The panel goes to the overlay first. Its url is set before Open is called, so each
			// opening uses the current recommendAppsUrl from the game-system master.
			SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(recommendAppsWebViewPanel.gameObject);
			string url = SingletonMonoBehaviour<MasterDataManager>.Instance.GameSystem.recommendAppsUrl;
			recommendAppsWebViewPanel.url = url;
			recommendAppsWebViewPanel.Open();
		}

		public void OpenHelp()
		{
			SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("menu", "help", "button");
			// The help object is handed to the overlay as it is; no content is set here, and Help
			// builds its own pages.
			SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(help);
		}

		public void OpenReview()
		{
			SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("menu", "review", "button");
			SingletonMonoBehaviour<ReviewManager>.Instance.ReviewDone(false);
		}

		public void OpenTermOfService()
		{
			SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("menu", "kiyaku", "button");
			SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(termOfService);
		}

		public void OpenLicense()
		{
			SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("menu", "license", "button");
			SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(license);
		}
	}
}
