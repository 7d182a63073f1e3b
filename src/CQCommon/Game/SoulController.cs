/*
 * Moves an object from where it spawns to a target transform and destroys it on arrival or after a
 * timeout. For the first second it drifts upward; after that it turns toward the target at a
 * growing slerp rate, flies forward at a fixed speed without dropping below a minimum height, and
 * plays a sound effect once. onTarget fires both on arrival and on the ten-second timeout, so
 * listeners receive the same signal for either. SetTarget has to be called before movement starts;
 * without a target, Update only counts time until the timeout.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Notification;

namespace jp.co.Fentatro.CQCommon.Game
{
    /// <summary>
    /// 魂の挙動を制御するスクリプト
    /// </summary>
    public class SoulController : MonoBehaviour
    {
        protected static readonly float SPEED = 50f;
        protected static readonly float WAIT_TIME = 1f;
        protected static readonly float EULER_ADD = 0.1f;
        protected static readonly float EULER_MAX = 1f;
        protected static readonly float LOWER_POSITION_Y = 1.5f;
        protected static readonly float TIME_LIMIT = 10f;

        protected Transform _target;//向かう先のターゲット

        protected float _interval;//時間経過を管理

        protected bool _audio;//オーディオ鳴らさない用のフラグ

        [SerializeField][Range(0,100)]
        protected float DESTROY_DISTANCE = 1.5f;//ターゲットを認識する範囲

        protected float _euler = 0.01f;//ターゲットへ向く補間率

        //ターゲット通知イベント
        [System.Serializable]
        public class OnTargetEvent : UnityEvent { }
        [FormerlySerializedAs("OnTarget")]
        [SerializeField]
        protected OnTargetEvent onTarget = new OnTargetEvent();

        public OnTargetEvent OnTarget
        {
            get
            {
                return onTarget;
            }
            set
            {
                onTarget = value;
            }
        }

        protected virtual void Start()
        {
            _interval = 0;
            _euler = 0.01f;
            _audio = false;
        }

        protected virtual void Update()
        {
            _interval += Time.deltaTime;

            // TIME_LIMIT経過で魂が消滅する（ターゲット未到達）
            if(_interval > TIME_LIMIT)
            {
                // The timeout fires onTarget just like an arrival does, before the object is
                // destroyed.
                onTarget.Invoke();
                Destroy(gameObject);
                return;
            }

            if (_target == null){
                Debug.Log("_target position is not set");
                return;
            }

            if(_interval > WAIT_TIME){
                // _euler starts at 0.01 and grows by 0.1 per frame, so after ten frames of flight
                // it reaches the cap of 1 and the object faces the target fully each frame; the
                // growth is per frame, not per second.
                transform.rotation = Quaternion.Slerp(transform.rotation , Quaternion.LookRotation(_target.position - transform.position) , _euler);
                transform.position += transform.forward * SPEED * Time.deltaTime;
                _euler += EULER_ADD;
                if(_euler >= EULER_MAX) _euler = EULER_MAX;
                Vector3 pos;
                pos = transform.position;
                if(pos.y <= LOWER_POSITION_Y)
                {
                    // Flight is kept at or above LOWER_POSITION_Y by snapping the height back up.
                    pos.y = LOWER_POSITION_Y;
                    transform.position = pos;
                }
                if(_audio == false){
                    AudioManager.PlaySFX(112);
                    _audio = true;
                }
            }
            else{
                transform.position += Vector3.up*Time.deltaTime;
            }

            Vector3 targetHorizontalPos;
            // The object's own height is replaced with the target's, so only horizontal distance
            // decides arrival.
            targetHorizontalPos = new Vector3(transform.position.x , _target.position.y , transform.position.z);
            //targetとの距離
            float target_dist = Vector3.Distance(_target.position , targetHorizontalPos);

            // Arrival is within DESTROY_DISTANCE horizontally, whatever the height difference.
            if(target_dist <= DESTROY_DISTANCE){
                if(onTarget != null)
                {
                    onTarget.Invoke();
                }
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// 魂を吸収するターゲットを設定する
        /// </summary>
        /// <param name="transform"></param>
        public void SetTarget(Transform transform)
        {
            _target = transform;
        }
    }
}
