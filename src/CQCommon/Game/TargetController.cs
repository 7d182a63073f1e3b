/*
 * Drives one spawned target: it wanders around a center point on a NavMesh, switches between a
 * normal and a zombie look, and reacts to being hit. Start sets a first random destination and
 * subscribes SetRandomDestination to the arrival event; Update raises that event when the agent
 * reaches its destination or when it has barely moved for several frames, so the target keeps
 * picking new points. A hit turns off the agent, lets physics throw the object, shrinks it with a
 * tween and reports the hit to the in-game scene manager. TargetSpowner sets CenterPosition,
 * CollectionItem, movability and animatability right after instantiating the prefab.
 */
using UnityEngine;
using jp.co.Fentatro.CQCommon.Common;
using UnityEngine.UI;

namespace jp.co.Fentatro.CQCommon.Game
{
    /// <summary>
    /// 的のプレハブに付けるコンポーネント
    /// </summary>
    public class TargetController : MonoBehaviour
    {
        /// <summary>
        /// IDLE until Fly or HitAction sets FLYING; TargetSpowner.CountEnemyIdle counts the IDLE
        /// ones.
        /// </summary>
        public enum STATE
        {
            IDLE = 0,
            FLYING,
            MAX
        }

        public enum materialType
        {
            normal,
            zombie
        }

        public STATE state;

        [SerializeField]
        public Material normalMaterial;
        [SerializeField]
        public Material zombieMaterial;

        /// <summary>
        /// When false, SetZombie and SetNormal do nothing and the model keeps its current look.
        /// </summary>
        [SerializeField]
        public bool isChangableModel = true;

        [SerializeField]
        public bool isMovable = true;
        [SerializeField]
        public bool isAnimatable = true;
        /// <summary>
        /// Picks how the look changes: true swaps materials, false shows or hides child parts
        /// through VisibleParts.
        /// </summary>
        [SerializeField]
        public bool useMaterial = true;

        /// <summary>
        /// Name of the one child kept visible in the zombie look when materials are not used.
        /// </summary>
        [SerializeField]
        public string visibleParts;

        /// <summary>
        /// Half-width of the square around the center in which random destinations are chosen.
        /// </summary>
        [SerializeField, Range(0.0f, 100.0f)]
        public float movableRange = 10.0f;

        /// <summary>
        /// Uniform scale TargetSpowner applies in play; collectionBookScale is used instead for
        /// collection-book display.
        /// </summary>
        [SerializeField]
        public float scale = 1.0f;

        [SerializeField]
        public float collectionBookScale = 1.0f;

        protected delegate void OnArraivedAtDestination();
        /// <summary>
        /// Subscribed to SetRandomDestination in Start, so each arrival picks the next wander
        /// point.
        /// </summary>
        protected event OnArraivedAtDestination onArraivedAtDestination;

        protected Vector3 _centerPosition;
        protected Vector3 _targetPosition;
        protected NavMeshAgent _agent;
        protected Vector3 _beforePosition;
        /// <summary>
        /// Consecutive frames the target has stayed within StopDistance on x and z.
        /// </summary>
        int _stopCount = 0;
        // 1フレームでこれ未満しか動かなければ止まっているとみなす
        const float StopDistance = 0.01f;

        /// <summary>
        /// 的を飛ばす
        /// </summary>
        public void Fly()
        {
            this.state = STATE.FLYING;
        }
        /// <summary>
        /// ステートを返す
        /// </summary>
        public bool IsIdle()
        {
            return (STATE.IDLE == this.state);
        }

        /// <summary>
        /// Write-only: only wander destinations read the center.
        /// </summary>
        public Vector3 CenterPosition
        {
            set
            {
                _centerPosition = value;
            }
        }

        public BaseCollectionItem CollectionItem { get; set; }

        // Use this for initialization
        void Start()
        {
            // The agent is cached here; HitAction reads it without a null check, so it needs Start
            // to have run, while HitActionBonus checks first.
            _agent = GetComponent<NavMeshAgent>();
            // The first destination is set before subscribing, so it does not depend on the event.
            SetRandomDestination();
            onArraivedAtDestination += SetRandomDestination;
            if (!isAnimatable)
            {
                var ani = this.gameObject.GetComponentInChildren<Animator>();
                // A speed of zero freezes the animation; CharacterSpown sets isAnimatable to true
                // before Start runs, so spawned characters keep animating.
                ani.speed = 0.0f;
            }
        }

        protected virtual void Update()
        {
            // Unity's Vector3 equality tolerates only tiny differences, so this fires once the
            // agent is effectively at its destination.
            if (this.transform.position == _agent.destination)
            {
                onArraivedAtDestination();
                _stopCount = 0;
            }
            //到着できなかった時用２
            else if ((_beforePosition.x - StopDistance < this.transform.position.x) &&
                          (this.transform.position.x < _beforePosition.x + StopDistance) &&
                      (_beforePosition.z - StopDistance < this.transform.position.z) &&
                          (this.transform.position.z < _beforePosition.z + StopDistance))
            {
                // Height is ignored; for example a move from x 5.000 to 5.005 with no z change
                // counts as stopped.
                _stopCount++;
                // Eleven stalled frames in a row count as arriving, so a stuck target re-rolls its
                // destination.
                if (_stopCount > 10)
                {
                    onArraivedAtDestination();
                    _stopCount = 0;
                }
            }
            // Stored every frame so the stall check compares against the previous frame only.
            _beforePosition = this.transform.position;
        }

