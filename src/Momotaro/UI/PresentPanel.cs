/*
 * Gives a reward for watching an ad movie. OnClickPlay mutes the volume and asks the scene manager
 * to play the movie, with PlayEnd and PlayFailed as callbacks. Each callback ends in Close, which
 * restores the volume and finishes the tutorial step if it is still pending.
 */
using UnityEngine;
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.CQCommon.Common;
using UnityEngine.UI;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.Momotaro.Game;
using UnityEngine.Events;

namespace jp.co.Fentatro.Momotaro.UI{
	public class PresentPanel : PopUpViewManager {
        [SerializeField]
        private GameObject panel;
        [SerializeField]
        private GameObject movieMaxPanel;
		
		// Use this for initialization
		void Start () {
	    
		}
	
		
		// Update is called once per frame
		void Update () {
		}

        public void OnClickPlay()
        {
            AudioManager.PlaySFX(105);
            StoryDataManager.Instance.MuteVolume();
            ((InGameSceneManager)BaseInGameSceneManager.Instance).PlayAdMovie(PlayEnd, PlayFailed);
        }

        public void PlayEnd()
        {
            GameObject notice = OverlayManager.Instance.AddItem(panel);
            var incenses = StoryDataManager.Instance.StockIncense;
            // The reward is one blue incense (stock key 0), added to the shared dictionary in
            // StoryDataManager.
            incenses[0] = incenses[0] + 1;
            // The tutorial flag is cleared here, so the same check in Close does nothing
            // afterwards.
            if (StoryDataManager.Instance.IsTutorial)
            {
                ((InGameSceneManager)BaseInGameSceneManager.Instance).SetIncenseInfoText();
                StoryDataManager.Instance.IsTutorial = false;
            }
            this.Close();
        }

        public void PlayFailed()
        {
            // Shown as an OK-only notice saying the viewing limit was reached or an error
            // occurred.
            var notice = OverlayManager.Instance.AddItem(movieMaxPanel);
            var noticePanel = notice.GetComponent<NoticePanel>();
            noticePanel.SetMessage("動画を見る回数が上限に達したか、\nエラーが発生しました。\nしばらく経ってから動画を\n再生してください。");
            noticePanel.IsOkOnly = true;
            this.Close();
        }

        public override void Close()
        {
            if (StoryDataManager.Instance.IsTutorial)
            {
                ((InGameSceneManager)BaseInGameSceneManager.Instance).SetIncenseInfoText();
                StoryDataManager.Instance.IsTutorial = false;
            }
            // Undoes the MuteVolume from OnClickPlay on every close path.
            StoryDataManager.Instance.ResetVolume();
            base.Close();
        }
	}

}
