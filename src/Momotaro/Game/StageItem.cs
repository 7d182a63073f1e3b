/*
 * Wraps one stage master row: an enemy sprite path, a background path and two variants of the
 * stage's reward item. The constructor copies both variants. The first-variant getters then return
 * second-variant values once StoryDataManager.StageClearCount reaches GameLevelManager.MaxLevel,
 * provided EnableSecondCheck is set and the relevant second value is not String.Empty. For
 * example, with MaxLevel 5 a clear count of 4 yields the first variant, and 5 or more yields the
 * second. Setters always store the raw first-variant field.
 */
using System;
using UnityEngine;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.Momotaro.Common;

namespace jp.co.Fentatro.Momotaro.Game
{
    /// <summary>
    /// 敵アイテム
    /// </summary>
    public class StageItem : jp.co.Fentatro.CQCommon.Game.BaseStageItem
    {
        /// <summary>
        /// Copies both variants straight from the row. The switching happens later in the getters,
        /// so the order of these assignments does not matter.
        /// </summary>
        public StageItem(Entity_Stage.Param item)
        {
            this.id             = item.Id;
            this.level          = item.Level;
            this.resourcePath   = item.ModelPath;
            this.EnemyName      = item.ModelName;

            this.ItemName       = item.ItemName1;
            this.ItemId         = item.ItemId1;
            this.ItemImagePath  = item.ItemImagePath1;
            this.Rare           = item.Rare1;
            // Parameter and Text of both variants are stored after passing through
            // StringUtils.ConvertSpritText, not as the raw row strings.
            this.Parameter      = StringUtils.ConvertSpritText(item.Parameter1);
            this.ParameterRare  = item.ParameterRare1;
            this.Text           = StringUtils.ConvertSpritText(item.Text1);

            this.ItemName2       = item.ItemName2;
            this.ItemId2         = item.ItemId2;
            this.ItemImagePath2  = item.ItemImagePath2;
            this.Rare2           = item.Rare2;
            this.Parameter2      = StringUtils.ConvertSpritText(item.Parameter2);
            this.ParameterRare2  = item.ParameterRare2;
            this.Text2           = StringUtils.ConvertSpritText(item.Text2);

            this.Background       = item.Background;

            // Turns on the clear-count switch in the ItemId, ItemName, ItemImagePath, Rare,
            // Parameter, ParameterRare and Text getters.
            this.EnableSecondCheck = true;
        }

        /// <summary>
        /// モデルの取得
        /// </summary>
        /// <value>The model.</value>
        public override GameObject LoadModel()
        {
            // Always returns null. This type exposes its art through LoadEnemy, LoadItem and
            // LoadBackground instead.
            return null;
        }

        // Prefabのロード
        public Sprite LoadEnemy()
        {
            // Needs a prefab at resourcePath that carries a SpriteRenderer. If Resources.Load
            // finds nothing it returns null, and the next line then throws.
            var original = Resources.Load<GameObject>(resourcePath);
            var enemy = original.GetComponent<SpriteRenderer>();

            return enemy.sprite;
        }

        public Sprite LoadItem()
        {
            // ItemImagePath already applies the clear-count switch. The branch below reloads from
            // ItemImagePath2 under the same condition, so once that condition holds, the result
            // always comes from ItemImagePath2.
            var img = Resources.Load<Sprite>(ItemImagePath);

            var clearCount = StoryDataManager.Instance.StageClearCount;
            var prevIndex = GameLevelManager.Instance.MaxLevel - 1;
            if (EnableSecondCheck && GameLevelManager.Instance.MaxLevel <= StoryDataManager.Instance.StageClearCount)
            {
                img = Resources.Load<Sprite>(ItemImagePath2);
            }

            return img;
        }

        public Sprite LoadItem2()
        {
            // Always loads the second path, regardless of clear count or EnableSecondCheck.
            return Resources.Load<Sprite>(ItemImagePath2);
        }

        public string GetItemName()
        {
            var clearCount = StoryDataManager.Instance.StageClearCount;
            var prevIndex = GameLevelManager.Instance.MaxLevel - 1;
            // Unlike the ItemName getter, this ignores EnableSecondCheck. ItemName2 itself falls
            // back to the first name when its stored value is empty.
            if (GameLevelManager.Instance.MaxLevel <= StoryDataManager.Instance.StageClearCount)
            {
                return ItemName2;
            }
            return ItemName;
        }

        public Sprite LoadBackground()
        {
            // Loads the background sprite from the row's path; Resources.Load gives null when no
            // sprite is found there.
            return Resources.Load<Sprite>(Background);
        }

