/*
 * Pop-up that shows the localized terms-of-service title and text. The labels are blanked in Awake
 * and filled in Start, and then the view opens itself.
 */
using jp.co.Fentatro.CQCommon.Common;
using UnityEngine;
using UnityEngine.UI;

namespace jp.co.Fentatro.CQCommon.UI
{
    public class TermOfService : PopUpViewManager
    {
        [SerializeField]
        private Text title;

        [SerializeField]
        private Text contents;

        private void Awake()
        {
            title.text = string.Empty;
            contents.text = string.Empty;
        }

        private void Start()
        {
            var titleStr = SingletonMonoBehaviour<MasterDataManager>.Instance.Language.getText("term_of_service_title");
            // This is the same text key the side menu checks to decide whether to offer this
            // screen at all.
            var terms = SingletonMonoBehaviour<MasterDataManager>.Instance.Language.getText("term_of_service_android");
            title.text = titleStr;
            contents.text = terms;

            Open();
        }
    }
}
