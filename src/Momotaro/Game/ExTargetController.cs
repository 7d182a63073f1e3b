/*
 * An enemy target that wanders around its center and needs two hits to remove. Start picks a
 * random destination and adds SetRandomDestination to the arrival event, so each arrival picks
 * another destination. HitAction ignores hits while the player controller is waiting. The first
 * hit stops wandering, swaps the sprite and moves the player beside the explosion. The second hit
 * sets itself as the player's target, and its tween names Remove. Remove pushes the target off
 * screen with a tween naming RemoveFinish, which grants experience, shows tutorial or progress
 * text, lowers the enemy count and destroys the object.
 */
using UnityEngine;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.Momotaro.Common;
using UnityEngine.Events;
using UnityEngine.UI;

namespace jp.co.Fentatro.Momotaro.Game
{
    public class ExTargetController : TargetController
    {
        [SerializeField]
        public Sprite attackedImage;

        /// <summary>
        /// Marks whether the first hit has happened, and each instance starts unhit.
        /// </summary>
        private bool firstAttack = false;
        
        //倒した時に貰える経験値を決める所
        private int exp = 3;
        // Use this for initialization
        void Start()
        {
            SetRandomDestination();

            // Subscribed once here and never removed, so wandering continues until the object is
            // destroyed.
            onArraivedAtDestination += new OnArraivedAtDestination(this.SetRandomDestination);
        }

        // Update is called once per frame
        void Update()
        {

        }

        protected override void SetRandomDestination()
        {
            // Each axis gets an offset in ±movableRange, and z keeps the center's value. With
            // center (0,0) and range 10, x and y both land in [-10, 10].
            float x = _centerPosition.x + Random.Range(-movableRange, movableRange);
            float y = _centerPosition.y + Random.Range(-movableRange, movableRange);
            this._targetPosition = new Vector3(x, y, _centerPosition.z);

            // The tween is named with this object's name, which lets HitAction stop it through
            // iTween.StopByName.
            TweenUtils.Move(this.gameObject, _targetPosition, 16f, "SetRandomDestination", name, false);
        }

        public override void HitAction(Vector3 exposionPosition)
        {
            var player = GameObject.FindGameObjectWithTag("Player");
            PlayerTargetController pc = player.GetComponent<PlayerTargetController>();

            //1フレーム待機中なら暴発に対する処理を行わない
            if (pc.IsWaiting)
            {
                // A hit during the wait is dropped before any state changes, so firstAttack stays
                // as it was.
                Debug.Log("IsWaiting");
                return;
            }

            //吸い込み完了までの処理を無視する
            pc.ResetDelay();
            Debug.Log("Hit!!");

            //吸い込み処理(カメラを爆発地点の左側に移動させ、吸い込む)
            Vector3 sucksPosition = new Vector3(exposionPosition.x + 20, exposionPosition.y, exposionPosition.z);
            // Movement is 20 units along +x from the explosion: (5,3,0) gives (25,3,0).
            if (!firstAttack)
            {
                
                // Stops the wandering tween by the name used in SetRandomDestination.
                iTween.StopByName(this.gameObject, name);
                pc.ChangeImage();
                TweenUtils.Move(player, sucksPosition, 100f);
                firstAttack = true;
                GetComponent<SpriteRenderer>().sprite = attackedImage;
                AudioManager.PlaySFX(103);
            }
            else
            {
                pc.ChangeImage();
                // Sets the player's target before the move so Remove can find which object to push
                // away.
                pc.target = this.gameObject;
                AudioManager.PlaySFX(104);
                // A MissingReferenceException is swallowed if an object involved is destroyed
                // during the call.
                try
                {
                    TweenUtils.Move(player, sucksPosition, 100, "Remove");
                }
                catch (MissingReferenceException e)
                {
                    //do nothing..
                }
            }
                
        }

        void Remove()
        {
            //やや斜め下(45度ぐらい)に少しずつずらして画面外に全て持っていく
            var addX = 100;
            var addY = 100;
            // An axis below 75 moves −200, otherwise +100. A position of (50,120) gives an offset
            // of (−200, +100).
            if (transform.position.x < 75)
            {
                addX = -200;
            }
            if (transform.position.y < 75)
            {
                addY = -200;
            }
            PlayerTargetController pc;
            try
            {
                pc = GetComponent<PlayerTargetController>();
                Vector3 pos = pc.target.transform.position;
                Vector3 removePosition = new Vector3(pos.x + addX, pos.y + addY, pos.z);
                ((InGameSceneManager)SingletonMonoBehaviour<BaseInGameSceneManager>.Instance).SaveQuitTime();
                // Reads PlayerTargetController from the object running Remove and pushes its
                // target, not necessarily this object.
                TweenUtils.Move(pc.target, removePosition, 300, "RemoveFinish");
            }

            catch (MissingReferenceException e)
            {
            }
        }

        

        public void RemoveFinish()
        {
            var sceneManager = (InGameSceneManager)SingletonMonoBehaviour<BaseInGameSceneManager>.Instance;
            if (SingletonMonoBehaviour<StoryDataManager>.Instance.UsedRedIncense)
            {
                // Red incense doubles the base 3 to 6.
                exp *= 2;
            }

            SingletonMonoBehaviour<GameLevelManager>.Instance.AddExp(exp);
            SingletonMonoBehaviour<BaseInGameSceneManager>.Instance.AddExpGaugeTargetExp(exp);

            // In the tutorial, the first kill shows the one-enemy text and records FirstKill. A
            // later kill while CurrentCharacterCount is 1, meaning the last enemy, shows the
            // incense guidance.
            if (SingletonMonoBehaviour<StoryDataManager>.Instance.IsTutorial)
            {
                if (!SingletonMonoBehaviour<StoryDataManager>.Instance.FirstKill)
                {
                    sceneManager.SetKillOneEnemyText();

                    SingletonMonoBehaviour<StoryDataManager>.Instance.FirstKill = true;
                }
                else if (SingletonMonoBehaviour<StoryDataManager>.Instance.CurrentCharacterCount == 1)
                {
                    sceneManager.SetTutorialIncense();
                }
            }
            else if (SingletonMonoBehaviour<GameLevelManager>.Instance.MaxExp / 2 <= SingletonMonoBehaviour<GameLevelManager>.Instance.CurrentExp)
            {
                // Shown once CurrentExp reaches half of MaxExp, using integer division: MaxExp 25
                // gives a threshold of 12.
                sceneManager.SetHalfExpText();
            }
            // Decremented after the checks, so the check above sees the count before this kill.
            SingletonMonoBehaviour<StoryDataManager>.Instance.CurrentCharacterCount--;
            // Destruction waits 1 second.
            Destroy(this.gameObject, 1f);
        }
    }
}
