using UnityEngine;

namespace jp.co.Fentatro.CQCommon.Common
{
    /// <summary>
    /// ISceneManager
    /// シーン管理用Interface
    /// </summary>
    public interface ISceneManager
    {
        /// <summary>
        /// Scene情報の保存
        /// </summary>
        void Save();

        /// <summary>
        /// Scene情報の読み込み
        /// </summary>
        void Load();
    }
}
