/*
 * Spawns and clears every kind of object in the in-game scene: wandering enemies, collected
 * characters, bonus targets, a level-up character, capture and collection-book display models, and
 * stage models. Awake gathers spawn points from the children of three holder objects. Update tops
 * up enemies each frame while no route choice is pending, up to the stock count reported by
 * ExpItemManager. All collection items go through one Spown helper that instantiates the item's
 * model, parents it to a holder and configures its TargetController; the callers then set tag,
 * camera layer, scale and animation. Enemy and character counts come from holder child counts,
 * while bonus targets are tracked in a separate counter.
 */
using UnityEngine;
using System.Collections.Generic;
using jp.co.Fentatro.CQCommon.Common;

namespace jp.co.Fentatro.CQCommon.Game
{
	public class TargetSpowner : MonoBehaviour
	{
		#region ------ Inspector
		/// <summary>
		/// Its child transforms become enemy spawn points in Awake; the character and bonus holders
		/// below work the same way.
		/// </summary>
		[SerializeField]
		protected GameObject enemySpownPositionHolder;
		[SerializeField]
		protected GameObject characterSpownPositionHolder;
		[SerializeField]
		protected GameObject bonusSpownPositionHolder;
		[SerializeField]
		protected Transform levelUpCharacterSpownPosition;
		protected List<Transform> enemySpownPositions;
		protected List<Transform> characterSpownPositions;
		protected List<Transform> bonusSpownPositions;

		[SerializeField]
		protected GameObject EnemyHolder;
		[SerializeField]
		protected GameObject CharacterHolder;
		[SerializeField]
		protected GameObject CaptureCharacterHolder;
		[SerializeField]
		protected GameObject BonusCharacterHolder;
		[SerializeField]
		protected GameObject CollectionField;
		[SerializeField]
		protected GameObject StageHolder;

		/// <summary>
		/// Applied to every enemy in EnemySpown; bonus targets are always made immovable.
		/// </summary>
		[SerializeField]
		protected bool enemyIsMovable;

		[SerializeField, Range(-10.0f, 10.0f)]
		protected float enemySpownableRange;

		/// <summary>
		/// Bonus targets currently out; raised by BonusSpown, lowered by BonusHitAction and reset
		/// by BonusClear.
		/// </summary>
		protected int _bonusCount;

		/// <summary>
		/// Multiplies the scale of stage models and the level-up character.
		/// </summary>
		[SerializeField, Range(0.0f, 10.0f)]
		protected float stageScale = 1.0f;
		#endregion ------ Inspector

		/// <summary>
		/// Collection-book models kept so UpdateCollectionBookTextures can refresh their looks.
		/// </summary>
		protected List<GameObject> _bookChara = new List<GameObject>();

		#region ------ accessor
		public virtual GameObject EnemyHolderObj { get { return EnemyHolder; } }
		public virtual GameObject CharacterHolderObj { get { return CharacterHolder; } }
		public virtual GameObject CaptureCharacterHolderObj { get { return this.CaptureCharacterHolder; } }
		public virtual GameObject BonusCharacterObj { get { return this.BonusCharacterHolder; } }
		public virtual GameObject CollectionFieldObj { get { return this.CollectionField; } }
		public virtual GameObject StageHolderObj { get { return this.StageHolder; } }
		#endregion ------ accessor


        void Awake()
        {
            // The holders' own transforms are excluded, so only child points are used.
            this.enemySpownPositions = new List<Transform>(enemySpownPositionHolder.GetComponentsInChildrenWithoutSelf<Transform>());
            this.characterSpownPositions = new List<Transform>(characterSpownPositionHolder.GetComponentsInChildrenWithoutSelf<Transform>());
            this.bonusSpownPositions = new List<Transform>(bonusSpownPositionHolder.GetComponentsInChildrenWithoutSelf<Transform>());
        }

		/// <summary>
		/// 1フレームごとに１回呼ばれます。
		/// </summary>
        void Update()
        {
            // Spawning stops while StoryRouteManager waits for a route choice.
            if (SingletonMonoBehaviour<StoryRouteManager>.Instance.isRouteSelecting)
            {
                return;
            }
            // At most one enemy spawns per frame, so a gap of three fills over three frames; hit
            // enemies still count until their delayed Destroy removes them from the holder.
            if (this.CountEnemy() < SingletonMonoBehaviour<ExpItemManager>.Instance.CountStockItem())
            {
                this.EnemySpown();
            }
        }

        public virtual void Reset()
        {
            // Destroys bonus targets, characters, enemies and stage objects, which also resets the
            // bonus counter.
            this.BonusClear();
            this.CharacterClear();
            this.EnemyClear();
            this.StageClear();
        }

