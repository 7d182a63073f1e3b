/*
 * Pages through the route-selection story text in a pop-up. Start loads the localized pages and
 * wires the buttons. Each Next press advances one page until the last page. There the next button
 * is relabelled as a close, and one more press closes the view. currentIndex is the only state and
 * starts at zero, so the first page shows as soon as Start runs.
 */
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using UnityEngine;
using UnityEngine.UI;

namespace jp.co.Fentatro.CQCommon.UI
{
    public class StoryRouteView : PopUpViewManager
    {
        [SerializeField]
        private Text contents;

        [SerializeField]
        private Button nextButton;

        [SerializeField]
        private Button closeButton;

        private int currentIndex;

        private string[] pageData;

        /// <summary>
        /// Blanks the labels before Start fills them, so no placeholder text shows before the
        /// localized text arrives.
        /// </summary>
        private void Awake()
        {
            nextButton.GetComponentInChildren<Text>().text = string.Empty;
            contents.text = string.Empty;
        }

        private void Start()
        {
            var masterData = SingletonMonoBehaviour<MasterDataManager>.Instance.Language;

            nextButton.GetComponentInChildren<Text>().text = masterData.getText("next_button_name");
            closeButton.onClick.AddListener(Close);

            pageData = masterData.getPagedText("route_select_story");

            nextButton.onClick.AddListener(Next);
            SetButtonState();
            SetContent();
        }

        /// <summary>
        /// True only when currentIndex points at the final page; Next uses it to choose between
        /// advancing and closing.
        /// </summary>
        private bool isLast()
        {
            return currentIndex == pageData.Length - 1;
        }

        private bool hasNext()
        {
            return currentIndex + 1 < pageData.Length;
        }

        /// <summary>
        /// On the final page the next button stays visible but shows the close label, so one more
        /// press reaches Close through Next.
        /// </summary>
        private void SetButtonState()
        {
            if (hasNext())
            {
                nextButton.gameObject.SetActive(true);
                closeButton.gameObject.SetActive(false);
            }
            else
            {
                nextButton.gameObject.SetActive(true);
                var langMaster = SingletonMonoBehaviour<MasterDataManager>.Instance.Language;
                nextButton.GetComponentInChildren<Text>().text = langMaster.getText("close_button_name");
                closeButton.gameObject.SetActive(true);
            }
        }

        private void SetContent()
        {
            contents.text = pageData[currentIndex];
        }

        public void Next()
        {
            AudioManager.PlaySFX(200);
            // Press effect: scales down to 0.9 over 0.1 seconds, then back to full size over
            // another 0.1 seconds.
            UnityEngine.UI.TweenScale.Tween(gameObject, 0.1f, Vector3.one, new Vector3(0.9f, 0.9f, 0.9f), () =>
            {
                UnityEngine.UI.TweenScale.Tween(gameObject, 0.1f, new Vector3(0.9f, 0.9f, 0.9f), Vector3.one);
            });

            if (!isLast())
            {
                currentIndex += 1;
                SetButtonState();
                SetContent();
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Shrinks the view to zero scale over 0.1 seconds and only then runs the base close, so
        /// the pop-up goes away after the animation ends.
        /// </summary>
        public override void Close()
        {
            UnityEngine.UI.TweenScale.Tween(gameObject, 0.1f, Vector3.zero, base.Close);
        }
    }
}
