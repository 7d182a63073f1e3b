/*
 * Builds a paged pop-up. On Start it takes its pages from LoadItems, or from the serialized list
 * when LoadItems returns none. It sets the SnapScrollRect's page count on its single scroll axis,
 * parents every page into the scroll view and wires the close buttons, then opens itself. Close
 * buttons appear either on every page or only on the last, depending on enableCloseButtonAllPage,
 * and each closes the pop-up on PointerUp through an EventTrigger. Awake makes the mask image
 * transparent until the SnapScrollRect reports a fixed position.
 */
namespace jp.co.Fentatro.CQCommon.UI
{
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using System.Collections.Generic;
    using UnityEngine.EventSystems;

    /// <summary>
    /// スクロールビュー付きポップアップクラス
    /// </summary>
    public class PopUpScrollViewManager : PopUpViewManager
    {
        [SerializeField]
        private ScrollViewControl scroll; // スクロールビューコントローラー
        /// <summary>
        /// Fallback pages, used when LoadItems returns null or an empty list; scroll.Add reparents
        /// these objects directly rather than cloning them.
        /// </summary>
        [SerializeField]
        private List<GameObject> popUpScrollViewItems; // ポップアップスクロールビューアイテムリスト

        [SerializeField]
        private bool enableCloseButtonAllPage = false; //すべてのページでcloseボタンを出す

        /// <summary>
        /// Read by the OnFixPosition listener that Awake registers to restore the mask's alpha.
        /// </summary>
        bool isFirstFixScrollPosition = true; //初めてスクロールの位置を確定

        /// <summary>
        /// 起動時
        /// </summary>
        void Awake()
        {
            var snapScrollRect = this.GetComponentInChildren<SnapScrollRect>();

            //MaskのImage取得
            var maskImage = snapScrollRect.GetComponentInChildren<Mask>().gameObject.GetComponent<Image>();
            // Keeps the mask image's RGB and sets its alpha to 0, so it is transparent until the
            // first position fix.
            maskImage.color = new Color(maskImage.color.r, maskImage.color.g, maskImage.color.b, 0.0f);

            snapScrollRect.OnFixPosition.AddListener(() =>
            {
                if(isFirstFixScrollPosition)
                {
                    // Sets the alpha to exactly 1, whatever it was before.
                    maskImage.color = new Color(maskImage.color.r, maskImage.color.g, maskImage.color.b, 1.0f);
                }
            });
        }

        /// <summary>
        /// 開始時
        /// </summary>
        void Start()
        {
            PopUpScrollViewItem lastItem = null;

            // Subclasses override LoadItems to supply pages; the base version returns an empty
            // list, so the serialized pages stay in use.
            var items = this.LoadItems();

            if(items != null && items.Count > 0)
            {
                //アイテムにタイトルがある場合は別途取得する必要がある。
                this.popUpScrollViewItems = items;
            }

            var snapScrollRect = this.GetComponentInChildren<SnapScrollRect>();

            // Only one scroll axis is supported; with both enabled, no page count is set, but the
            // pages are still added and the pop-up still opens.
            if(snapScrollRect.horizontal && snapScrollRect.vertical)
            {
                Debug.LogError("not support both scroll");
            }
            else
            {
                if(snapScrollRect.vertical)
                {
                    // One page per item.
                    snapScrollRect.VerticalPages = popUpScrollViewItems.Count;
                }
                else if(snapScrollRect.horizontal)
                {
                    snapScrollRect.HorizontalPages = popUpScrollViewItems.Count;
                }
            }

            foreach (var item in popUpScrollViewItems)
            {
                // Add returns the same object it was given; each page must carry a
                // PopUpScrollViewItem for its close button to be reached.
                GameObject obj = scroll.Add(item);
                var popUpScrollViewItem = obj.GetComponent<PopUpScrollViewItem>();

                if(enableCloseButtonAllPage)
                {
                    popUpScrollViewItem.closeButton.gameObject.SetActive(true);
                    CloseButtonAddPointerEvent(popUpScrollViewItem.closeButton.gameObject);
                }
                else
                {
                    popUpScrollViewItem.closeButton.gameObject.SetActive(false);
                }

                // Remembers the last page for the single close-button case below.
                lastItem = popUpScrollViewItem;
            }

            //最後のアイテムにCloseボタンを表示
            if (!enableCloseButtonAllPage && lastItem != null)
            {
                lastItem.closeButton.gameObject.SetActive(true);
                CloseButtonAddPointerEvent(lastItem.closeButton.gameObject);
            }

            // Opens only after all pages are parented and their buttons set.
            Open();
        }

        /// <summary>
        /// 表示する項目をロードする（オーバーライドして使用）
        /// </summary>
        /// <returns></returns>
        protected virtual List<GameObject> LoadItems()
        {
            return new List<GameObject>();
        }

        /// <summary>
        /// 閉じるボタンのイベント
        /// </summary>
        private void CloseButtonAddPointerEvent(GameObject button)
        {
            var closeEvent = new EventTrigger.Entry();
            closeEvent.eventID = EventTriggerType.PointerUp;
            // Closing fires on pointer release. AddListener binds the Close(BaseEventData)
            // overload, and every call adds a fresh EventTrigger component to the button.
            closeEvent.callback.AddListener(Close);
            button.gameObject.AddComponent<EventTrigger>().triggers.Add(closeEvent);
        }

        /// <summary>
        /// ポップアップを閉じる
        /// </summary>
        /// <param name="e"></param>
        public void Close(BaseEventData e)
        {
            // Adapts EventTrigger's BaseEventData callback to the parameterless virtual Close, so
            // subclass overrides still run.
            Close();
        }
    }
}
