/*
 * Shows the story text that comes before the current stage in a paged pop-up. Start looks up the
 * stage for the current level and story route and takes its paged pre-stage story. Next walks the
 * pages one at a time until the last, where the next button becomes a close. When no stage is
 * found the page list is empty, and the view still opens with blank text in its closing state.
 */
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using UnityEngine;
using UnityEngine.UI;

namespace jp.co.Fentatro.CQCommon.UI
{
    public class StoryView : PopUpViewManager
    {
        [SerializeField]
        private Text contents;

        [SerializeField]
        private Button nextButton;

        [SerializeField]
        private Button closeButton;

        private int currentIndex;

        private string[] pageData;

        private void Awake()
        {
            nextButton.GetComponentInChildren<Text>().text = string.Empty;
            contents.text = string.Empty;
        }

        private void Start()
        {
            var masterData = SingletonMonoBehaviour<MasterDataManager>.Instance.Language;

            nextButton.GetComponentInChildren<Text>().text = masterData.getText("next_button_name");

            var stage = SingletonMonoBehaviour<CollectItemManager>.Instance.Get(SingletonMonoBehaviour<GameLevelManager>.Instance.Level, SingletonMonoBehaviour<StoryRouteManager>.Instance.storyRoute);
            // A missing stage gives an empty array rather than null, so the Length checks below
            // stay valid.
            if (stage == null)
            {
                pageData = new string[0];
            }
            else
            {
                pageData = stage.GetPagedBeforeStory();
            }

            nextButton.onClick.AddListener(Next);
            SetButtonState();
            SetContent();
        }

        /// <summary>
        /// Uses &gt;= so that an empty page list (Length 0, limit -1) counts as already on the last
        /// page; the first Next press then closes instead of advancing.
        /// </summary>
        private bool isLast()
        {
            return currentIndex >= pageData.Length - 1;
        }

        private bool hasNext()
        {
            return currentIndex + 1 < pageData.Length;
        }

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
            // Guards the empty case: with no pages, index 0 is not below Length 0, so the text is
            // set blank instead of reading past the array.
            contents.text = currentIndex < pageData.Length ? pageData[currentIndex] : string.Empty;
        }

        public void Next()
        {
            UnityEngine.UI.TweenScale.Tween(gameObject, 0.1f, Vector3.one, new Vector3(0.9f, 0.9f, 0.9f), () =>
            {
                UnityEngine.UI.TweenScale.Tween(gameObject, 0.1f, new Vector3(0.9f, 0.9f, 0.9f), Vector3.one);
            });

            // The page-turn sound plays only when a page actually advances, not on the closing
            // press.
            if (!isLast())
            {
                AudioManager.PlaySFX(200);
                currentIndex += 1;
                SetButtonState();
                SetContent();
            }
            else
            {
                Close();
            }
        }

        public override void Close()
        {
            UnityEngine.UI.TweenScale.Tween(gameObject, 0.1f, Vector3.zero, base.Close);
        }
    }
}
