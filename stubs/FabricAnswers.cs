// Stand-in for Fabric's Answers analytics kit (Fabric.Answers): nothing is sent; the events are
// logged with Debug.Log.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric.Answers
{
	public static class Answers
	{
		public static void LogLogin(string method, bool? success, Dictionary<string, object> customAttributes)
		{
			Debug.Log("Answers: login " + method + " " + success);
		}

		public static void LogSignUp(string method, bool? success, Dictionary<string, object> customAttributes)
		{
			Debug.Log("Answers: sign-up " + method + " " + success);
		}
	}
}
