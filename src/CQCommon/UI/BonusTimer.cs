/*
 * Counts down a fixed 10 s bonus each frame, shows the time left with two decimals in the first
 * child Text, and fires the OnTimeUp event once when the time runs out.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace jp.co.Fentatro.CQCommon.UI {
    /// <summary>
    /// ボーナスのタイマー
    /// </summary>
    public class BonusTimer : MonoBehaviour {
        /// <summary>
        /// ボーナスのタイム
        /// </summary>
        private float _bonusTimer;
        /// <summary>
        /// 動作効果対象：時間テキスト
        /// </summary>
        private Text timeText;
        
        /// <summary>
        /// ボーナスの全体時間
        /// </summary>
        private static readonly float MAX_BONUS_TIME = 10.00f;

        /// <summary>
        /// タイマー開始
        /// </summary>
        private void Start() {
            timeText = GetComponentInChildren<Text>();
            _bonusTimer = MAX_BONUS_TIME;
            isTimeUp = false;
        }

        /// <summary>
        /// タイマー更新
        /// </summary>
        private void Update() {
            _bonusTimer -= Time.deltaTime;
            // Once the value drops below zero it is pinned at 0, and the isTimeUp latch makes the
            // event fire only a single time; Update keeps showing 0.00 afterwards.
            if (_bonusTimer < 0) {
                _bonusTimer = 0.00f;
                if (!isTimeUp) {
                    isTimeUp = true;
                    onTimeUp.Invoke();
                }
            }
            // For example, 3.14159 s left shows as 3.14.
            timeText.text = string.Format("{0:0.00}", _bonusTimer);
        }

        private bool isTimeUp;

        [Serializable]
        /// <summary>
        /// タイムアウトイベントクラス
        /// </summary>
        public class OnTimeUpEvent : UnityEvent {
        }

        /// <summary>
        /// FormerlySerializedAs lets listeners saved under the field name OnTimeUp still load into
        /// this field.
        /// </summary>
        [SerializeField]
        [FormerlySerializedAs("OnTimeUp")]
        protected OnTimeUpEvent onTimeUp = new OnTimeUpEvent();

        public OnTimeUpEvent OnTimeUp {
            get { return onTimeUp; }
            set { onTimeUp = value; }
        }
    }
}
