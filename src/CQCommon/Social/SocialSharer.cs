/*
 * Sends posts through one lazily created SocialSharer, which forwards Tweet to its implementor and
 * turns the result string given to OnComplete into a call of done or cancel.
 */
namespace jp.co.Fentatro.CQCommon.Social
{
    /// <summary>
    /// SNS投稿の窓口
    /// 投稿は実装クラスに任せ、結果をdone、cancelで返す
    /// </summary>
    public class SocialSharer
    {
        public delegate void Callback();

        private static SocialSharer instance;
        public static SocialSharer Instance {
            get {
                if (instance == null) {
                    instance = new SocialSharer();
                }
                return instance;
            }
        }

        public Callback done;
        public Callback cancel;

        private SocialSharerImplementor implementor = new SocialSharerImplementor();

        public void Tweet(SocialType type, string text, string url = null, string imagePath = null) {
            implementor.Tweet(type, text, url, imagePath);
        }

        /// <summary>
        /// 投稿結果を受け取る("ResultDone"、"ResultCancelled")
        /// </summary>
        public void OnComplete(string result) {
            // Only "Result" followed by SocialResult.Done picks done; every other string, an
            // unknown one included, picks cancel, and an unset callback is skipped.
            Callback callback = result == "Result" + SocialResult.Done ? done : cancel;
            if (callback != null) {
                callback();
            }
        }
    }
}
