/*
 * Scrolls a text upward through the overlay, then closes the pop-up. SetContents sets the text,
 * moves it below the visible area and computes how far it must travel. Open starts a coroutine
 * that moves the text each frame until that distance is covered, at triple speed while a pointer
 * is held down.
 */
namespace jp.co.Fentatro.CQCommon.UI
{
    using jp.co.Fentatro.CQCommon.Common;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// スクロールメッセージ表示用ポップアップクラス
    /// </summary>
    public class PopUpScrollMessageViewManager : PopUpViewManager
    {
        [SerializeField, Range(0.01f, 10.0f)]
        private float scrollSpeed; // スクロールスピード
        [SerializeField]
        private Text text; // テキスト

        /// <summary>
        /// Set by OnPointerDown and cleared by OnPointerUp; Move reads it every frame.
        /// </summary>
        private bool isHighSpeed;
        /// <summary>
        /// Total upward distance, in anchored-position units, that Move covers before calling
        /// Close.
        /// </summary>
        private float targetPosY;
        private float currentY = 0;

        /// <summary>
        /// テキストを設定する
        /// </summary>
        /// <param name="contents"></param>
        public void SetContents(string contents)
        {
            // The original active state is restored at the end, so calling this does not leave the
            // pop-up visible.
            var defaultActive = this.gameObject.activeSelf;

            this.gameObject.SetActive(true); // レイアウト計算の為に表示を有効にしておく

            this.text.text = contents;

            //必要な座標を計算する。
            var overlayHeight = OverlayManager.Instance.height;
            var textRect = text.GetComponent<RectTransform>();
            // Starts the text 1.1 overlay heights below its laid-out position.
            textRect.anchoredPosition = new Vector2(textRect.anchoredPosition.x, textRect.anchoredPosition.y - overlayHeight * 1.1f);
            var textHeight = LayoutUtility.GetPreferredHeight(textRect);
            // The target equals the start offset plus the text height. For example, with an
            // overlay height of 1000 and a text height of 2000, the text starts 1100 lower and
            // travels 3100, ending one full text height above where it was laid out.
            this.targetPosY = textHeight + overlayHeight + (overlayHeight * 0.1f);

            // Resets the distance already covered, so a repeated SetContents restarts the count.
            this.currentY = 0.0f;

            this.gameObject.SetActive(defaultActive);
        }

        /// <summary>
        /// ポップアップ表示
        /// </summary>
        public override void Open()
        {
            this.gameObject.SetActive(true); //表示

            this.onOpen.Invoke();

            // scrollSpeed is clamped by the inspector to between 0.01 and 10.
            StartCoroutine(Move(this.scrollSpeed));
        }

        private IEnumerator Move(float speed)
        {
            var textRect = this.text.GetComponent<RectTransform>();

            while (this.targetPosY > currentY)
            {
                // The per-frame step is speed × deltaTime × 100, times 3 when held. For example,
                // speed 2 at 60 fps gives about 3.3 units per frame, or 10 while held.
                var moved = Vector2.up * speed * Time.deltaTime * (isHighSpeed ? 3.0f : 1.0f) * 100.0f;
                this.currentY += moved.y;
                textRect.anchoredPosition = textRect.anchoredPosition + moved;

                yield return null;
            }

            // Runs once the covered distance reaches targetPosY; the base Close destroys the
            // object, which also ends the coroutine.
            Close();

            yield break;
        }

        /// <summary>
        /// ポップアップを閉じる
        /// </summary>
        public override void Close()
        {
            base.Close();
        }

        //高速化の通知     
        public void OnPointerUp()
        {
            isHighSpeed = false;
        }

        public void OnPointerDown()
        {
            isHighSpeed = true;
        }

    }
}
