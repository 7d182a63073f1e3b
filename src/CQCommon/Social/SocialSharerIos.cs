using UnityEngine;

namespace jp.co.Fentatro.CQCommon.Social {
    /// <summary>
    /// iOS向けの投稿、ツイート処理を行うクラス
    /// デバイスで実行される場合にのみ呼び出される
    /// </summary>
    public class SocialSharerIos : SocialSharerImplementor {
    }
}
