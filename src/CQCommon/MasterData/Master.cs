using UnityEngine;

namespace jp.co.Fentatro.CQCommon.MasterData {
    /// <summary>
    /// マスター抽象クラス
    /// </summary>
    public abstract class Master : MonoBehaviour {
        /// <summary>
        /// 初期化する
        /// マスターの初期化*は* 常にここで行っておく
        /// </summary>
        public abstract void Init();
    }
}
