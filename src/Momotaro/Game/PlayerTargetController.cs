/*
 * Drives the player's sprite target. Start caches the current sprite, and ChangeImage swaps in
 * attackedImage and schedules a restore one second later. A frame timer clears IsWaiting once
 * attackDelay seconds have passed, and ResetDelay opens that waiting window by setting IsWaiting
 * and zeroing the elapsed time.
 */
using UnityEngine;
using UnityEngine.UI;

namespace jp.co.Fentatro.Momotaro.Game
{
    /// <summary>
    /// プレイヤー用のターゲット操作（ヒット時のアクセサリ追加制御）
    /// </summary>
    public class PlayerTargetController : ExTargetController
    {
        public TweenScale ts;

        // 攻撃対象（画像差し替え用）
        public GameObject target;

        private Sprite mainImage;

        /// <summary>
        /// 攻撃の遅延
        /// </summary>
        private float attackDelay = 1.5f;
        /// <summary>
        /// 攻撃の経過時間
        /// </summary>
        private float attackElapsed = 0.0f;

        public bool IsWaiting { get; set; }

        // Use this for initialization
        void Start()
        {
            mainImage = GetComponent<SpriteRenderer>().sprite;
        }

        // Update is called once per frame
        void Update()
        {
            this.attackElapsed += Time.deltaTime;
            // Runs every frame whether or not IsWaiting is set. Because ResetDelay zeroes the
            // count, IsWaiting stays true for at least the 1.5 second delay after each ResetDelay.
            if (this.attackDelay <= this.attackElapsed)
            {
                this.attackElapsed   = 0.0f;
                this.IsWaiting       = false;
            }
        }

        /// <summary>
        /// アクセサリ追加時の処理。
        /// AccessorySnapではオーバーライドして制御
        /// </summary>
        /// <param name="exposionPosition">Exposion position.</param>
        public override void HitAction(Vector3 exposionPosition)
        {
        }

        public void ChangeImage()
        {
            GetComponent<SpriteRenderer>().sprite = attackedImage;
            // Invoke finds ChangeMainImage by its name string, so renaming that method quietly
            // stops the sprite from being restored.
            Invoke("ChangeMainImage", 1);
        }

        public void ChangeMainImage()
        {
            GetComponent<SpriteRenderer>().sprite = mainImage;
        }

        public void ResetDelay()
        {
            this.attackElapsed = 0.0f;
            this.IsWaiting     = true;
        }
    }
}
