/*
 * Stage intro popup that shows the stage number and the enemy's name and picture, and mutes music
 * while an intro sound plays. Start fades the scene and fadePanel in, and IsProcess blocks taps
 * until Update has counted 1.5 seconds. OnTouch then calls Close, which fades fadePanel to full
 * alpha. When that tween ends, Close fades the scene out, closes the popup, restarts the GamePlay
 * music at the saved volume and schedules the next-stage text 1.5 seconds later.
 */
using UnityEngine;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.CQCommon.UI;
using UnityEngine.UI;
using jp.co.Fentatro.CQCommon.MasterData;
using jp.co.Fentatro.Momotaro.Common;
using jp.co.Fentatro.Momotaro.Game;
using jp.co.Fentatro.Momotaro.MasterData;

namespace jp.co.Fentatro.Momotaro.UI
{
    public class StageTitlePanel : PopUpViewManager
    {
        [SerializeField]
        public GameObject stageText;

        [SerializeField]
        public GameObject titleText;

        [SerializeField]
        public GameObject image;

        [SerializeField]
        public GameObject fadePanel;

        private float current = 0;
        private bool IsProcess = false;

        private float delay = 1.5f;
        // Use this for initialization
        void Start()
        {
            // This local shadows the timer field of the same name, so the field stays at 0 here.
            int current = SingletonMonoBehaviour<GameLevelManager>.Instance.Level;
            stageText.GetComponent<Text>().text = "Stage:" + current;
            StageItem stageItem = GameDataUtils.GetStageItem( false, false );
            titleText.GetComponent<Text>().text = stageItem.EnemyName + "との戦い";
            image.GetComponent<Image>().sprite = stageItem.LoadEnemy();
            ( (InGameSceneManager)SingletonMonoBehaviour<BaseInGameSceneManager>.Instance ).FadeIn( 0.5f, null );
            TweenAlpha.Tween( fadePanel, 0.5f, 0, () => { } );
            AudioManager.SetVolumeMusic( 0f );
            AudioManager.PlaySFX( 113 );
            IsProcess = true;
        }

        void Update()
        {
            if( current < delay && IsProcess )
            {
                current += Time.deltaTime;
            }
            else
            {
                current = 0;
                IsProcess = false;
            }
        }

        public void OnTouch()
        {
            if( !IsProcess )
            {
                IsProcess = true;
                AudioManager.PlaySFX( 105 );
                Close();
            }
        }
        /// <summary>
        /// Close itself does not check IsProcess, so only calls coming through OnTouch wait for the
        /// delay.
        /// </summary>
        public override void Close()
        {
            TweenAlpha.Tween( fadePanel, 0.5f, 1, 
                () => {
                    ( (InGameSceneManager)SingletonMonoBehaviour<BaseInGameSceneManager>.Instance ).FadeOut( 0.5f, null );
                    base.Close();
                    AudioManager.PlaySound( "GamePlay" );
                    // Music was muted in Start; this restores the volume saved in the story data.
                    AudioManager.SetVolumeMusic( SingletonMonoBehaviour<StoryDataManager>.Instance.Volume );
                    ( (InGameSceneManager)SingletonMonoBehaviour<BaseInGameSceneManager>.Instance ).SetStartNextStageTextForDelay( 1.5f );
                }
            );



        }

    }

}
