/*
 * Settings tab that turns sound on or off with a slider used as a mute switch, and opens three
 * fixed web pages in the device browser. Start places the slider from the saved volume in the
 * shared story data manager. ChangeVolume writes the chosen volume to the audio manager and to the
 * saved data. Both rely on the same inverted mapping, where a slider value of 0 means sound on.
 */
using UnityEngine;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.CQCommon.MasterData;
using UnityEngine.UI;
using jp.co.Fentatro.Momotaro.Game;
using jp.co.Fentatro.Momotaro.Common;

namespace jp.co.Fentatro.Momotaro.UI
{
    public class SettingTabPage : MonoBehaviour
    {
        [SerializeField]
        public GameObject infoPanel;

        private Slider slider;

        void Start ()
        {
            // A slider at 1 means muted. A saved volume of exactly 0 puts the slider at 1, and any
            // other saved volume, such as 0.5, puts it at 0.
            slider = GetComponentInChildren<Slider>();
            if( SingletonMonoBehaviour<StoryDataManager>.Instance.Volume == 0.0f )
            {
                slider.value = 1.0f;
            }
            else
            {
                slider.value = 0.0f;
            }
        }

        // Update is called once per frame
        void Update ()
        {

        }

        public void OnClickTerms()
        {
            Application.OpenURL( "https://studio.example/products/momotaro/term" );
        }

        public void OnClickPolicy()
        {
            Application.OpenURL( "https://studio.example/products/momotaro/policy" );
        }

        public void OnClickTrade()
        {
            Application.OpenURL( "https://studio.example/products/momotaro/transactionlaw" );
        }

        public void ChangeVolume()
        {
            // Only a slider value of exactly 0 turns sound on at full volume; any other value,
            // such as a partway 0.4, mutes. Both branches save at once so the choice persists.
            if (slider.value == 0.0f)
            {
                AudioManager.SetVolume(1.0f);
                SingletonMonoBehaviour<StoryDataManager>.Instance.Volume = 1.0f;
                SingletonMonoBehaviour<StoryDataManager>.Instance.SaveData();
            }
            else
            {
                AudioManager.SetVolume(0.0f);
                SingletonMonoBehaviour<StoryDataManager>.Instance.Volume = 0.0f;
                SingletonMonoBehaviour<StoryDataManager>.Instance.SaveData();
            }

        }

    }
}
