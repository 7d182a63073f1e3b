/*
 * Holds a collectible character built from a master-data row. The constructor copies the row's
 * scalar fields and story text, and parses the Serif text into lists of lines keyed by the
 * SerifType number. Story getters split stored text into pages with StringUtils.SplitStory, and
 * the joined versions glue the pages with newlines. Completion and current-stage checks compare
 * Level and Route against the GameLevelManager and StoryRouteManager singletons, and capture paths
 * and models come from SingletonInitializer's ResourceManager.
 */
using UnityEngine;
using System.Collections.Generic;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.Momotaro.Common;

namespace jp.co.Fentatro.Momotaro.Game
{
    public class CollectionItem : BaseCollectionItem
    {
        /// <summary>
        /// Values are implicit 0 to 9 in declaration order, INIT = 0 through CLEAR_STAGE = 9. They
        /// are matched against the numeric prefixes in the Serif data, so reordering members
        /// changes which lines are found.
        /// </summary>
        public enum SerifType
        {
            INIT, // 初期化時
            KILL_ONE_ENEMY, // 敵を倒した時
            MATER_FULL, // 升満タン
            INCENSE_INFO, // お香発見時
            SELECT_STORY, // 祠を参拝時
            USE_ITEM, // アイテムセレクトステージクリア時
            KILL_ALL_ENEMY, // 全滅時
            USE_INCENSE, // お香選択ステージクリア時
            KILL_HALF_ENEMY, // 半分以上倒した時
            CLEAR_STAGE, // キャラご指定ステージクリア時

        };

        public string resourcePath;
        /// <summary>
        /// Neither beforeStory nor afterStory is set by the constructor.
        /// </summary>
        public string beforeStory;
        public string afterStory;
        public string story;
        public string story2;
        public Dictionary<int, List<string>> serifList;
        public CollectionItem(Entity_CollectionItem.Param item)
        {
            this.Id = item.Id;
            this.Level = item.Level;
            // The integer route from the row is cast directly, with no range check.
            this.Route = (StoryRouteManager.Route)item.Route;
            this.resourcePath = item.ResourcePath;
            this.Name = item.Name;
            this.story = item.Story;
            this.story2 = item.Story2;
            this.Exp = item.Exp;
            serifList = new Dictionary<int, List<string>>();
            // A null or empty Serif leaves serifList empty, so GetSerif returns null for every
            // type.
            if (item.Serif != null && item.Serif.Length != 0)
            {
                string[] tmp = StringUtils.SplitStory(item.Serif);
          
                foreach(string s in tmp)
                {
                    // Each piece is split into an index at [0] and text at [1]. A piece without
                    // both parts, or with a non-numeric index, throws.
                    string[] dest = StringUtils.SplitIndex(s);
                    // Lines sharing an index accumulate in data order. For example, two pieces
                    // with index 1 make serifList[1] hold both lines.
                    int index = int.Parse(dest[0]);
                    if (serifList.ContainsKey(index))
                    {
                        this.serifList[index].Add(dest[1]);
                    }
                    else
                    {
                        var list = new List<string>();
                        list.Add(dest[1]);
                        this.serifList.Add(index, list);
                    }
                }
                
            }
        }
        

        public override int Level { get; set; }
        public override StoryRouteManager.Route Route { get; set; }
        public override int Exp { get; set; }
        public override int Id { get; set; }
        public override string Name { get; set; }

        // キャラクター台詞取得
        public List<string> GetSerif(SerifType type)
        {
            // Returns the stored list itself, so a caller that edits it changes this item's lines.
            // Returns null when the type has no lines.
            if (serifList.ContainsKey((int)type))
            {
                return serifList[(int)type];
            }
            else
            {
                return null;
            }
        }

        public string[] GetStory()
        {
            return StringUtils.SplitStory(this.story);
        }

        public string[] GetStory2()
        {
            return StringUtils.SplitStory(this.story2);
        }

        public override string GetBeforeStory()
        {
            // Pages are rejoined with "\n", so the paged and joined forms carry the same text.
            string[] arr = GetPagedBeforeStory();
            return string.Join("\n", arr);
        }

        public override string[] GetPagedBeforeStory()
        {
            return StringUtils.SplitStory(beforeStory);
        }

        public override string GetAfterStory()
        {
            string[] arr = GetPagedAfterStory();
            return string.Join("\n", arr);
        }

        public virtual string[] GetPagedAfterStory()
        {
            return StringUtils.SplitStory(afterStory);
        }

        /// <summary>
        /// Loads the character by resourcePath whatever isOdekake holds.
        /// </summary>
        public override GameObject LoadModel(bool isOdekake)
        {
            return SingletonMonoBehaviour<SingletonInitializer>.Instance.ResourceManager.LoadCharacter(this.resourcePath);
        }

        public override bool IsCurrentStageItem()
        {
            // Both level and route must match the current stage.
            return Level == SingletonMonoBehaviour<GameLevelManager>.Instance.Level
                && Route == SingletonMonoBehaviour<StoryRouteManager>.Instance.storyRoute;
        }

        /// <summary>
        /// A cleared route always counts as complete. On the Main route, any prior clear, or a
        /// level below the current one, also counts: an item at level 2 is complete while the
        /// current level is 3. Other routes count only once cleared.
        /// </summary>
        public override bool IsCompleteItem()
        {
            if (SingletonMonoBehaviour<StoryRouteManager>.Instance.IsClear(Route))
            {
                return true;
            }

            if (Route == StoryRouteManager.Route.Main)
            {
                if (SingletonMonoBehaviour<StoryRouteManager>.Instance.clearCount > 0)
                {
                    return true;
                }
                if (Level < SingletonMonoBehaviour<GameLevelManager>.Instance.Level)
                {
                    return true;
                }
            }

            return false;
        }

        public override string GetCapturePath(bool isComplete)
        {
            // Picks the complete or incomplete capture path for this Id from the isComplete flag.
            return !isComplete ?
                    SingletonMonoBehaviour<SingletonInitializer>.Instance.ResourceManager.GetNotCompleteCollectionItemCapturePath(this.Id) :
                    SingletonMonoBehaviour<SingletonInitializer>.Instance.ResourceManager.GetCompleteCollectionItemCapturePath(this.Id);
        }

        /// <summary>
        /// The parameterless overload always returns null, and only LoadModel(bool) loads a model.
        /// </summary>
        public override GameObject LoadModel()
        {
            return null;
        }
    }
}
