/*
 * Sends and cancels local notifications on Android by calling into a Java class through
 * AndroidJavaObject. Each call creates a fresh Java object, invokes one method on it and disposes
 * it.
 */
using UnityEngine;

namespace jp.co.Fentatro.CQCommon.Notification
{
    public class LocalNotifyScript
    {
        /// <summary>
        /// Default notification key; a notification sent with a key is cancelled by passing the
        /// same key.
        /// </summary>
        private const int PRIMARY_KEY = 1;

        public void AddLocalPush(string title, string msg, int timer, int key = PRIMARY_KEY)
        {
            Debug.Log("ローカル通知開始");

            AndroidJavaObject ajc = new AndroidJavaObject("jp.co.fentatro.dravevik.notification.LocalNotification");
            if (ajc != null)
            {
                // Passes timer, key, title and message in that order to the Java method.
                ajc.Call("sendNotification", timer, key, title, msg);
                ajc.Dispose();
            }
        }


        public void CancelLocalPush(int key = PRIMARY_KEY)
        {
            Debug.Log("ローカル通知キャンセル");

            AndroidJavaObject ajc = new AndroidJavaObject("jp.co.fentatro.dravevik.notification.LocalNotification");
            if (ajc != null)
            {
                ajc.Call("clearNotification", key);
                ajc.Dispose();
            }
        }

    }
}
