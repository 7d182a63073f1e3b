/*
 * Repeatedly checks whether publishing is enabled and raises an event once it is. Start takes the
 * check URL from the subclass and runs one check at once. Update then adds frame time and runs
 * EnableCheck again each time the total passes checkInterval. Checking stops for good once
 * isEnablePublish is set or foundError is raised. The base EnableCheck sets the flag and fires
 * onEnablePublishEvent directly, while WaitForRequest is a coroutine helper that sets the same
 * state from a web response instead.
 */
using UnityEngine.Serialization;

namespace jp.co.Fentatro.CQCommon.Game {
	using UnityEngine;
	using System.Collections;
	using System;
	using Common;

	/// <summary>
	/// 公開チェック記述を行う.
	/// Update内でcheckIntervalを超えるごとにEnableCheckを呼ぶ.
	/// isEnablePublishがtrueになるか,エラーが発生した場合は以降のチェックを行わない.
	/// </summary>
	public abstract class BasePublishChecker<T> : SingletonDontDestroyOnLoadMonoBehaviour<T> where T:BasePublishChecker<T>,IPublishChecker {
		
		public bool isEnablePublish;
		public float elapsedTime;
		public bool isDebug;
		public bool isAllowDebugEnablePublish;
		protected bool foundError;
		public abstract string GetCheckURL();

		
		/// <summary>
		/// Filled in Start from GetCheckURL, so it stays empty until the first frame this component
		/// runs.
		/// </summary>
		protected string enableCheckUrl = string.Empty;
		public float checkInterval=10f;
		[Serializable]
		public class OnEnablePublishEvent:UnityEngine.Events.UnityEvent {
		}

		/// <summary>
		/// FormerlySerializedAs lets scene data stored under the name OnEnablePublishEvent still
		/// load into this field.
		/// </summary>
		[FormerlySerializedAs( "OnEnablePublishEvent" )]
		[SerializeField]
		protected OnEnablePublishEvent 
			onEnablePublishEvent = new OnEnablePublishEvent();

		//--PROPERTY--.
		public OnEnablePublishEvent OnEnablePublish { get { return onEnablePublishEvent;} set { onEnablePublishEvent = value;}}

		protected BasePublishChecker() {
		}

		//--UNITY_EVENT.

		public virtual void Start() {
			enableCheckUrl = GetCheckURL();
			EnableCheck();
		}

		public virtual void Update() {
			if( !isEnablePublish && !foundError) {
				elapsedTime += Time.deltaTime;
				// The comparison is strict and the timer resets to 0 after each check. With
				// checkInterval 10 and 0.5-second frames, the total reaches 10.0 on frame 20, so
				// the check runs on frame 21 at 10.5.
				if( elapsedTime > checkInterval ) {
					EnableCheck();
					elapsedTime = 0f;
				}
			}
		}
		protected virtual void EnableCheck() {
			isEnablePublish = true;
			onEnablePublishEvent.Invoke();
		}

		/// <summary>
		/// レスポンスを受け取る.
		/// </summary>
		protected IEnumerator WaitForRequest(WWW www ) {
			yield return www;
			// Setting foundError here makes Update skip all later checks, even if the failure was
			// temporary.
			if( www.error != null ) {
				Debug.Log( "WWW Error: " + www.error );
				foundError = true;
			} else {
				int result = int.Parse( www.text );
				// Only a body that parses to 0 enables publishing. Any other number leaves both
				// flags false, so Update tries again after the next interval.
				if( result == 0 ) { 
					isEnablePublish = true;
					onEnablePublishEvent.Invoke();
				}
			}
		}
		
	}

}
