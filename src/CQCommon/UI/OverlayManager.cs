/*
 * Hosts pop-ups on one shared overlay. AddItem clones a prefab under the contents object, opening
 * the overlay first if it is hidden, and records each clone in a list. Each clone's
 * PopUpViewManager close event removes it from that list. When the list empties, the overlay hides
 * itself and calls AdsManager.ShowInst, unless the closing object's name matches an entry in the
 * exclusion list. A separate fade image can be faded in and out behind the content, and showing or
 * hiding the contents raises the OnOpen and OnClose UnityEvents.
 */
namespace jp.co.Fentatro.CQCommon.UI
{
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.Serialization;
    using UnityEngine.UI;
    using System.Collections.Generic;
    using jp.co.Fentatro.CQCommon.Common;
    using jp.co.Fentatro.CQCommon.Game;

    /// <summary>
    /// ポップアップの管理
    /// </summary>
    public class OverlayManager : SingletonMonoBehaviour<OverlayManager>
    {
        //---------------------------------------------------------------
        /// <summary>
        /// ポップアップOpen時のイベント
        /// </summary>
        [System.Serializable]
        public class OnOpenEvent : UnityEvent
        {
        }

        /// <summary>
        /// ポップアップClose時のイベント
        /// </summary>
        [System.Serializable]
        public class OnCloseEvent : UnityEvent
        {
        }
        //---------------------------------------------------------------
        [SerializeField]
        private GameObject contents; // 表示対象のポップアップ
        /// <summary>
        /// Kept inactive except from FadeOut until the end of FadeIn's tween, which then
        /// deactivates it again.
        /// </summary>
        [SerializeField]
        private Image fadeImage; // 背景のフェード用イメージ

        /// <summary>
        /// Clones created by AddItem that have not yet closed; it stays null until Initialize runs,
        /// so AddItem cannot be used before then.
        /// </summary>
        private List<GameObject> children = null; // シーンレベルの子PopUpを管理

        /// <summary>
        /// 高さ
        /// </summary>
        public float height
        {
            get
            {
                // This is the RectTransform's sizeDelta.y, which matches the on-screen height only
                // when the vertical anchors coincide; PopUpScrollMessageViewManager uses it to
                // place and scroll its text.
                return this.GetComponent<RectTransform>().sizeDelta.y;
            }
        }

        /// <summary>
        /// Entries are matched as substrings of the closing object's name, so an instantiated clone
        /// named "SharePanel(Clone)" still matches "SharePanel".
        /// </summary>
        private static readonly List<string> ignorePopupCloseInstNames = new List<string>()
        {
            //おまけ機能
            "BonusStartPanel",
            "BonusEndPanel",
            //ストーリー
            "Opening",
            "Ending",
            //進化先一覧
            "EvolutionInfomation",
            //Share
            "SharePanel",
            "StorePanel",
            //Story
            "StoryRouteSelectPanel",
            "StoryRouteView",
            //AdsMovie
            "AdsMovieLargeExpItem",
            "AdsMovieSmallExpItem",
            "AdsMoviePanel",
        };

        /// <summary>
        /// FormerlySerializedAs keeps listeners that were serialized under the old field names
        /// OnOpen and OnClose when the prefab is loaded.
        /// </summary>
        [FormerlySerializedAsAttribute("OnOpen")]
        [SerializeField]
        protected OnOpenEvent onOpen = new OnOpenEvent(); // オープン時のイベント

        /// <summary>
        /// オープン時のイベント
        /// </summary>
        public OnOpenEvent OnOpen
        {
            get
            {
                return onOpen;
            }

            set
            {
                onOpen = value;
            }
        }

        [FormerlySerializedAsAttribute("OnClose")]
        [SerializeField]
        protected OnCloseEvent onClose = new OnCloseEvent(); // クローズ時のイベント

