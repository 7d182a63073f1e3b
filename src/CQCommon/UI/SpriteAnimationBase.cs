/*
 * Plays a one-shot or looping frame animation on a UI Image, run by a small state machine in
 * Update. Init or Reset puts it into DRAWING with the previous state set to MAX, so the next
 * Update treats DRAWING as newly entered and shows the first sprite. DRAWING picks a sprite from
 * elapsed time; when the frames run out, it either restarts or moves to CLOSE. Entering CLOSE
 * hides the image, calls OnFinish and then on_finish, and marks the animation ended.
 */
using jp.co.Fentatro.CQCommon.Common;
using UnityEngine;

namespace jp.co.Fentatro.CQCommon.UI
{
    public class SpriteAnimationBase : MonoBehaviour
    {
        public delegate void OnFinishDelegate();
        public enum STATE
        {
            WAITING = 0,            // 待機状態
            NONE = 1,               // なし
            DRAWING,                // 露出中
            STOP,                   // ストップ
            CLOSE,                  // クローズ
            END,                    // 終了
            MAX,                    // MAX
        };

        /// <summary>
        /// Update compares these two so that a state's entry steps run once; MAX in m_eStatePre
        /// means no state has been entered yet.
        /// </summary>
        public STATE m_eState;               // 現在のステート
        public STATE m_eStatePre;            // 前回のステート

        public UnityEngine.UI.Image image;    // 表示する画像

        public float interval = 1.0f;               // 次の待機時間
        public Sprite[] sprites;            // 画像の配列

        [SerializeField]
        private bool isLoop;        // ループするかどうか
        /// <summary>
        /// With isLoop set, a negative count loops forever and a count n plays the sequence n + 1
        /// times; without isLoop it plays once.
        /// </summary>
        [SerializeField]
        private int loopCount;      // ループ回数

        // 内部パラメータ
        protected SpriteRenderer render;     // レンダラー
        protected float elapsedTime;        // 経過時間
        protected bool isEnd;               // アニメーション終了フラグ
        protected int count;                // ループカウント

        // コールバック
        public OnFinishDelegate OnFinish;

        // 必ずdelegate  IAnimation.Play()から呼び出してほしい
        public void Init()
        {
            m_eState = STATE.DRAWING;
            m_eStatePre = STATE.MAX;

            Reset();
        }

        // リセット（再エントリ）
        public virtual void Reset()
        {
            elapsedTime = 0.0f;
            isEnd = false;

            image.enabled = false;
            count = 0;

            m_eState = STATE.DRAWING;
            // Resetting the previous state forces the DRAWING entry steps to run again, even if
            // the state was already DRAWING.
            m_eStatePre = STATE.MAX;
        }

        // 強制終了（OnFinishを呼び出さないので使用には注意）
        public void Close()
        {
            // Takes effect on the next Update, which runs the CLOSE entry steps.
            m_eState = STATE.CLOSE;
        }

        void Update()
        {
            bool isChange = false;  // ステート変更フラグ

            // ステートが変わっていたら、ステート変更処理をする
            if( m_eStatePre != m_eState )
            {
                m_eStatePre = m_eState;
                isChange = true;
            }

            switch( m_eState )
            {
                // 描画ステート
            case STATE.DRAWING:
                if( isChange )
                {   // ステート変更処理
                    image.sprite = sprites[0];

                    if( !image.enabled )
                    {
                        image.enabled = true;
                    }
                }

                if( isEnd )
                {   // アニメーションが終わっていたら、描画を終わる
                    image.enabled = false;
                    break;
                }
                elapsedTime += Time.deltaTime;
                // Frame number from time: with interval 1.0 and 2.3 s elapsed, index is 2 and
                // sprites[1] shows. Index 0 and 1 both show sprites[0], so the first frame stays
                // up for two intervals.
                int index = (int)(elapsedTime / interval);

                // 画像の切り替え
                if( 0 < index && index <= sprites.Length )
                {
                    image.sprite = sprites[index - 1];
                }

                // 最後まで切り替わったら
                if( sprites.Length < index )
                {
                    // Reached once index passes the last frame, that is, after (sprites.Length +
                    // 1) intervals.
                    bool isNext = false;

                    if( loopCount < 0 && isLoop )
                    {   // 無限にループの設定だったら
                        isNext = true;
                    }
                    else if( count < loopCount && isLoop )
                    {   // 回数指定してループの設定だったら
                        isNext = true;
                        count++;
                    }
                    else
                    {
                        m_eState = STATE.CLOSE;
                    }

                    if( isNext )
                    {   // ループする場合はカウントを初期化
                        // Restarting the clock leaves the last sprite showing until index reaches
                        // 1 again, since the state is unchanged and no entry step runs.
                        elapsedTime = 0.0f;
                    }
                }
                break;

                // ストップステート
            case STATE.STOP:
                // STOP does not advance elapsedTime, so the current sprite stays until the state
                // changes.
                if( isChange )
                {   // ステート変更処理
                }
                break;

                // 終了ステート
            case STATE.CLOSE:
                if( isChange )
                {   // ステート変更処理
                    image.sprite = null;
                    image.enabled = false;

                    // 終了コールバック
                    if( OnFinish != null )
                    {
                        OnFinish();
                    }
					
                    // 終了コールバック（継承用）
                    on_finish();

                    isEnd = true;
                }
                break;

            case STATE.END:
                break;

            case STATE.MAX:
                break;
            }
        }

        // 終了時に呼ばれるオーバーライド可能な関数
        public virtual void on_finish()
        {

        }

        // アニメーションが終了しているか
        public bool IsAnimation()
        {
            // True while the animation has not ended; only Reset or Init clears isEnd.
            return !isEnd;
        }

        // ループアニメーションにしたい場合
        public void SetLoop( bool _bFlag, int _iCount )
        {
            isLoop = _bFlag;        // ループするかどうか
            loopCount = _iCount;    // ループ回数
        }
    }
}
