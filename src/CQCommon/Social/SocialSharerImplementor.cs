/*
 * Default sharer used off device: it posts nothing and only logs the type, the text and a failure
 * note, then reports completion with "ResultDone" so the share flow still finishes. The url and
 * imagePath arguments are ignored here.
 */
using UnityEngine;

namespace jp.co.Fentatro.CQCommon.Social {
    /// <summary>
    /// iOS、Android向けの投稿、ツイート処理を行うクラス
    /// </summary>
    public class SocialSharerImplementor {

        /// <summary>
        /// SNSの投稿を行う
        /// </summary>
        /// <param name="type">ソーシャルの種類</param>
        /// <param name="text">SNS投稿に添付する文章</param>
        /// <param name="url">SNS投稿に添付するURL</param>
        /// <param name="imagePath">SNS投稿に添付する画像のパス</param>
        public virtual void Tweet(SocialType type, string text, string url = null, string imagePath = null) {
            Debug.Log("Tweet type: " + type);
            Debug.Log("Tweet text: " + text);
            Debug.Log("Tweet failed because not running on iOS or Android.");
            SocialSharer.Instance.OnComplete("ResultDone");
        }
    }
}
