/*
 * Starts the analytics kits. The platform implementation returns a comma-separated list of entries
 * of the form Type.Method. For each entry the type is looked up by name and a static method of any
 * visibility is found. An instance is then created, through ScriptableObject.CreateInstance for
 * ScriptableObject types and Activator otherwise, and the method is invoked with no arguments.
 * Entries whose type, method or instance can't be found are skipped without error.
 */
using System;
using Fabric.Internal.Runtime;
using Fabric.Runtime.Internal;
using UnityEngine;
using System.Reflection;


namespace Fabric.Runtime
{
	/// <summary>
	/// Manages Fabric kits in Unity
	/// </summary>
	public class Fabric
	{ 		
		/// <summary>
		/// Chosen once by Impl.Make for the build platform; only the Android implementation asks
		/// native code for the kit list, and the others return an empty string, so nothing starts.
		/// </summary>
		private static readonly Impl impl = Impl.Make();

        /// <summary>
        /// Start Fabric and all of its kits.
        /// </summary>
        public static void Initialize()
        { 
			var kitInitializersCommaList = impl.Initialize();

			if(string.IsNullOrEmpty (kitInitializersCommaList))
			{
				return;
			}

            // split the kits that should be initialized
            var seperator = new char[1] { ',' };
            var kitInitializers = kitInitializersCommaList.Split(seperator);

            // initialize all kits
            foreach (var kitInitializer in kitInitializers)
            {
				Initialize (kitInitializer);
            } 
        }

        internal static void Initialize (string kitMethod)
        {
            var lastDot = kitMethod.LastIndexOf('.');
            // For "A.B.Start", lastDot is 3, so the type name is "A.B" and the method name is
            // "Start".
            var typeName = kitMethod.Substring(0, lastDot);
            var methodName = kitMethod.Substring(lastDot + 1);

            var type = System.Type.GetType(typeName);
            if (type == null)
            {
                return;
            }

            const BindingFlags StartFlags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            var method = type.GetMethod(methodName, StartFlags);
            if (method == null)
            {
                return;
            }

            var obj = typeof(ScriptableObject).IsAssignableFrom(type)
                          ? ScriptableObject.CreateInstance(type)
                          : Activator.CreateInstance(type);

            if (obj == null)
            {
                return;
            }

            method.Invoke(obj, new object[0]);
        }
	}
}
