using UnityEngine;
using jp.co.Fentatro.CQCommon.Common;

namespace jp.co.Fentatro.CQCommon.Common
{
    /// <summary>
    /// IPlayDataControl
    /// Player情報を管理するInterface
    /// </summary>
    public interface IPlayDataControl
    {
        /// <summary>
        /// プレイデータを設定
        /// </summary>
        /// <param name="data">設定するプレイデータ</param>
        void LoadData(PlayData data);

        /// <summary>
        /// プレイデータを保存
        /// </summary>
        void SaveData();
    }
}
