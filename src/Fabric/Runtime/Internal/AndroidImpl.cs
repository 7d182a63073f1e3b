#if UNITY_ANDROID
using UnityEngine;

namespace Fabric.Runtime.Internal
{
    /// <summary>
    /// Platform specific logic for Android.
    /// </summary>
    internal class AndroidImpl : Impl
    {
		private static readonly AndroidJavaClass FabricInitializer = new AndroidJavaClass("io.fabric.unity.android.FabricInitializer");

		public override string Initialize()
        {
			return FabricInitializer.CallStatic<string>("JNI_InitializeFabric");
        }
    }
}
#endif