        public string GetItemImagePath(string itemId)
        {
            // Compares against the raw itemId field, not the switched ItemId property, and returns
            // the raw first path. An id that matches neither variant yields null.
            if (this.itemId == itemId)
            {
                return itemImagePath;
            }
            else if (ItemId2 == itemId)
            {
                return ItemImagePath2;
            }

            return null;
        }

        private string itemId;

        public string ItemId
        {
            get 
            { 
                if(EnableSecondCheck)
                {
                    // Only an exactly empty ItemId2 falls through to the first id here. A null
                    // ItemId2 is not equal to String.Empty, so it would be returned.
                    if (GameLevelManager.Instance.MaxLevel <= StoryDataManager.Instance.StageClearCount) 
                    {
                        if (ItemId2 != String.Empty)
                        {
                            return ItemId2;
                        }
                    }
                }

                return itemId;
            }
            set 
            { 
                itemId = value; 
            }
        }

        private string itemName;

        public string ItemName
        {
            get 
            {
                if(EnableSecondCheck)
                {
                    if (GameLevelManager.Instance.MaxLevel <= StoryDataManager.Instance.StageClearCount) 
                    {
                        // When the stored second name is empty, ItemName2 already returns the
                        // first name, so in that case the result is the first name whichever
                        // branch runs.
                        if (ItemName2 != String.Empty)
                        {
                            return ItemName2;
                        }
                    }
                }

                return itemName; 
            }
            set 
            { 
                itemName = value;
            }
        }

        private string itemName2;

        public string ItemName2
        {
            get
            {
                // The fallback reads the raw itemName field rather than the ItemName property,
                // which keeps the two getters from calling each other in a loop.
                if(itemName2 == string.Empty)
                {
                    return itemName;
                }
                return itemName2;
            }
            set
            {
                itemName2 = value;
            }
        }


        private string itemImagePath ;

        public string ItemImagePath
        {
            get 
            { 
                if(EnableSecondCheck)
                {
                    if (GameLevelManager.Instance.MaxLevel <= StoryDataManager.Instance.StageClearCount) 
                    {
                        // Tests ItemImagePath2 itself, so an empty second path keeps the first
                        // path even after clearing.
                        if (ItemImagePath2 != String.Empty)
                        {
                            return ItemImagePath2;
                        }
                    }
                }

                return itemImagePath; 
            }
            set 
            { 
                itemImagePath = value; 
            }
        }

        private int rare;

        public int Rare
        {
            get 
            { 
                if(EnableSecondCheck)
                {
                    // Rare, Parameter, ParameterRare and Text test ItemId2 rather than their own
                    // second values. A present second id therefore switches all four, even when
                    // Rare2 is 0 or Text2 is empty.
                    if (GameLevelManager.Instance.MaxLevel <= StoryDataManager.Instance.StageClearCount && ItemId2 != String.Empty)
                    {
                        return Rare2;
                    }
                }

                return rare;
            }
            set 
            { 
                rare = value; 
            }
        }

        private string parameter;

        public string Parameter
        {
            get 
            {
                if (EnableSecondCheck)
                {
                    if (GameLevelManager.Instance.MaxLevel <= StoryDataManager.Instance.StageClearCount && ItemId2 != String.Empty)
                    {
                        return Parameter2;
                    }
                }

                return parameter; 
            }
            set 
            { 
                parameter = value; 
            }
        }

        private int parameterRare;

        public int ParameterRare
        {
            get 
            {
                if (EnableSecondCheck)
                {
                    if (GameLevelManager.Instance.MaxLevel <= StoryDataManager.Instance.StageClearCount && ItemId2 != String.Empty)
                    {
                        return ParameterRare2;
                    }
                }

                return parameterRare; 
            }
            set 
            { 
                parameterRare = value; 
            }
        }

        private string text;

        public string Text
        {
            get 
            {
                if (EnableSecondCheck)
                {
                    if (GameLevelManager.Instance.MaxLevel <= StoryDataManager.Instance.StageClearCount && ItemId2 != String.Empty)
                    {
                        return Text2;
                    }
                }

                return text; 
            }
            set 
            {
                text = value; 
            }
        }

        // レアリティ２枚目用
        public string ItemId2 { get; set; }

        /// <summary>
        /// Plain auto-properties with no switching; the constructor fills them from the row's
        /// second-variant columns.
        /// </summary>
        public string ItemImagePath2 { get; set; }

        public int Rare2 { get; set; }

        public string Parameter2 { get; set; }

        public int ParameterRare2 { get; set; }

        public string Text2 { get; set; }

        public string Background { get; set; }

        public string EnemyName
        {
            get;
            set;
        }
        /// <summary>
        /// Defaults to false on a new instance. Only the constructor sets it true, so every
        /// StageItem built from a row has switching enabled unless a caller clears it.
        /// </summary>
        public bool EnableSecondCheck { get; set; }
    }
}