		public void ResetPossessionCharacter()
        {
            // First loop: for each cleared route, that route's item at level MaxLevel minus 1 is
            // spawned.
            foreach (StoryRouteManager.Route route in SingletonMonoBehaviour<StoryRouteManager>.Instance.clearedRoute)
            {
                var item = SingletonMonoBehaviour<CollectItemManager>.Instance.Get(SingletonMonoBehaviour<GameLevelManager>.Instance.MaxLevel - 1, route);
                this.CharacterSpown(item);
            }
			// Second loop spawns main-route items for each level below the current one, stopping
			// at MaxLevel minus 1 because the first loop handles that level. Example: MaxLevel 5,
			// Level 5, Route1 cleared gives levels 1 to 3 from Main plus level 4 from Route1, four
			// characters.
			for (int i = 1; i < SingletonMonoBehaviour<GameLevelManager>.Instance.Level; ++i)
            {
                if (i == SingletonMonoBehaviour<GameLevelManager>.Instance.MaxLevel - 1)
                {
                    break;
                }
                var item = SingletonMonoBehaviour<CollectItemManager>.Instance.Get(i, StoryRouteManager.Route.Main);
                this.CharacterSpown(item);
            }
        }

		/// <summary>
		/// Returns null for a null item; otherwise the model's look follows isCollected: normal
		/// when collected, zombie when not.
		/// </summary>
		protected GameObject Spown(BaseCollectionItem item, GameObject holder, Vector3 spownPosition, Vector3 centerPosition, bool isCollected = false, bool useNavMesh = false, bool worldPositionStay = true)
        {
            if (item == null)
            {
                Debug.LogWarning("cannot spown. collection item is null.");
                return null;
            }

            GameObject prefab;
            if (isCollected)
            {
                prefab = item.LoadModel(false);
            }
            else
            {
                prefab = item.LoadModel(true);
            }

            var obj = Instantiate(prefab, spownPosition, new Quaternion());
            // With worldPositionStay false, the spawn coordinates become local to the holder
            // instead of world space.
            obj.transform.SetParent(holder.transform, worldPositionStay);	

            var cont = obj.GetComponent<TargetController>();

            if (cont != null)
            {
                cont.CollectionItem = item;
                // The holder position passed here becomes the center the target wanders around.
                cont.CenterPosition = centerPosition;
                if (isCollected)
                {
                    cont.SetNormal();
                }
                else
                {
                    cont.SetZombie();
                }
                if (useNavMesh)
                {
                    // Only callers that want wandering enable the agent; capture and book models
                    // leave it as the prefab has it.
                    obj.GetComponent<NavMeshAgent>().enabled = true;
                }
            }

            return obj;
        }

		protected GameObject Spown(BaseStageItem item, GameObject holder, Vector3 spownPosition, bool worldPositionStay = true)
        {
            if (item == null)
            {
                Debug.LogWarning("cannot spown. stage item is null.");
                return null;
            }

            GameObject prefab;
            // Stage items have no collected or zombie choice, and a missing model yields null
            // instead of an exception.
            prefab = item.LoadModel();

            if (prefab == null)
            {
                return null;
            }
            var obj = Instantiate(prefab,
                   spownPosition, new Quaternion());
            obj.transform.SetParent(holder.transform, worldPositionStay);
            return obj;
        }

        /// <summary>
        /// 戦闘開始UIの敵をスポーンさせる
        /// </summary>
        public virtual GameObject EnemySpown()
        {
			// Hard cap from ExpItemManager, separate from the stock-count check in Update.
			if (this.CountEnemy() >= SingletonMonoBehaviour<ExpItemManager>.Instance.smallExpItemStockLimit)
            {
                return null;
            }

            BaseCollectionItem item = SingletonMonoBehaviour<CollectItemManager>.Instance.GetSpownableEnemy();

			// Spawn points are tested with rays cast from a fixed point on the +x side.
			var targetPosition = this.GetSpownPosition(enemySpownPositions, new Vector3(1000f,100f,0f));
	
			var target = this.Spown(item, EnemyHolder, targetPosition, EnemyHolder.transform.position, false, true, true);

            if (target != null )
            {
                // Tagged so hits can find it, and moved onto the layer of the camera returned by
                // getOnigashimaCamera.
                target.tag = "Target";
                target.SetLayer(SingletonMonoBehaviour<CameraChanger>.Instance.getOnigashimaCamera().gameObject.layer, true);
                var cont = target.GetComponent<TargetController>();
                cont.SetMovable(this.enemyIsMovable);
                // Enemies lose their Animator entirely, so they never animate.
                Destroy(target.GetComponentInChildren<Animator>());
                float scale = cont.GetScale();
                target.transform.localScale = new Vector3(scale, scale, scale);
            }
            return target;
        }

