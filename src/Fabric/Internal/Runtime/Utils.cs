/*
 * Writes a debug-level message to the Android system log, tagged with the kit name.
 */
using UnityEngine;

namespace Fabric.Internal.Runtime
{

public static class Utils
{
		public static void Log(string kit, string message)
		{
			AndroidJavaClass c = new AndroidJavaClass("android.util.Log");
			
			c.CallStatic<int>("d", kit, message);
		}
}

}
