/*
 * Shows how many items of one type are held, padded with zeros to the width of the placeholder
 * text when enabled. The count is refreshed on Start and whenever ExpItemManager's
 * OnUpdatePossessionItem fires. Each frame it also shows or hides a countdown for the Large type,
 * formatted as minutes and seconds. The listener is kept in a field so OnDestroy can remove the
 * same delegate.
 */
namespace jp.co.Fentatro.CQCommon.UI
{
    using jp.co.Fentatro.CQCommon.Common;
    using jp.co.Fentatro.CQCommon.Game;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.Events;
    using UnityEngine.Serialization;
    using UnityEngine.UI;

    /// <summary>
    /// 所持アイテム（パワー、ライフ）の表示コントロールクラス
    /// </summary>
    public class PossessionExpItemDisplay : MonoBehaviour
    {
        [SerializeField]
        private Text stockNum;  // 所持ストック数
        [SerializeField]
        private ExpItem.ItemType type; // アイテムタイプ
        /// <summary>
        /// When true, the pad width comes from the length of the text's initial contents, read in
        /// Start.
        /// </summary>
        [SerializeField]
        private bool useZeroPadding; // ゼロパディングフラグ
        [SerializeField]
        private GameObject lestTime; // タイマー表示用オブジェクト

        /// <summary>
        /// Length of the placeholder text; for example, "000" gives 3.
        /// </summary>
        private int stockNumLength = 0; // 所持ストック数の文字数

        /// <summary>
        /// Stored so that RemoveListener receives the same delegate instance; a new lambda would
        /// not match it.
        /// </summary>
        private UnityAction<ExpItem> onUpdatePossessionItem; // 所持アイテム更新時のリスナー（破棄時に外す）

        //---------------------------------------------------------------
        /// <summary>
        /// リセットボタン押下時のイベント
        /// </summary>
        [System.Serializable]
        public class OnResetPressEvent : UnityEvent
        {
        }
        //---------------------------------------------------------------
        [FormerlySerializedAsAttribute("OnResetPress")]
        [SerializeField]
        protected OnResetPressEvent onResetPress = new OnResetPressEvent(); // リセットボタン押下イベント

        /// <summary>
        /// リセットボタン押下イベント（プロパティ）
        /// </summary>
        public OnResetPressEvent OnResetPress
        {
            get
            {
                return onResetPress;
            }

            set
            {
                onResetPress = value;
            }
        }

        /// <summary>
        /// 開始時
        /// </summary>
        void Start()
        {
            // Read before Display overwrites the placeholder text.
            this.stockNumLength = this.stockNum.text.Length;

            //所持アイテム更新時のリスナー設定
            this.onUpdatePossessionItem = (item) =>
            {
                // The updated item is ignored; the count is queried again for this display's type.
                this.Display();
            };
            SingletonMonoBehaviour<ExpItemManager>.Instance.OnUpdatePossessionItem.AddListener(this.onUpdatePossessionItem);

            this.Display();
        }

        void Update()
        {
            //タイマー表示
            if (this.lestTime != null)
            {
                // GetComponentInChildren also checks lestTime itself and runs every frame.
                var lestTimeText = this.lestTime.GetComponentInChildren<Text>();

                // Always queries the Large type, whatever the serialized type is.
                if (SingletonMonoBehaviour<ExpItemManager>.Instance.IsSuspend(ExpItem.ItemType.Large))
                {
                    // Toggled only when the state changes.
                    if (this.lestTime.gameObject.activeSelf == true)
                    {
                        this.lestTime.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (this.lestTime.gameObject.activeSelf == false)
                    {
                        this.lestTime.gameObject.SetActive(true);
                    }

                    float serverTimerSeconds = SingletonMonoBehaviour<ExpItemManager>.Instance.GetRemainingProductTime(ExpItem.ItemType.Large);
                    // When no time remains, the text keeps its last value.
                    if (serverTimerSeconds > 0)
                    {
                        // Truncating and then adding one second rounds up: 59.3 s gives 60 and
                        // shows "01:00". Hours are not shown, so 3700 s gives 3701 and displays
                        // "01:41".
                        var ts = new System.TimeSpan(0, 0, (int)serverTimerSeconds + 1);
                        lestTimeText.text = string.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
                    }
                }
            }
        }

        /// <summary>
        /// 表示更新
        /// </summary>
        private void Display()
        {
            int num = SingletonMonoBehaviour<ExpItemManager>.Instance.CountPossessionItem(this.type);
            // With a length of 3, "D3" turns 7 into "007"; wider numbers print in full, so 1234
            // stays "1234".
            var formatStr = (this.useZeroPadding == true) ? "D" + this.stockNumLength : null;

            if (formatStr != null)
            {
                this.stockNum.text = num.ToString(formatStr);
            }
            else
            {
                this.stockNum.text = num.ToString();
            }
        }

        //デバッグ用ボタン
        private void resetPressed()
        {
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            resetPressed();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            resetPressed();
        }

        void OnDisable()
        {
            resetPressed();
        }

        void OnDestroy()
        {
            var expItemManager = SingletonMonoBehaviour<ExpItemManager>.Instance;
            // The null check covers the manager being gone first during teardown; a destroyed
            // Unity object compares equal to null.
            if (expItemManager != null)
            {
                expItemManager.OnUpdatePossessionItem.RemoveListener(this.onUpdatePossessionItem);
            }
        }
    }
}
