/*
 * Switches which scene camera is active for the main, outlying, bonus and level-up stages, pairing
 * each switch with an ads call. getCurrentCamera reports the active one, and the other methods use
 * it for hit testing and bullet placement. GetHittedTargets turns up to two touches into rays,
 * filling in extra rays along a UI swipe, and returns each distinct target hit with its first hit
 * point. It also positions the collection-book camera and triggers base screenshots through the
 * capture camera.
 */
using System.Collections.Generic;

using UnityEngine.Events;
using UnityEngine.EventSystems;



namespace jp.co.Fentatro.CQCommon.Game {
	using jp.co.Fentatro.CQCommon.Game;
	using UnityEngine;
	using UnityEngine.UI;
	
	using Common;

	/// <summary>
	/// カメラの切り替え処理
	/// </summary>
	public class CameraChanger : SingletonMonoBehaviour<CameraChanger> {


		[SerializeField]
		private Transform
			cameraBase;

		[SerializeField]
		private Transform
			cameraOnigashima;

		[SerializeField]
		private Transform
			cameraBonus;

		[SerializeField]
		private Transform
			cameraLvUp;

		[SerializeField]
		private Transform
			cameraBookPage;

		[SerializeField]
		private Transform
			captureCamera;



		private ScreenCaptureManager
			_capture;

		private void Awake() {
			// The capture camera must carry a ScreenCaptureManager, because CaptureBase uses it
			// without a check.
			_capture = captureCamera.GetComponent<ScreenCaptureManager>();
		}

		/// <summary>
		/// 鬼ヶ島からメインに戻ってくるときのカメラ切り替え
		/// </summary>
		public void MoveGoingOutStageToMainStage() {
			cameraBase.gameObject.SetActive( true );
			cameraOnigashima.gameObject.SetActive( false );
			cameraBonus.gameObject.SetActive( false );
			SingletonMonoBehaviour<AdsManager>.Instance.ShowHome();
		}

		/// <summary>
		/// メイン画面から鬼ヶ島(存在しないオブジェクト)に移動するときのカメラ切り替え
		/// </summary>
		public void MoveMainStageToGoingOutStage() {
			cameraBase.gameObject.SetActive( false );
			cameraOnigashima.gameObject.SetActive( true );
			cameraBonus.gameObject.SetActive( false );
			SingletonMonoBehaviour<AdsManager>.Instance.ShowOnigashima();
		}

		/// <summary>
		/// ボーナスステージからメイン画面に戻ってくるときのカメラ切り替え
		/// </summary>
		public void MoveGoingBonusStageToMainStage() {
			cameraBase.gameObject.SetActive( true );
			cameraBonus.gameObject.SetActive( false );
			cameraOnigashima.gameObject.SetActive( false );
			SingletonMonoBehaviour<AdsManager>.Instance.ShowHome();
		}

		/// <summary>
		/// メイン画面からボーナスステージに移動するときのカメラ切り替え
		/// </summary>
		public void MoveMainStageToGoingBonusStage() {
			cameraBase.gameObject.SetActive( false );
			cameraBonus.gameObject.SetActive( true );
			cameraOnigashima.gameObject.SetActive( false );
			SingletonMonoBehaviour<AdsManager>.Instance.BannerHide( );
		}

		/// <summary>
		/// メイン画面からレベルアップステージに移動するときのカメラ切り替え
		/// </summary>
		public void MoveMainStageToLvUpStage() {
			cameraLvUp.transform.position = new Vector3( 0, 8, 150 );
			cameraBase.gameObject.SetActive( false );
			cameraLvUp.gameObject.SetActive( true );
			SingletonMonoBehaviour<AdsManager>.Instance.BannerHide( );
		}


		/// <summary>
		/// レベルアップステージからメインステージに戻ってくるときのカメラ切り替え
		/// </summary>
		public void MoveLvUpStageToMainStage() {
			cameraBase.gameObject.SetActive( true );
			cameraLvUp.gameObject.SetActive( false );
			SingletonMonoBehaviour<AdsManager>.Instance.ShowHome();
		}

		/// <summary>
		/// 現在表示されているカメラを取得する
		/// </summary>
		/// <returns>The current camera.</returns>
		public Camera getCurrentCamera() {
			// The checks go in a fixed order: base, outlying, bonus, then level-up. If more than
			// one is active, the earliest wins, and null means none is active.
			if( cameraBase.gameObject.activeSelf )
				return cameraBase.gameObject.GetComponent<Camera>();
			if( cameraOnigashima.gameObject.activeSelf )
				return cameraOnigashima.gameObject.GetComponent<Camera>();
			if( cameraBonus.gameObject.activeSelf )
				return cameraBonus.gameObject.GetComponent<Camera>();
			if( cameraLvUp.gameObject.activeSelf )
				return cameraLvUp.gameObject.GetComponent<Camera>();
			return null;
		}

		public bool IsBaseCamera() {
			return cameraBase.gameObject.activeSelf;
		}