        /// <summary>
        /// クローズ時のイベント
        /// </summary>
        public OnCloseEvent OnClose
        {
            get
            {
                return onClose;
            }

            set
            {
                onClose = value;
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        protected override void Initialize()
        {
            // Both start hidden: Open shows the contents and FadeOut shows the fade image.
            this.contents.SetActive(false);
            this.fadeImage.gameObject.SetActive(false);

            this.children = new List<GameObject>();
        }

        /// <summary>
        /// コンテンツオープン
        /// </summary>
        /// <param name="onFinish">終了イベント</param>
        public void Open(UnityAction onFinish = null)
        {
            // 表示
            this.contents.SetActive(true);

            // The callback runs synchronously, right after activation and before the OnOpen
            // listeners.
            if (onFinish != null)
            {
                onFinish();
            }

            this.OnOpen.Invoke();
        }

        /// <summary>
        /// コンテンツクローズ
        /// </summary>
        /// <param name="onFinish">終了イベント</param>
        public void Close(UnityAction onFinish = null, bool isShowPopUpCloseInst = false)
        {
            // The contents are hidden before the callback and the OnClose listeners run, so they
            // already see IsContentActive return false.
            this.contents.SetActive(false);

            // Within this class, only AddItem's close handler passes true, and only when the
            // closing pop-up's name is not in the exclusion list.
            if (isShowPopUpCloseInst)
            {
                AdsManager.Instance.ShowInst("PopUpCloseInst");
            }

            if (onFinish != null)
            {
                onFinish();
            }

            this.OnClose.Invoke();
        }

        /// <summary>
        /// アイテム追加
        /// </summary>
        /// <param name="obj">対象のGameObject</param>
        public GameObject AddItem(GameObject obj)
        {
            // Because Open runs only when the contents are hidden, OnOpen fires for the first
            // pop-up; adding more to an already visible overlay does not raise it again.
            if (!this.contents.activeSelf)
            {
                Open();
            }

            // The prefab is cloned, so the caller gets back the clone rather than its own object;
            // worldPositionStays false keeps the clone's local layout values relative to the new
            // parent.
            obj = Instantiate(obj);
            obj.transform.SetParent(this.contents.transform, false);

            this.children.Add(obj);

            // The prefab must carry a PopUpViewManager, or GetComponent returns null and
            // AddListener throws; the lambda captures this clone so it can remove exactly this
            // entry.
            obj.GetComponent<PopUpViewManager>().OnClose.AddListener(() =>
            {
                this.children.Remove(obj);

                // The overlay closes only with its last pop-up: with two open, closing the first
                // leaves a count of 1 and nothing else happens; the name checked is that of the
                // last pop-up to close.
                if (this.children.Count == 0)
                {
                    Debug.Log("*** close popup name:" + obj.name);

                    //除外対象リストにある場合は、インタースティシャル広告を表示しない
                    if(IsIgnorePopUpCloseInst(obj.name))
                    {
                        Close();
                    }
                    else
                    {
                        Close(null, true);
                    }
                }
            });

            return obj;
        }

        /// <summary>
        /// 背景のフェードアウト
        /// </summary>
        /// <param name="onFinish"></param>
        public void FadeOut(UnityAction onFinish = null)
        {
            // The image is activated before the tween starts so it is visible while the tween
            // runs; it stays active afterwards until FadeIn completes.
            this.fadeImage.gameObject.SetActive(true);
            TweenAlpha.Tween(this.fadeImage.gameObject, 1.0f, 1.0f, onFinish);
        }

        /// <summary>
        /// 背景のフェードイン
        /// </summary>
        /// <param name="onFinish"></param>
        public void FadeIn(UnityAction onFinish = null)
        {
            // The image is deactivated only after onFinish has run, inside the tween's completion
            // callback.
            TweenAlpha.Tween(this.fadeImage.gameObject, 1.0f, 0.0f, () =>
            {
                if (onFinish != null)
                {
                    onFinish();
                }

                this.fadeImage.gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// フェードの色の設定
        /// </summary>
        /// <param name="color"></param>
        public void SetColor(Color color)
        {
            // Replaces the whole colour, alpha included.
            this.fadeImage.color = color;
        }

        /// <summary>
        /// コンテンツの表示状態のチェック
        /// </summary>
        /// <returns></returns>
        public bool IsContentActive()
        {
            // activeSelf reports this object's own flag, so it can be true while a parent is
            // inactive.
            return this.contents.activeSelf;
        }

        /// <summary>
        /// ポップアップが閉じた時のインステックス表示の除外リストに含まれているか
        /// </summary>
        /// <param name="popupGameObjectName"></param>
        /// <returns></returns>
        private bool IsIgnorePopUpCloseInst(string popupGameObjectName)
        {
            foreach(string ignore in ignorePopupCloseInstNames)
            {
                // Substring test; the first entry found anywhere in the name returns true. For
                // example, "AdsMoviePanel(Clone)" matches "AdsMoviePanel".
                if(popupGameObjectName.IndexOf(ignore) >= 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
