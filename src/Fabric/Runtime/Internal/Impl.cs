using System;
using Fabric.Internal.Runtime;
using UnityEngine;

namespace Fabric.Runtime.Internal
{
    internal class Impl
    {
        protected const string Name = "Fabric";

		public static Impl Make()
		{
			#if UNITY_EDITOR || UNITY_IOS
			return new Impl();
			#elif UNITY_ANDROID
			return new AndroidImpl();
			#else
			return new Impl();
			#endif
		}

		public virtual string Initialize()
		{
            Utils.Log(Name, "Method Initialize () is unimplemented on this platform");
			return String.Empty;
		}
    }
}