		public bool IsOnigashimaCamera() {
			return cameraOnigashima.gameObject.activeSelf;
		}

		public Camera getOnigashimaCamera() {
			return cameraOnigashima.gameObject.GetComponent<Camera>();
		}

		public Camera getBaseCamera() {
			return cameraBase.gameObject.GetComponent<Camera>();
		}

		public Camera getBonusCamera() {
			return cameraBonus.gameObject.GetComponent<Camera>();
		}

		public Camera getBookPageCamera() {
			return cameraBookPage.gameObject.GetComponent<Camera>();
		}

		public Camera getCaptureCamera() {
			return captureCamera.gameObject.GetComponent<Camera>();
		}

		public void SetTextureCameraPosition( int no ) {
			SetTextureCameraPosition( no, true );
		}

		public void SetTextureCameraPosition( int no, bool isRotation ) {
			// Each page number moves the book camera 10 units left. For example, no 2 gives the
			// local position (-20,4,8).
			cameraBookPage.transform.localPosition = new Vector3( 0, 4, 8 ) + Vector3.left * no * 10;
			if( isRotation )
				CollectionBookCharacter.CharaRotationStart( no );
		}

		public void CaptureBase( UnityAction onFinish = null ) {
			string path = SingletonMonoBehaviour<SingletonInitializer>.Instance.ResourceManager.GetBaseCapturePath();
			_capture.Take( path, onFinish );
		}

		/// <summary>
		/// Finds the current touch with the given finger id. Finger ids are matched by value, not
		/// by their index in Input.touches.
		/// </summary>
		bool getTouch( int _iFingerId, ref Touch _touch ) {
			for( int i = 0; i < Input.touchCount; i++ ) {
				if( _iFingerId == Input.touches[ i ].fingerId ) {
					_touch = Input.touches[ i ];
					return true;
				}
			}
			return false;
		}




		public class HittedTarget {
			public TargetController controller;
			public Vector3 hitPosition;

			public HittedTarget( TargetController t, Vector3 p ) {
				controller = t;
				hitPosition = p;
			}
		}

		/// <summary>
		/// Holds each finger's screen position from the last frame it was seen, indexed by finger
		/// id. Swipe gap filling uses it.
		/// </summary>
		Vector3[]
			beforePositionArr = new Vector3[ FINGER_ID_LIMIT ];

		const float
			SWIPE_DISTANCE_LIMIT = 30;

		const int
			FINGER_ID_LIMIT = 2;

		public List<HittedTarget> GetHittedTargets() {
			List<HittedTarget>
				hittedJudgeds = new List<HittedTarget>();

			Camera
				currentCamera = getCurrentCamera();
			if( currentCamera == null ) {
				Debug.LogError( "cannot access current camera." );
				return hittedJudgeds;
			}
			
			if( Input.touches.Length > 0 ) 
				Debug.Log(Input.touches.Length);


			List<Ray>
				rayList = new List<Ray>();
			// Only finger ids 0 and 1 are checked; other touches are ignored.
			for( int i = 0; i < FINGER_ID_LIMIT; i++ ) {

				Touch
					touch = new Touch();
				if( getTouch( i, ref touch ) ) {
					 
					var
						touchPosition = touch.position;
					var
						touchRay = currentCamera.ScreenPointToRay( touchPosition );


					rayList.Add( touchRay );
					if( BaseCameraController.IsSwipeOnUi() ) {
						//上記の場合、Interval越えの判定を埋める
						var
							interval = SWIPE_DISTANCE_LIMIT * 0.5f;
						var
							per = 1 / interval;
						Vector3
							p1 = Vector3.MoveTowards( touchPosition, beforePositionArr[ i ], SWIPE_DISTANCE_LIMIT );
						for( int j = 0; j < interval; j++ ) {
							Vector3
							pv = Vector3.Lerp( p1, touchPosition, per * j );
							var
								intTouchRay = currentCamera.ScreenPointToRay( pv );
							rayList.Add( intTouchRay );
								
						}
					}
					beforePositionArr[ i ] = touchPosition;
				}
			}
			RaycastHit
				touchHit;
			List<TargetController>
				hittedTargetList = new List<TargetController>();

			foreach( var r in rayList ) {
				// The hit sound plays once for each ray that hits any collider, so one swipe can
				// play it many times in a frame.
				if( Physics.Raycast( r, out touchHit ) ) {

					Collider
						touchCollider = touchHit.collider;


					AudioManager.PlaySFX( 104 );

					if( touchCollider.tag == "Target" ) {
						var
							controller = touchCollider.GetComponentInParent<TargetController>();
						// Each controller is reported once, with the point from the first ray that
						// hit it.
						if( !hittedTargetList.Contains( controller ) ) {
							hittedTargetList.Add( controller );
							hittedJudgeds.Add( new HittedTarget( controller, touchHit.point ) );
						}
					}
				}

			}
			hittedTargetList.Clear();
			return hittedJudgeds;
		}
	}
}