        protected virtual Vector3 GetSpownPosition(List<Transform> positions, Vector3 source)
        {
            // A random point is picked first; the rays below can only replace it.
            int index = Random.Range(0, positions.Count);
            var spownPos = positions[index].position;

            RaycastHit rayhit;
            var dir = (spownPos - source);
            var dirNorm = dir.normalized;
            //	障害物があったとき
			if ( Physics.Raycast(source, dirNorm, out rayhit, 1000f))
            {
                for (int i = 0; i < positions.Count; i++)
                {
                    dir = (positions[i].position - source);
                    dirNorm = dir.normalized;
				//	障害物がないとき
                    //	ポジションを決める
                    if ( Physics.Raycast(source, dirNorm, out rayhit, 1000f) == false)
                    {
                        spownPos = positions[i].position;
                    }
                }
            }
            return spownPos;
        }

        public virtual GameObject CharacterSpown(BaseCollectionItem item)
        {
            if (item == null)
            {
                return null;
            }
            // Characters use a random point with no ray test.
            int index = Random.Range(0, characterSpownPositions.Count);
            var position = characterSpownPositions[index].position;
            var target = Spown(item, CharacterHolder, position, CharacterHolder.transform.position,true, true, true);
			target.SetLayer(SingletonMonoBehaviour<CameraChanger>.Instance.getBaseCamera().gameObject.layer, true);
			// スポーンし終わったら、アニメーションオンに切り替えています
            target.GetComponent<TargetController>().SetAnimatable(true);
            return target;
        }

        public virtual GameObject CaptureSpown(BaseCollectionItem item, int layer, bool isCollected)
        {
            Vector3 characterPos = CaptureCharacterHolder.transform.position;
            // Spawns at the capture holder's own position with no agent; the caller chooses the
            // look and the camera layer.
            GameObject target = Spown(item, CaptureCharacterHolder, characterPos, CaptureCharacterHolder.transform.position,isCollected, false, true);
			target.GetComponentInChildren<Animator>().enabled = false;
			target.SetLayer(layer, true);
            return target;
        }

        public virtual GameObject CollectionBookSpown(BaseCollectionItem item, int cnt)
        {
            // Each index steps 10 units along -x and lifts y by 0.2; example: cnt 3 gives (-30,
            // 0.2, 0), local to CollectionField because worldPositionStay is false.
            Vector3 centerPos = Vector3.zero + Vector3.left * cnt * 10f;
            centerPos.y += 0.2f;
            var completedItem = item.IsCompleteItem();
            // A completed item shows its normal look and any other item shows the zombie look.
            var target = Spown(item, CollectionField, centerPos, CharacterHolder.transform.position, completedItem,false,false);
            var nav = target.GetComponent<NavMeshAgent>();
            if (nav != null)
            {
                // Agent, SoulController and Animator are turned off or removed so the book model
                // stays still.
                nav.enabled = false;
            }
            var soul = target.GetComponent<SoulController>();
            if (soul != null)
            {
                soul.enabled = false;
            }
            Destroy(target.GetComponentInChildren<Animator>());
            TargetController cont = target.GetComponent<TargetController>();
            float scale = cont.GetCollectionBookScale();
            target.transform.localScale = new Vector3(scale, scale, scale);
            target.SetLayer(SingletonMonoBehaviour<CameraChanger>.Instance.getBaseCamera().gameObject.layer, true);
            // Recorded so later completion changes can be shown by UpdateCollectionBookTextures.
            this._bookChara.Add(target);
            return target;
        }


        public void UpdateCollectionBookTextures()
        {
            foreach (GameObject target in _bookChara)
            {
                var cont = target.GetComponent<TargetController>();
                var item = cont.CollectionItem;
                // Re-applies the look from the item's current completion state.
                if (item.IsCompleteItem())
                {
                    cont.SetNormal();
                }
                else
                {
                    cont.SetZombie();
                }
            }
        }



