/*
 * Stage-clear popup that names and shows the defeated enemy and mutes music while a clear sound
 * plays. It holds back the OK button for a two-second delay: Update counts the delay while
 * IsProcess is set, then reveals the button. Close only acts once the delay has passed, fading
 * fadePanel in before closing the base popup.
 */
using UnityEngine;
using UnityEngine.UI;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.CQCommon.MasterData;
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.Momotaro.Common;
using jp.co.Fentatro.Momotaro.Game;
using jp.co.Fentatro.Momotaro.MasterData;

namespace jp.co.Fentatro.Momotaro.UI
{
    public class StageClearPanel : ClearInfomation
    {
        [SerializeField]
        private Text clearInfo;

        [SerializeField]
        public GameObject message;

        [SerializeField]
        public GameObject image;

        [SerializeField]
        public GameObject fadePanel;

        [SerializeField]
        public GameObject okButton;

        private float current = 0;
        private bool IsProcess = false;

        private float delay = 2.0f;

        void Awake()
        {
            // Cleared in Awake so no placeholder text shows before Start fills in the localized
            // text.
            clearInfo.text = string.Empty;
        }

        private void Start()
        {
            AudioManager.SetVolumeMusic( 0f );
            AudioManager.PlaySFX( 110 );
            BaseLanguageMaster language = SingletonMonoBehaviour<MasterDataManager>.Instance.Language;

            clearInfo.text = language.getText( "clear_infomation" );

            StageItem stageItem = GameDataUtils.GetStageItem( true, false );
            message.GetComponent<Text>().text = stageItem.EnemyName + "を倒した！";
            image.GetComponent<Image>().sprite = stageItem.LoadEnemy();
            IsProcess = true;
            okButton.SetActive( false );
        }

        private void Update()
        {
            if( current < delay && IsProcess )
            {
                current += Time.deltaTime;
            }
            else
            {
                // This branch runs on every frame after the delay, keeping current at 0 and the
                // button shown.
                current = 0;
                IsProcess = false;
                okButton.SetActive( true );
            }
        }
        public override void Close()
        {
            if( !IsProcess )
            {
                // Setting IsProcess first blocks repeated Close calls while the 0.5 second fade to
                // full alpha runs.
                IsProcess = true;
                TweenAlpha.Tween( fadePanel, 0.5f, 1, 
                    () => { base.Close(); }
                );

            }
        }


    }

}
