/*
 * Controls the pop-up bonus banner on the main screen. Once lastBonusTimer passes the start
 * interval, the banner appears. After each display finishes, it reappears when
 * bonusBannerDisableTime exceeds the pop-up interval. Sharing from the banner calls StartBonus,
 * which restarts the start-interval wait. BonusGameManager suspends and resumes the banner around
 * the bonus game. Nothing advances unless the scene is on the Main screen and display is not
 * suspended.
 */
namespace jp.co.Fentatro.CQCommon.Game {
	using UI;
	using Common;
	using MasterData;
	using UnityEngine;
	using UnityEngine.Events;
	public class BonusManager : SingletonMonoBehaviour<BonusManager> {
		private GameTimer
			lastBonusTimer;

		private float
			bonusBannerPopUpStartInterval,
			bonusBannerPopUpInterval,
			bonusBannerEnableTimeLimit,
			bonusBannerDisableTime;

		private bool
			isBonusBannerDisplayActionStarted;

		private GameObject _banner;
		[SerializeField]
		private GameObject bonusBanner;
		private bool isSuspendBonusBannerDisplay;

		/// <summary>
		/// Relies on Unity's overloaded null check, so a banner object destroyed elsewhere counts
		/// as not displayed.
		/// </summary>
		public bool IsBonusBannerDisplay { get { return _banner != null; } }

		#region 生成消滅管理
		protected override void Initialize() {
			base.Initialize();
			// Reset runs before the interval settings are read from master data.
			// bonusBannerDisableTime is not loaded from master data; it only accumulates in
			// Update.
			Reset();
			BaseGameSystemMaster param = SingletonMonoBehaviour<MasterDataManager>.Instance.GameSystem;
			bonusBannerPopUpStartInterval = param.bonusBannerPopUpStartInterval;
			bonusBannerPopUpInterval = param.bonusBannerPopUpInterval;
			bonusBannerEnableTimeLimit = param.bonusBannerEnableTimeLimit;
		}

		public void Reset() {
			CloseBonusBanner();
			lastBonusTimer = new GameTimer();
			isBonusBannerDisplayActionStarted = false;
			isSuspendBonusBannerDisplay = false;
			bonusBannerDisableTime = 0;
		}

		private void Update() {
			if( isSuspendBonusBannerDisplay || SingletonMonoBehaviour<BaseInGameSceneManager>.Instance.screenState!=BaseInGameSceneManager.ScreenState.Main )
				return;
			if( isBonusBannerDisplayActionStarted ) {
				//表示条件成立時
				if( !IsBonusBannerDisplay ) {
					//未表示
					bonusBannerDisableTime += Time.deltaTime;
					// The wait time returns to 0 only when the banner reports its display
					// finished, or on Reset. For example, with a pop-up interval of 30, a banner
					// appears again just after 30 seconds spent on the Main screen since the last
					// one closed.
					if( bonusBannerDisableTime > bonusBannerPopUpInterval )
						DisplayBonusBanner();
				}
			} else {
				//表示条件不成立時、表示条件クリア確認
				if( lastBonusTimer.GetTotalSeconds() > bonusBannerPopUpStartInterval ) {
					Debug.Log( "start display isSuspendBonusBannerDisplay:" + isSuspendBonusBannerDisplay );
					isBonusBannerDisplayActionStarted = true;
					DisplayBonusBanner();
				}
			}
		}

		/// <summary>
		/// Banner表示と監視登録
		/// </summary>
		public void DisplayBonusBanner() {
			_banner = Instantiate( bonusBanner );
			_banner.transform.SetParent( SingletonMonoBehaviour<BaseInGameSceneManager>.Instance.uiRoot.transform, false );
			SharerManager controller = _banner.GetComponent<SharerManager>();
			// The banner gets the master-data enable time limit, and OnFinishDisplay restarts the
			// gap count used in Update.
			controller.LimitTime = bonusBannerEnableTimeLimit;
			controller.OnShare.AddListener( StartBonus );
			controller.OnFinishDisplay.AddListener( () => {
				bonusBannerDisableTime = 0;
			} );
		}

		public void CloseBonusBanner() {
			if( _banner != null ) {
				SharerManager m = _banner.GetComponent<SharerManager>();
				m.Close();
			}
			_banner = null;
		}
		#endregion

		/// <summary>
		/// ボーナス起動
		/// </summary>
		public void StartBonus() {
			isBonusBannerDisplayActionStarted = false;
			// Restarting lastBonusTimer and clearing the started flag makes the banner wait the
			// full start interval again after a bonus.
			lastBonusTimer.ResetTimer();
			SingletonMonoBehaviour<BaseInGameSceneManager>.Instance.StartBonus( false );
		}

		/// <summary>
		/// ボーナス解除
		/// </summary>
		public void StopBonus() {
			Debug.Log( "stop bonus" );
		}

		public void SuspendBonusBannerDisplay() {
			isSuspendBonusBannerDisplay = true;
			if( IsBonusBannerDisplay ) {
				_banner.GetComponent<SharerManager>().Suspend();
			}
		}

		public bool IsSuspendBonusBannerDisplay() {
			return isSuspendBonusBannerDisplay;
		}

		public void ResumeBonusBannerDisplay() {
			isSuspendBonusBannerDisplay = false;
			if( IsBonusBannerDisplay ) {
				_banner.GetComponent<SharerManager>().Resume();
			}
		}
	}
}
