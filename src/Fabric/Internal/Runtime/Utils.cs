/*
 * Writes a debug-level message to the Android system log, tagged with the kit name; on other
 * platforms and in the editor, where there is no Java, to the engine's log.
 */
using UnityEngine;

namespace Fabric.Internal.Runtime
{

public static class Utils
{
		public static void Log(string kit, string message)
		{
			#if UNITY_ANDROID && !UNITY_EDITOR
			AndroidJavaClass c = new AndroidJavaClass("android.util.Log");
			
			c.CallStatic<int>("d", kit, message);
			#else
			Debug.Log(kit + ": " + message);
			#endif
		}
}

}