        protected virtual void SetRandomDestination()
        {
            // Example: center (0, 0, 0) with range 10 gives x and z each between -10 and 10; y
            // stays at the center's height.
            var x = _centerPosition.x + Random.Range(-movableRange, movableRange);
            var z = _centerPosition.z + Random.Range(-movableRange, movableRange);
            _targetPosition = new Vector3(x, _centerPosition.y, z);
            SetDestination(_targetPosition);
        }

        void SetDestination(Vector3 destination)
        {
            // The destination is changed only for a movable target whose agent is enabled and
            // whose current path is not invalid; otherwise the agent keeps its old destination.
            if (this.isMovable
                && _agent.enabled
                && _agent.pathStatus != NavMeshPathStatus.PathInvalid)
            {
                _agent.destination = destination;
            }
        }

        public virtual void HitAction(Vector3 exposionPosition)
        {
            // After a hit the agent is disabled, so this guard makes a second hit do nothing.
            if (_agent.enabled == false) return;

            _agent.enabled = false;
            GetComponent<Rigidbody>().isKinematic = false;
            GetComponent<Rigidbody>().useGravity = true;
            // The blast origin sits 20 units below the hit point with a radius of 40, so the body
            // is thrown mostly upward.
            GetComponent<Rigidbody>().AddExplosionForce(1000, exposionPosition + Vector3.down * 20f, 40);
            AudioManager.PlaySFX(109);
            var ts = this.GetComponent<TweenScale>();
            ts.duration = 2f;
            ts.from = new Vector3(1, 1, 1);
            // Shrinks from full size to 1 percent over two seconds, then OnEndTweenerScale hides
            // and destroys the object.
            ts.to = new Vector3(0.01f, 0.01f, 0.01f);
            ts.OnFinished.AddListener(OnEndTweenerScale);
            ts.PlayForward();
            // A hit target no longer counts as idle for CountEnemyIdle.
            this.state = STATE.FLYING;

            SingletonMonoBehaviour<BaseInGameSceneManager>.Instance.OnHitTarget(CollectionItem);
        }

        public void OnEndTweenerScale()
        {
            // Hidden at once, but the object stays a child of its holder for one more second until
            // Destroy runs.
            this.gameObject.SetActive(false);
            Destroy(this.gameObject, 1f);
		}

        public void SetMaterial(materialType type)
        {
            // A skinned renderer is preferred and a plain mesh renderer is the fallback; only the
            // first one found is changed, and with neither nothing happens.
            var renderer = this.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
            if (renderer != null)
            {
                if (type == materialType.normal)
                {
                    renderer.material = this.normalMaterial;
                }
                else
                {
                    renderer.material = this.zombieMaterial;
                }
            }
            else
            {
                var meshRenderer = this.gameObject.GetComponentInChildren<MeshRenderer>();
                if (meshRenderer != null)
                {
                    if (type == materialType.normal)
                    {
                        meshRenderer.material = this.normalMaterial;
                    }
                    else
                    {
                        meshRenderer.material = this.zombieMaterial;
                    }
                }
            }
        }

        /// <summary>
        /// ボーナス被弾
        /// </summary>
        public void HitActionBonus(Vector3 exposionPosition)
        {
            // Guards a call made before Start has cached the agent.
            if (_agent == null)
            {
                Debug.LogError("TargetController.HitActionBonus:_agent is null");
                return;
            }
            if (_agent.enabled == false) return;

            // Unlike HitAction, this leaves gravity and state alone and uses the tween's own from
            // and to values with no finish listener.
            _agent.enabled = false;
            GetComponent<Rigidbody>().isKinematic = false;
            AudioManager.PlaySFX(109);
            // Twice the force of a normal hit, from 10 units below the hit point.
            GetComponent<Rigidbody>().AddExplosionForce(2000, exposionPosition + Vector3.down * 10f, 40);
            var ts = this.GetComponent<TweenScale>();
            ts.duration = 1f;
            ts.PlayForward();

            // Bonus hits go to a separate scene-manager callback from normal hits.
            SingletonMonoBehaviour<BaseInGameSceneManager>.Instance.OnHitBonusTarget(CollectionItem);
        }

        public void SetZombie()
        {
            if (!isChangableModel) return;
            if (useMaterial)
            {
                this.SetMaterial(materialType.zombie);
            }
            else
            {
                this.VisibleParts(false);
            }

        }

        public void SetNormal()
        {
            if (!isChangableModel) return;

            if (useMaterial)
            {
                this.SetMaterial(materialType.normal);
            }
            else
            {
                this.VisibleParts(true);
            }
        }

        public void VisibleParts(bool isAll)
        {
            // Only the direct children of the first child are toggled.
            var childs = this.transform.GetChild(0);
            foreach (Transform child in childs)
            {
                // Example: children Body and Hat with visibleParts "Body" and isAll false leave
                // only Body active; isAll true shows both.
                if( isAll || child.name == visibleParts )
                {
                    child.gameObject.SetActive(true);
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }
        }

        public void SetMovable(bool movable)
        {
            // Only the flag changes; it is read the next time SetDestination runs.
            this.isMovable = movable;
        }

        public void SetAnimatable(bool animatable)
        {
            // Only the flag changes, and it matters only if set before Start reads it.
            this.isAnimatable = animatable;
        }

        public float GetScale()
        {
            return scale;
        }

        public float GetCollectionBookScale()
        {
            return collectionBookScale;
        }

    }
}
