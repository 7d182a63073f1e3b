/*
 * Keeps a scene topped up with spawned characters, holds a running count of them in
 * StoryDataManager, and spawns the player. Update compares that stored count with the live
 * ExTargetController children of CharacterHolder. A gap of three or more is refilled at once;
 * otherwise one character is added each time the timer reaches timeOut. Every spawn goes through
 * CharacterSpown(item), which refuses at MaxCharacterCount and increments the stored count. Reset
 * and DestroyAllCharacters zero that count, while DestroyAllCharactersForNoCount leaves it
 * unchanged.
 */
using System;
using System.Collections.Generic;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.Momotaro.Common;
using jp.co.Fentatro.CQCommon.Common;
using UnityEngine;

namespace jp.co.Fentatro.Momotaro.Game
{
    public class ExTargetSpowner : TargetSpowner
    {
        [SerializeField]
        public GameObject PlayerHolder;

        private float timeElapsed = 0;

        [SerializeField]
        public int MaxCharacterCount = 10;

        [SerializeField]
        public float timeOut = 12.0f;

        private void Awake()
        {
            // CharacterSpown picks a random index into this list, so at least one spawn position
            // must be found here.
            this.characterSpownPositions = new List<Transform>(this.characterSpownPositionHolder.GetComponentsInChildrenWithoutSelf<Transform>());
        }

        private void Start()
        {
            InGameSceneManager instance = (InGameSceneManager)InGameSceneManager.Instance;
            // The cast assumes the scene manager instance is an InGameSceneManager; the cap set in
            // the inspector is shared with it here.
            instance.MaxCharacterCount = this.MaxCharacterCount;
        }

        private void Update()
        {
            // 有効状態
            if (StoryDataManager.Instance.ValidSpown)
            {
                int currentLevel = GameLevelManager.Instance.Level;
                // 最終レベル以外
                if (!GameLevelManager.Instance.IsMaxLevel())
                {
                    // キャラクター生成
                    if (currentLevel != 2 || StoryDataManager.Instance.IsTutorial == false)
                    {
                        int characterCount = this.GetCharacterCount();
                        int currentCharacterCount = StoryDataManager.Instance.CurrentCharacterCount;
                        // Positive when characters left the holder without the stored count being
                        // lowered. Example: stored 8, live 5 gives 3.
                        int differenceCount = currentCharacterCount - characterCount;

                        // 3以上差がある
                        if (2 < differenceCount)
                        {
                            // The stored count is lowered to the live count before refilling,
                            // because each spawn adds one again. Example: 5 plus three spawns
                            // returns it to 8. Gaps of 1 or 2 are not refilled here.
                            StoryDataManager.Instance.CurrentCharacterCount = characterCount;
                            for (int i = 0; i < differenceCount; i++)
                            {
                                this.CharacterSpown();
                            }
                        }
                        // 規定以下
                        else if (currentCharacterCount < this.MaxCharacterCount)
                        {
                            // The timer only advances while below the cap and without a large gap.
                            this.timeElapsed += Time.deltaTime;

                            // 一定時間過ぎたら
                            if (this.timeElapsed >= this.timeOut)
                            {
                                CollectionItem item = GameDataUtils.GetCollectionItem();
                                this.CharacterSpown(item);
                                // Reset even when the spawn returns null, for example when
                                // GetCollectionItem yields null.
                                this.timeElapsed = 0;
                            }
                        }
                    }
                }
            }
        }

        public virtual int GetCharacterCount()
        {
            ExTargetController[] characters = this.CharacterHolder.GetComponentsInChildren<ExTargetController>();
            return characters.Length;
        }

        public override void Reset()
        {
            this.DestroyAllCharacters(this.CharacterHolder);
        }

        private void DestroyAllCharacters(GameObject characters)
        {
            ExTargetController[] controllers = characters.GetComponentsInChildren<ExTargetController>();
            foreach (ExTargetController controller in controllers)
            {
                // Unity's Destroy is deferred to the end of the frame, so GetCharacterCount may
                // still see these objects until then.
                GameObject.Destroy(controller.gameObject);
            }

            StoryDataManager.Instance.CurrentCharacterCount = 0;
        }

        /// <summary>
        /// The stored count is not zeroed. In Update, a gap of three or more then triggers an
        /// immediate refill.
        /// </summary>
        public void DestroyAllCharactersForNoCount()
        {
            ExTargetController[] controllers = this.CharacterHolder.GetComponentsInChildren<ExTargetController>();
            foreach (ExTargetController controller in controllers)
            {
                GameObject.Destroy(controller.gameObject);
            }
        }

        // キャラクターの数をリセットする
        public void ResetCharacter()
        {
            CollectionItem item = GameDataUtils.GetCollectionItem();

            // Runs MaxCharacterCount times, but CharacterSpown stops at the cap, so this only
            // fills up to it. Example: 7 stored, max 10 spawns 3 and the rest return null. Every
            // spawn uses the same item.
            for (int i = 0; i < this.MaxCharacterCount; i++)
            {
                this.CharacterSpown(item);
            }
        }

        public void NextCharacterSpawn()
        {
            CollectionItem item = GameDataUtils.GetCollectionItem();

            for (int i = 0; i < this.MaxCharacterCount; i++)
            {
                this.CharacterSpown(item);
            }
        }

        public GameObject CharacterSpown()
        {
            CollectionItem item = GameDataUtils.GetCollectionItem();

            return this.CharacterSpown(item);
        }

        public virtual GameObject PlayerSpown()
        {
            Player player = new Player();
            // A new Player item is spawned at the PlayerHolder's own position, into that holder.
            GameObject player_object = this.Spown(player, this.PlayerHolder, this.PlayerHolder.transform.position, this.PlayerHolder.transform.position, true, false, true);
            // レイヤ変更
            player_object.SetLayer(CameraChanger.Instance.getBaseCamera().gameObject.layer);

            return player_object;
        }

        public override GameObject CharacterSpown(BaseCollectionItem item)
        {
            // Returns null without spawning, so callers may receive null.
            if (item == null) {
                return null;
            }
            int currentCharacterCount = StoryDataManager.Instance.CurrentCharacterCount;
            if (currentCharacterCount >= this.MaxCharacterCount)
            {
                return null;
            }
            // Range with int bounds excludes the upper bound, giving an index from 0 to Count-1.
            int index = UnityEngine.Random.Range(0, this.characterSpownPositions.Count);
            Vector3 spownPos = this.characterSpownPositions[index].position;
            // キャラクター生成
            GameObject character = this.Spown(item, this.CharacterHolder, spownPos, this.CharacterHolder.transform.position, true);
            // レイヤ変更
            character.SetLayer(CameraChanger.Instance.getBaseCamera().gameObject.layer);
            character.GetComponent<TargetController>().SetAnimatable(true);

            StoryDataManager.Instance.CurrentCharacterCount += 1;
            return character;
        }
    }
}
