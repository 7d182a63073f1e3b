/*
 * Runs the bonus mini-game. ResetBonusGame clears state, switches to the bonus UI, pauses the
 * bonus banner and pre-spawns bonus targets. StartBonus moves to the bonus camera and shows a
 * start panel; closing the panel starts a countdown timer and can spend one store currency item.
 * While the game runs, Update throttles tap and swipe hits and spawns extra targets at a fixed
 * interval. When the timer runs out it calls Finish, which shows an end panel; closing that panel
 * restores the main screen, camera, banner and UI, then fires onFinish.
 */
using UnityEngine.Serialization;

namespace jp.co.Fentatro.CQCommon.Game {
	using System;
	using System.Collections.Generic;
	using UnityEngine.Events;
	using Soomla.Store;
	using Common;
	using UI;
	using UnityEngine;
	using MasterData;


	public class BonusGameManager : SingletonMonoBehaviour<BonusGameManager> {

		[SerializeField]
		private Battery
			battery;

		private TargetSpowner
			targetSpowner;

		[SerializeField]
		private PopUpViewManager
			bonusStartPanel, bonusEndPanel;

		[SerializeField]
		private GameObject
			bonusTime;

		private bool
			isBonusGameStarted;

		private float
			bonusEnemySpownInterval = 0.1f,
			hitInterval = 0.03f;

		private BaseCollectionItem
			bonusEnemy;

		private float
			bonusEnemySpownIntervalTimer,
			hitIntervalTimer;
		[Serializable]
		public class OnFinishEvent:UnityEngine.Events.UnityEvent {
		}

		[FormerlySerializedAs("OnFinish")]
		[SerializeField]

		protected OnFinishEvent 
			onFinish = new OnFinishEvent();


		//--PROPERTY--.
		public OnFinishEvent OnFinish { get { return onFinish;} set { onFinish = value;}}


		protected override void Initialize() {
			base.Initialize();
			// Every use of targetSpowner relies on this lookup, so a TargetSpowner must already
			// exist in the scene when Initialize runs.
			targetSpowner = (TargetSpowner)FindObjectOfType( typeof( TargetSpowner ) );
		}

		private void Update() {
			// All bonus input and spawning pause while an overlay panel is showing, including the
			// start and end panels.
			if( !isBonusGameStarted || SingletonMonoBehaviour<OverlayManager>.Instance.IsContentActive() )
				return;
			if( Input.GetMouseButtonDown( 0 ) || BaseCameraController.IsSwipeOnUi() )
				EmitHitEffect();

			SpownBonusEnemy();

		}

		public void ResetBonusGame() {
			isBonusGameStarted = false;
			bonusEnemySpownIntervalTimer = 0;
			// Starting the timer at hitInterval means the first tap's added deltaTime already
			// meets the threshold, so it registers at once.
			hitIntervalTimer = hitInterval;
			if( SingletonMonoBehaviour<OverlayManager>.Instance.isActiveAndEnabled )
				SingletonMonoBehaviour<OverlayManager>.Instance.Close();
			SingletonMonoBehaviour<UIManager>.Instance.SwitchUI( UIManager.UIType.Bonus );
			SingletonMonoBehaviour<BonusManager>.Instance.SuspendBonusBannerDisplay();
			SingletonMonoBehaviour<BonusManager>.Instance.CloseBonusBanner();
			ResetBonusEnemy();
		}

		public void StartBonus( bool isUseStoreItem ) {
			SingletonMonoBehaviour<CameraChanger>.Instance.MoveMainStageToGoingBonusStage();
			AudioManager.PlaySound( "Bonus" );
			GameObject view = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem( bonusStartPanel.gameObject );
			view.GetComponent<PopUpViewManager>().OnClose.AddListener( () => {
				SetUpBonusTimer();
				if( isUseStoreItem )
					UseStoreItem();
				SingletonMonoBehaviour<OverlayManager>.Instance.Close();
			} );
			// The flag is set before the start panel closes, so targets begin spawning while the
			// panel is still up, once the overlay no longer reports active content.
			isBonusGameStarted = true;
		}

		private void ResetBonusEnemy() {
			int level = SingletonMonoBehaviour<GameLevelManager>.Instance.Level;
			bonusEnemy = SingletonMonoBehaviour<CollectItemManager>.Instance.Get( level , SingletonMonoBehaviour<StoryRouteManager>.Instance.storyRoute );
			targetSpowner.BonusClear();
			// All bonusTargetMax targets spawn at once, before the timed spawning in Update adds
			// more.
			int bonusMax = SingletonMonoBehaviour<MasterDataManager>.Instance.GameSystem.bonusTargetMax;
			for( int i = 0; i < bonusMax; i++ ) {
				targetSpowner.BonusSpown( bonusEnemy );
			}
		}

		private void SetUpBonusTimer() {
			GameObject
				timer = Instantiate( bonusTime );
			timer.transform.SetParent( SingletonMonoBehaviour<BaseInGameSceneManager>.Instance.uiRoot.transform, false );
			// The timer object destroys itself and ends the game from its time-up event, so no
			// Update polling is needed.
			timer.GetComponent<BonusTimer>().OnTimeUp.AddListener( () => {
				Destroy( timer );
				Finish();
			} );
		}

		private void EmitHitEffect() {
			// The timer only grows on frames with a tap or UI swipe, so the 0.03-second gap counts
			// input frames rather than wall time.
			hitIntervalTimer += Time.deltaTime;
			if( hitIntervalTimer < hitInterval )
				return;
			AudioManager.PlaySFX( 108 );
			List<CameraChanger.HittedTarget>
				hittedTargets = SingletonMonoBehaviour<CameraChanger>.Instance.GetHittedTargets();
			foreach( var target in hittedTargets )
				target.controller.HitActionBonus( target.hitPosition );
			hitIntervalTimer = 0;

		}




		private void SpownBonusEnemy() {
			// Leftover time is discarded on each spawn. With 0.04-second frames, the timer reads
			// 0.04, 0.08, then 0.12, so one enemy spawns on the third frame and 0.02 is dropped.
			bonusEnemySpownIntervalTimer += Time.deltaTime;
			if( bonusEnemySpownIntervalTimer < bonusEnemySpownInterval )
				return;
			targetSpowner.BonusSpown( bonusEnemy );
			bonusEnemySpownIntervalTimer = 0;
		}

		public void Finish() {

			// Clearing the flag first stops spawning and hit handling while the end panel is
			// shown.
			isBonusGameStarted = false;

			AudioManager.PlaySFX( 110 );
			GameObject view = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem( bonusEndPanel.gameObject );
			view.GetComponent<PopUpViewManager>().OnClose.AddListener( () => {
				
				//メイン画面へ
				SingletonMonoBehaviour<BaseInGameSceneManager>.Instance.screenState = BaseInGameSceneManager.ScreenState.Main;
				SingletonMonoBehaviour<CameraChanger>.Instance.MoveGoingBonusStageToMainStage();
				SingletonMonoBehaviour<BonusManager>.Instance.ResumeBonusBannerDisplay();
				targetSpowner.BonusClear();
				SingletonMonoBehaviour<UIManager>.Instance.SwitchUI( UIManager.UIType.Main );
				AudioManager.PlaySound("Home");
				onFinish.Invoke();

			} );
		}


		private bool UseStoreItem() {
			// Takes one unit of the first currency in the Soomla store info, and ignores its
			// result.
			string itemId = StoreInfo.Currencies[ 0 ].ItemId;
			StoreInventory.TakeItem( itemId, 1 );
			return true;
		}

	}
}
