/*
 * Static helpers that post an image to Twitter, Facebook or LINE through SWorker.SocialWorker,
 * forwarding an optional result callback.
 */
using System;
using UnityEngine;

namespace jp.co.Fentatro.Momotaro.Game
{
    public class ShareManager : MonoBehaviour
    {
        /// <summary>
        /// Used as the message body by TWShare and LINEShare.
        /// </summary>
        private static string shareText = "【こんな桃太郎はイヤだ】みんなが知ってる桃太郎は、こんなんじゃない！桃太郎の物語を書き換えよう！\n#こんな桃太郎はイヤだ\n"
                                        + "https://www.tale-games.example/products/momotaro";

        public static void TWShare(string image, Action<SWorker.SocialWorkerResult> onResult = null)
        {
            SWorker.SocialWorker.PostTwitter(shareText, image, onResult);
        }

        public static void FBShare(string image, Action<SWorker.SocialWorkerResult> onResult = null)
        {
            // Unlike the other two posts, only the image is sent here and shareText is left out.
            SWorker.SocialWorker.PostFacebook(image, onResult);
        }

        public static void LINEShare(string image, Action<SWorker.SocialWorkerResult> onResult = null)
        {
            SWorker.SocialWorker.PostLine(shareText, image, onResult);
        }
    }
}
