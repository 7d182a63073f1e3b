/*
 * Fills the license popup's title and text from the language master, then opens it. EtcMenu checks
 * the same text key to decide whether to show its license button.
 */
using UnityEngine;
using jp.co.Fentatro.CQCommon.Common;

namespace jp.co.Fentatro.CQCommon.UI
{
	public class License : PopUpViewManager
	{
		
		[SerializeField] private UnityEngine.UI.Text title;
		
		[SerializeField] private UnityEngine.UI.Text contents;

		private void Awake()
		{
			title.text = string.Empty;
			contents.text = string.Empty;
		}

		private void Start()
		{
			string title = MasterDataManager.Instance.Language.getText("license_title");
			string contents = MasterDataManager.Instance.Language.getText("license_android");
			// The locals shadow the fields, hence this.
			this.title.text = title;
			this.contents.text = contents;
			
			Open();
		}
	}
}
