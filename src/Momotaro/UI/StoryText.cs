/*
 * Fades one story line's text from clear to its own colour over half a second. IsProcess reports
 * whether that fade is still running, and StoryPanel.CheckProcess reads it to hold back the next
 * line.
 */
using UnityEngine;
using UnityEngine.UI;

namespace jp.co.Fentatro.Momotaro.UI
{
    public class StoryText : MonoBehaviour
    {
        private Color baseColor;

        private void Awake()
        {
            baseColor = GetComponent<Text>().color;
        }

        void Start()
        {
            // Marked busy before the fade starts, so the line blocks from its first frame.
            IsProcess = true;
            FadeIn();
        }

        void Update()
        {
        }

        public bool IsProcess { set; get; }

        private void FadeIn()
        {
            iTween.ValueTo(
                gameObject,
                iTween.Hash("from", 0.0f,
                            "to", 1.0f,
                            "time", 0.5f,
                            "onupdate", "SetValue",
                            "oncomplete", "OnComplete"));
        }

        private void FadeOut()
        {
            // This fade has no completion callback, so it leaves IsProcess unchanged.
            iTween.ValueTo(
                gameObject,
                iTween.Hash("from", 1.0f,
                            "to", 0.0f,
                            "time", 0.5f,
                            "onupdate", "SetValue"));
        }

        private void SetValue(float alpha)
        {
            // Rebuilds the colour from the stored base so that only alpha follows the tween.
            GetComponent<Text>().color = new Color(baseColor.r, baseColor.g, baseColor.b, alpha);
        }

        private void OnComplete()
        {
            IsProcess = false;
        }
    }
}
