using UnityEngine;

namespace jp.co.Fentatro.CQCommon.Game
{
    /// <summary>
    /// IPublishChecker
    /// 通信を使いPush配信のフラグを確認するクラスのInterface
    /// </summary>
    public interface IPublishChecker
    {
        /// <summary>
        /// 確認用のURL取得
        /// </summary>
        /// <returns>通信対象となるURL</returns>
        string GetCheckURL();
    }
}
