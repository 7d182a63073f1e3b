/*
 * Looks up the master data entries for the current game level: the story item, the stage item and
 * the main-route collection item. Each takes the level from the level manager and steps it back by
 * one when before is set. It then overrides the level to 1 when firstLevel is set, so firstLevel
 * wins over before.
 */
using UnityEngine;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.CQCommon.MasterData;
using jp.co.Fentatro.Momotaro.Common;
using jp.co.Fentatro.Momotaro.Game;
using jp.co.Fentatro.Momotaro.MasterData;


namespace jp.co.Fentatro.Momotaro.Common
{
    /// <summary>
    /// ゲームデータ取得のためのユーティリティクラスです。
    /// </summary>
    public class GameDataUtils
    {
        public static StoryItem GetStoryItem(bool before = false, bool firstLevel = false)
        {
            int level = SingletonMonoBehaviour<GameLevelManager>.Instance.Level;
            var masterDataManager = SingletonMonoBehaviour<MasterDataManager>.Instance as ExMasterDataManager;
            var storyMaster       = masterDataManager.Story;
            if (before)
            {
                level--;
            }
            if (firstLevel)
            {
                level = 1;
            }
            // Indexed directly by level: level 4 with before true reads Items[3], and with
            // firstLevel true it reads Items[1] whatever before says.
            return storyMaster.Items[level];
        }

        public static StageItem GetStageItem(bool before = false, bool firstLevel = false)
        {
            int level            = SingletonMonoBehaviour<GameLevelManager>.Instance.Level;
            var masterDataManager = SingletonMonoBehaviour<MasterDataManager>.Instance as ExMasterDataManager;
            var baseMaster        = masterDataManager.StageMaster;
            if (before)
            {
                level--;
            }
            if (firstLevel)
            {
                level = 1;
            }
            return (StageItem)((StageMaster)baseMaster).StageItems[level];
        }

        public static CollectionItem GetCollectionItem(bool before = false, bool firstLevel = false)
        {
            int level = SingletonMonoBehaviour<GameLevelManager>.Instance.Level;
            if (before)
            {
                level--;
            }
            if (firstLevel)
            {
                level = 1;
            }
            // Unlike the other two, this goes through CollectItemManager rather than the master
            // data manager and always asks for StoryRouteManager.Route.Main.
            return
                (CollectionItem)SingletonMonoBehaviour<CollectItemManager>.Instance.Get(level,
                                                                                       StoryRouteManager.Route.Main);
        }

    }

}
