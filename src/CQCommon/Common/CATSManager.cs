/*
 * On Start, gets the Android application context through the Unity player's current activity,
 * creates a native Java ad-manager object with it and calls its sendConversion method.
 */
using UnityEngine;

namespace jp.co.Fentatro.CQCommon.Common {
	public class CATSManager : MonoBehaviour {
	
		void Start () {
			
			AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject context = obj_Activity.Call<AndroidJavaObject>("getApplicationContext");
	
			var pluginClass = new AndroidJavaObject("jp.co.cats.android.CatsAdManager", context);
			pluginClass.Call("sendConversion");
			
		}
	
	}
}
