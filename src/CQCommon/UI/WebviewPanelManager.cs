/*
 * Shows a web page in a native web view inside a pop-up, in the space between the pop-up's header
 * and footer. Awake initializes the WebViewObject on the same game object with a callback that
 * logs its messages. Start measures the header, and the footer only if it is active, in screen
 * pixels, then loads url into the space left between them. The url field must be set before Start
 * runs.
 */
using jp.co.Fentatro.CQCommon.Common;
using UnityEngine;

namespace jp.co.Fentatro.CQCommon.UI
{
    /// <summary>
    /// ウェブビュー表示管理クラス
    /// </summary>
    public class WebviewPanelManager : PopUpViewManager
    {
        public string url;

        /// <summary>
        /// WebViewObject
        /// </summary>
        WebViewObject _webViewObject;

        [SerializeField]
        private GameObject header;

        [SerializeField]
        private GameObject footer;

        // Use this for initialization
        void Awake()
        {
            _webViewObject = this.GetComponent<WebViewObject>();
            _webViewObject.Init((msg) =>
            {
                Debug.Log(msg);
            });
        }

        void Start()
        {
            var canvas = this.gameObject.GetComponentInParent<Canvas>();

            var headerRect = header.GetComponent<RectTransform>().rect;
            // Rect height is in canvas units. Multiplying by the canvas scale factor and rounding
            // up gives pixels for the native margins, e.g. 80 units at scale 1.5 gives 120.
            int headerHeight = Mathf.CeilToInt(headerRect.height * canvas.scaleFactor);
            int footerHeight = 0;

            if (footer.activeSelf)
            {
                footerHeight = Mathf.CeilToInt(footer.GetComponent<RectTransform>().rect.height * canvas.scaleFactor);
            }

            _webViewObject.LoadURL(url);
            _webViewObject.SetMargins(0, headerHeight, 0, footerHeight);
            _webViewObject.SetVisibility(true);
        }

        /// <summary>
        /// 閉じるボタンクリック時
        /// </summary>
        public void OnCloseClick()
        {
            this.Close();
            // Close does not remove the game object, so it is destroyed here, which also removes
            // its WebViewObject component.
            GameObject.Destroy(this.gameObject);
        }
    }
}
