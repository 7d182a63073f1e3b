// Stand-in for the SocialWorker sharing plugin (SWorker): nothing is posted. Each post is logged
// and answered Success through the caller's callback at once.
using System;
using UnityEngine;

namespace SWorker
{
	public enum SocialWorkerResult { Success, NotAvailable, Error, Cancel }

	public static class SocialWorker
	{
		public static void PostTwitter(string message, string imagePath, Action<SocialWorkerResult> onResult)
		{
			Post("Twitter", message, imagePath, onResult);
		}

		public static void PostFacebook(string imagePath, Action<SocialWorkerResult> onResult)
		{
			Post("Facebook", "", imagePath, onResult);
		}

		public static void PostLine(string message, string imagePath, Action<SocialWorkerResult> onResult)
		{
			Post("LINE", message, imagePath, onResult);
		}

		static void Post(string service, string message, string imagePath, Action<SocialWorkerResult> onResult)
		{
			Debug.Log("SocialWorker: post to " + service + ": " + message + " [" + imagePath + "]");
			if (onResult != null) onResult(SocialWorkerResult.Success);
		}
	}
}
