using UnityEngine;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;

namespace jp.co.Fentatro.Momotaro.Game
{
    /// <summary>
    /// プレイヤー
    /// </summary>
    public class Player : jp.co.Fentatro.CQCommon.Game.BaseCollectionItem
    {
        public Player()
        {
        }

        /// <summary>
        /// コンプリートカードの取得
        /// </summary>
        /// <returns>The complete item.</returns>
        public override bool IsCompleteItem()
        {
            return false;
        }

        /// <summary>
        /// 現在のステージ獲得アイテム
        /// </summary>
        /// <returns><c>true</c>, if current stage item was ised, <c>false</c> otherwise.</returns>
        public override bool IsCurrentStageItem()
        {
            return false;
        }

        /// <summary>
        /// カード詳細からシーン遷移した際の画像取得用パス
        /// </summary>
        /// <returns>The capture path.</returns>
        public override string GetCapturePath(bool isComplete)
        {
            return null;
        }

        /// <summary>
        /// モデルの取得
        /// </summary>
        /// <value>The model.</value>
        public override GameObject LoadModel()
        {
            return ResourceManager.Instance.LoadCharacter("player");
        }

        /// <summary>
        /// モデルの取得
        /// </summary>
        public override GameObject LoadModel(bool isOdekake)
        {
            return ResourceManager.Instance.LoadCharacter("player");
        }

        /// <summary>
        /// 物語前テキス
        /// </summary>
        /// <returns>The before story.</returns>
        public override string GetBeforeStory()
        {
            return null;
        }

        /// <summary>
        /// 物語前テキス
        /// </summary>
        /// <returns>The before story.</returns>
        public override string[] GetPagedBeforeStory()
        {
            return null;
        }

        /// <summary>
        /// 物語後テキス
        /// </summary>
        /// <returns>The after story.</returns>
        public override string GetAfterStory()
        {
            return null;
        }

        public override int Id
        {
            get;
            set;
        }

        public override string Name
        {
            get;
            set;
        }

        public override int Level
        {
            get;
            set;
        }

        public override StoryRouteManager.Route Route
        {
            get;
            set;
        }

        public override int Exp
        {
            get;
            set;
        }
    }
}
