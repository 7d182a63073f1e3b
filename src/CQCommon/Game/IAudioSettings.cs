using UnityEngine;

namespace jp.co.Fentatro.CQCommon.Game
{
    /// <summary>
    /// IAudioSettings
    /// オーディオ用のInterface
    /// ボイスを使う場合はこのInterfaceを継承する
    /// </summary>
    public interface IAudioSettings
    {
        /// <summary>
        /// 初期化
        /// </summary>
        void Init();
    }
}