		public virtual void BonusSpown(BaseCollectionItem item)
        {
            if (item == null)
            {
                return;
            }

            // Nothing spawns once the master data's bonusTargetMax is reached.
            if (_bonusCount >= SingletonMonoBehaviour<MasterDataManager>.Instance.GameSystem.bonusTargetMax)
            {
                return;
            }

            // Ray tests start from the -x side, the opposite side to enemies.
            var targetPosition = this.GetSpownPosition(bonusSpownPositions, new Vector3(-1000f, 100f, 0f));

            var target = this.Spown(item, BonusCharacterHolder, targetPosition, BonusCharacterHolder.transform.position, false, true, true);

			target.tag = "Target";

            target.SetLayer(SingletonMonoBehaviour<CameraChanger>.Instance.getBonusCamera().gameObject.layer, true);
            var cont = target.GetComponent<TargetController>();
            cont.SetMovable(false);
            float scale = cont.GetScale();
            target.transform.localScale = new Vector3(scale, scale, scale);
            // Counted only after a successful spawn; BonusHitAction reduces it again.
            _bonusCount++;
        }

        public virtual GameObject LvupCharacterSpown(BaseCollectionItem item)
        {
            if (item == null)
            {
                return null;
            }
			// Parented to the spawner itself, not a holder, so Reset and the Clear methods do not
			// remove it.
			var target = Spown(item, this.gameObject, levelUpCharacterSpownPosition.position, CharacterHolder.transform.position, false, true, true);
			target.SetLayer(SingletonMonoBehaviour<CameraChanger>.Instance.getBaseCamera().gameObject.layer, true);
			target.transform.localScale *= this.stageScale;
			Destroy(target.GetComponentInChildren<Animator>());
            return target;
        }

		public void BonusClear()
        {
            this.DestroyAllCharacters(BonusCharacterHolder);
            // The counter is reset with the objects so BonusSpown can fill up again.
            _bonusCount = 0;
        }

        public void EnemyClear()
        {
            this.DestroyAllCharacters(EnemyHolder);
        }

        public void CharacterClear()
        {
            this.DestroyAllCharacters(CharacterHolder);
        }

        public void StageClear()
        {
            this.DestroyAllCharacters(StageHolder);
        }

        void DestroyAllCharacters( GameObject characters )
        {
            // Only objects carrying a TargetController are destroyed; by Unity's default, inactive
            // ones are skipped and other children stay.
            var holder = characters.GetComponentsInChildren<TargetController>();

            for (int i = 0; i < holder.Length; i++)
            {
                Destroy(holder[i].gameObject);
            }
        }

        /// <summary>
        /// ボーナス的で被弾
        /// </summary>
        public void BonusHitAction(int count = 1)
        {
            // Reduces the live count by the given amount so more bonus targets may spawn.
            _bonusCount -= count;
        }

        /// <summary>
        /// キャラ非表示
        /// </summary>
        public void CharacterDisActive()
        {
            CharacterHolder.SetActive(false);
        }

        /// <summary>
        /// キャラ表示
        /// </summary>
        public void CharacterActive()
        {
            CharacterHolder.SetActive(true);
        }

        /// <summary>
        /// ステージ非表示
        /// </summary>
        public void StageDisActive()
        {
            StageHolder.SetActive(false);
        }

        /// <summary>
        /// ステージ表示
        /// </summary>
        public void StageActive()
        {
            StageHolder.SetActive(true);
        }


        public int CountEnemy()
        {
            // Counts direct children, so it includes hidden enemies still waiting for their
            // delayed Destroy.
            return EnemyHolder.transform.childCount;
        }

        public int CountBonusEnemy()
        {
            return BonusCharacterHolder.transform.childCount;
        }

        public GameObject StageSpown(BaseStageItem item)
        {
            if (item == null)
            {
                return null;
            }

            // Stage objects use the overload without collection state and are placed at the stage
            // holder's position.
            var stage = Spown(item, StageHolder, StageHolder.transform.position, true);
            stage.SetLayer(SingletonMonoBehaviour<CameraChanger>.Instance.getBaseCamera().gameObject.layer, true);
            stage.transform.localScale *= stageScale;
            var animator = stage.GetComponentInChildren<Animator>();
            var cont = stage.GetComponentInChildren<TargetController>();
            // Stages take the zombie look and a disabled Animator.
            cont.SetZombie();
            animator.enabled = false;
            // The obstacle, three units on each side, makes wandering agents steer around the
            // stage.
            stage.AddComponent<NavMeshObstacle>().size = Vector3.one * 3;

            return stage;
        }

        /// <summary>
        /// 戦闘開始UIの敵のステート取得
        /// </summary>
        public int CountEnemyIdle()
        {
            // Enemies that have been hit or flown are FLYING and are not counted.
            TargetController[] enemies =  EnemyHolder.GetComponentsInChildren<TargetController>();
            int cnt = 0;
            foreach (TargetController enemy in enemies)
            {
                if (enemy.IsIdle())
                {
                    cnt++;
                }
            }
            return cnt;
        }
	}
}
