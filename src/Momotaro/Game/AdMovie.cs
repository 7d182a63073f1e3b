/*
 * Connects the Adfurikun movie-reward utility to the game. Start finds the utility object in the
 * scene and registers this game object with it. Play starts a movie only when one is prepared.
 * Status reports arrive in MovieRewardCallback, which logs each one to logText. A failure raises
 * OnPlayFailed, and a completed play raises OnPlayEnd and sets StoryDataManager's AdMovieEnd.
 * Preparing and playing switch StoryDataManager's AdMovieStart flag off and on.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using UnityEngine.Serialization;
using UnityEngine.Events;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.Momotaro.Common;
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.CQCommon.Game;

namespace jp.co.Fentatro.Momotaro.Game
{
    public class AdMovie : MonoBehaviour {
        [System.Serializable]
        public class OnPlayEndEvent : UnityEvent { }
        [System.Serializable]
        public class OnPlayFailedEvent : UnityEvent { }

        [SerializeField] public Text logText;
        /// <summary>
        /// Raised only for PLAY_FINISH. FormerlySerializedAs keeps inspector wiring saved under the
        /// old field name.
        /// </summary>
        [SerializeField] [FormerlySerializedAs("onPlayEnd")] protected OnPlayEndEvent onPlayEnd = new OnPlayEndEvent();
        [SerializeField] [FormerlySerializedAs("onPlayFailed")] protected OnPlayFailedEvent onPlayFailed = new OnPlayFailedEvent(); // 動画再生が失敗した時のイベント

        private string adId;
        private AdfurikunMovieRewardUtility rewardUtility;
	    
        public OnPlayEndEvent OnPlayEnd{
            get{ return onPlayEnd; }
            set{ onPlayEnd = value; }
        }

        public OnPlayFailedEvent OnPlayFailed{
            get{ return onPlayFailed; }
            set{ onPlayFailed = value; }
        }

        // Use this for initialization
        void Start () {
            //動画報酬単体で再生する場合はこちらを使用（複数スクリプトから参照することはできません）
            var adfUtility = GameObject.Find("AdfurikunMovieRewardUtility");
            // GameObject.Find returns null when no object has this exact name, and the
            // GetComponent call then throws NullReferenceException.
            rewardUtility = adfUtility.GetComponent<AdfurikunMovieRewardUtility>();
		    
            // Hands this game object to the utility as the movie-reward source object, so the
            // utility's reports are tied to this component.
            rewardUtility.setMovieRewardSrcObject(this.gameObject);
            SetLog("動画広告初期化完了");
        }

        // Update is called once per frame
        void Update () {
	    
        }

        /// <summary>
        /// vars carries three entries: [0] is the status as number text, [1] is the ad info and [2]
        /// is a message. Fewer entries throw.
        /// </summary>
        public void MovieRewardCallback(ArrayList vars)
        {

            // The status is parsed from text and cast to the enum. Non-numeric text throws
            // FormatException, and a number with no matching case falls through the switch
            // untouched.
            AdfurikunMovieRewardUtility.ADF_MovieStatus status = (AdfurikunMovieRewardUtility.ADF_MovieStatus)(int.Parse(vars[0].ToString()));

            object adInfo = vars[1];

            object message = vars[2];

            switch (status) {
                // 動画の読み込み失敗時に呼ばれます
                case AdfurikunMovieRewardUtility.ADF_MovieStatus.NOT_PREPARED:
                    // Prefixing String.Empty turns adInfo into text, and a null adInfo becomes an
                    // empty string.
                    SetLog(String.Empty + adInfo + ":準備が未完了");
                    OnPlayFailed.Invoke();
                    break;
            
                    // 動画の読み込み成功時に呼ばれます
                case AdfurikunMovieRewardUtility.ADF_MovieStatus.PREPARED:
                    SetLog(String.Empty + adInfo + ":準備完了");
                    SingletonMonoBehaviour<StoryDataManager>.Instance.AdMovieStart = false;
                    SingletonMonoBehaviour<StoryDataManager>.Instance.AdMovieStart = false;
                    break;
			    
                    // 動画の再生が走ったら呼ばれます
                case AdfurikunMovieRewardUtility.ADF_MovieStatus.PLAYING:
                    SetLog(String.Empty + adInfo + ":再生開始(" + message + ")");
                    // Stays true once set, because no other case here clears it except PREPARED.
                    SingletonMonoBehaviour<StoryDataManager>.Instance.AdMovieStart = true;
                    break;
                    
                    // 動画の再生が完走（規定の時間、再生）したら呼ばれます
                case AdfurikunMovieRewardUtility.ADF_MovieStatus.PLAY_FINISH:
                    SetLog(String.Empty + adInfo + ":再生完了");
                    // Listeners run before AdMovieEnd is set, so during the event they still see
                    // the previous flag value.
                    OnPlayEnd.Invoke();
                    SingletonMonoBehaviour<StoryDataManager>.Instance.AdMovieEnd = true;
                    break;

                    // 動画再生が失敗したら呼ばれます
                case AdfurikunMovieRewardUtility.ADF_MovieStatus.PLAY_ERROR:
                    SetLog(String.Empty + adInfo + ":再生失敗");
                    OnPlayFailed.Invoke();
                    break;
			    
                    // ユーザーが動画を閉じた時に呼ばれます
                case AdfurikunMovieRewardUtility.ADF_MovieStatus.PLAY_FINISH_FOR_DOESNT_DISP:
                    // A close without a full play only logs and raises neither event.
                    SetLog(String.Empty + adInfo + ":動画を閉じた");
                    break;
            }

            return;
        }

        /// <summary>
        /// logText must be assigned in the inspector, or every status report throws.
        /// </summary>
        public void SetLog(string log)
        {
            logText.text = log;
        }

        /// <summary>
        /// Returns false without touching the utility when nothing is prepared. A true result only
        /// means playback was requested, and the outcome comes back later through
        /// MovieRewardCallback.
        /// </summary>
        public bool Play()
        {
            if (rewardUtility.isPreparedMovieReward())
            {
                rewardUtility.playMovieReward();
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
