/*
 * Drives the previous and next page buttons of a SnapScrollRect. Start sets each button's
 * interactable flag from isScrollablePrev and isScrollableNext, and each OnUpdateSelect event
 * evaluates both again. A click disables its button while ScrollHorizontal runs and enables it
 * again if the call returns false; on success, the following OnUpdateSelect event sets the flag.
 */
namespace jp.co.Fentatro.CQCommon.UI
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    /// <summary>
    /// スクロールビューコントロールクラス
    /// </summary>
    public class ScrollControl : MonoBehaviour
    {
        [SerializeField]
        private SnapScrollRect scroll; // スクロールビュー
        [SerializeField]
        private GameObject prevControl; // 前のページボタン
        [SerializeField]
        private GameObject nextControl; // 次のページボタン

        /// 初期化
        void Start()
        {
            // 初期表示の時点でスクロールable判定
            prevControl.GetComponent<Button>().interactable = scroll.isScrollablePrev();
            nextControl.GetComponent<Button>().interactable = scroll.isScrollableNext();

            // スクロール更新イベント登録
            scroll.OnUpdateSelect.AddListener((int hIndex, int vIndex) =>
            {
                // スクロールable判定
                prevControl.GetComponent<Button>().interactable = scroll.isScrollablePrev();
                // Both buttons are re-evaluated on every selection change, whichever button caused
                // it.
                nextControl.GetComponent<Button>().interactable = scroll.isScrollableNext();
            });

        }

        public void OnPrev()
        {
            // The logged value is the target index, computed only for the log.
            Debug.Log("Scroll OnPrev : " + (scroll.hIndex - 1));
            prevControl.GetComponent<Button>().interactable = false;
            // The button is disabled first to block repeated taps while the scroll moves.
            if (!scroll.ScrollHorizontal(false))
            {
                // 失敗したら押せるように
                prevControl.GetComponent<Button>().interactable = true;
            }
        }

        public void OnNext()
        {
            Debug.Log("Scroll OnNext : " + (scroll.hIndex + 1));
            // Same pattern as OnPrev, moving forward.
            nextControl.GetComponent<Button>().interactable = false;
            if (!scroll.ScrollHorizontal(true))
            {
                nextControl.GetComponent<Button>().interactable = true;
            }
        }
    }
}
