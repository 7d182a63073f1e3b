namespace jp.co.Fentatro.CQCommon.Analytics {
	using UnityEngine;
	using jp.co.Fentatro.CQCommon.Common;
	using jp.co.Fentatro.CQCommon.MasterData;
	using jp.co.Fentatro.CQCommon.Game;
	
	/// <summary>
	/// GoogleAnalyticsの起動をコントロールするクラス
	/// </summary>
	public class CGoogleAnalytics : SingletonDontDestroyOnLoadMonoBehaviour<CGoogleAnalytics> {
		
		[SerializeField]
		private string id;
		
		public string appname;
		
		public string appversion = "0.0.1";
		
		public string profileIdAndroid;
		public string profileIdiOS;
		
		public bool autoConnect = true;
		
		private GoogleAnalyticsForApps m_ga;
		
		/// <summary>
		/// Tracking
		/// </summary>
		/// <param name="category"></param>
		/// <param name="label"></param>
		/// <param name="action"></param>
		/// <param name="value"></param>
		public void Tracking(string category, string label, string action, int value = 0) {
			string screenStr = string.Empty;
			if(SingletonMonoBehaviour<CameraChanger>.Instance.IsBaseCamera()){
				screenStr = "main_a";
			}
			if(SingletonMonoBehaviour<CameraChanger>.Instance.IsOnigashimaCamera()){
				screenStr = "out";
			}
				
			SingletonMonoBehaviour<CameraChanger>.Instance.getCurrentCamera();
			
			Debug.Log("GoogleAnalytics screen:" + screenStr + " category:" + category + " label:" + label + " action:" + action + " value:" + value);
	#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IPHONE
			if( analytics == null ) return;
			
			analytics.TrackSession( true );
			
			analytics.TrackAppview( screenStr );
			
			analytics.TrackEvent(category, label, action, value);
			analytics.TrackSession( false );
	#endif
		}
		
		//------------------------------------------------------------------------------
		// private methods.
		//------------------------------------------------------------------------------
		private GoogleAnalyticsForApps analytics {
			get { 
				if (m_ga == null && autoConnect) {
					Connect();
				}
				return m_ga; 
			}
		}
		
		private void Connect() {
			if(m_ga == null){
				var idSet = SingletonMonoBehaviour<MasterDataManager>.Instance.AdsMaster.GetIdSet(id);
				if(idSet == null) {
					Debug.LogError(id + " is not set to AdsMaster");
					return;
				}
				profileIdAndroid = idSet.androidId;
				profileIdiOS = idSet.iOSId;
				Debug.Log("Set Ads Id! " + id + "[androidId:" + profileIdAndroid + ", iOsId:" + profileIdiOS + "]");
				m_ga = new GoogleAnalyticsForApps(profileIdAndroid, appname, appversion, this);
			}
		}
	}
}
