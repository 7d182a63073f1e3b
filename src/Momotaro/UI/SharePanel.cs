/*
 * Popup that posts a fixed image from the app's persistent data folder to one of three social
 * networks and reports the outcome. Each share button starts the post with OnResult as its
 * callback and closes the panel right away. Close in turn requests an interstitial ad after the
 * base popup closes. OnResult runs when the share finishes and adds a notice built from infoPanel
 * to the overlay for each outcome, granting a reward only on success.
 */
using UnityEngine;
using System.Collections.Generic;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.CQCommon.MasterData;
using UnityEngine.UI;
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.Momotaro.Game;
using jp.co.Fentatro.Momotaro.MasterData;

namespace jp.co.Fentatro.Momotaro.UI
{
	public class SharePanel : PopUpViewManager
	{
        [SerializeField]
        protected GameObject infoPanel;

        public string ShareImagePath{ get; set; }

        // Use this for initialization
        void Start ()
		{

        }

        // Update is called once per frame
        void Update ()
        {
        }

        /// <summary>
        /// Looks up the ad helper object by name on each call. If no such object is in the scene,
        /// no ad is requested and nothing fails.
        /// </summary>
        public void ShowInterAd()
        {

            GameObject adfurikun = GameObject.Find("AdfurikunUtility");
            if (adfurikun != null)
            {
                AdfurikunUtility Adf = adfurikun.GetComponent<AdfurikunUtility>();
                Adf.showIntersAd(adfurikun, 0);
            }
        }

        public void OnClickTWShare()
        {
            // Close is called right after the share starts, so the panel closes and the ad is
            // requested without waiting for OnResult.
            ShareManager.TWShare(Application.persistentDataPath + "/sns_momotaro.png", OnResult);
            Close();
        }

        public void OnClickFBShare()
        {
            ShareManager.FBShare(Application.persistentDataPath + "/sns_momotaro.png", OnResult);
            Close();
        }

        public void OnClickLINEShare()
        {
            ShareManager.LINEShare(Application.persistentDataPath + "/sns_momotaro.png", OnResult);
            Close();
        }

        public void OnResult(SWorker.SocialWorkerResult res)
        {
            Debug.Log("Share Status" + res);
            switch (res)
            {
                case SWorker.SocialWorkerResult.Success:
                    Debug.Log("Share Success" + SingletonMonoBehaviour<StoryDataManager>.Instance.StockIncense[0]);
                    AudioManager.PlaySFX(105);
                    // Success adds 3 to the stock under key 0 of StockIncense, so a stock of 2
                    // becomes 5, and marks the share as done. The dictionary must already hold key
                    // 0, or the indexer throws.
                    Dictionary<int, int> items = SingletonMonoBehaviour<StoryDataManager>.Instance.StockIncense;
                    items[0] = items[0] + 3;
                    Debug.Log("Add Item" + SingletonMonoBehaviour<StoryDataManager>.Instance.StockIncense[0]);
                    SingletonMonoBehaviour<StoryDataManager>.Instance.IsShare = true;
                    // Each outcome builds its own notice from the same infoPanel prefab and makes
                    // it OK-only, so the player can only dismiss it.
                    GameObject successNotice = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(infoPanel);
                    NoticePanel successPanel = successNotice.GetComponent<NoticePanel>();
                    successPanel.SetMessage("シェアに成功しました");
                    successPanel.IsOkOnly = true;
                    break;
                case SWorker.SocialWorkerResult.NotAvailable:
                    GameObject notAvailableNotice = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(infoPanel);
                    NoticePanel notAvailablePanel = notAvailableNotice.GetComponent<NoticePanel>();
                    notAvailablePanel.SetMessage("対象のSNSアプリが\nインストールされていません。");
                    notAvailablePanel.IsOkOnly = true;
                    break;

                case SWorker.SocialWorkerResult.Error:
                    GameObject errorNotice = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(infoPanel);
                    NoticePanel errorPanel = errorNotice.GetComponent<NoticePanel>();
                    errorPanel.SetMessage("シェアに失敗しました。");
                    errorPanel.IsOkOnly = true;
                    break;

                case SWorker.SocialWorkerResult.Cancel:
                    GameObject cancelNotice = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(infoPanel);
                    NoticePanel cancelPanel = cancelNotice.GetComponent<NoticePanel>();
                    cancelPanel.SetMessage("投稿がキャンセルされました。");
                    cancelPanel.IsOkOnly = true;
                    break;
            }

        }

        /// <summary>
        /// The base close runs first, then the ad request, so every share button and any other
        /// close path also triggers an ad.
        /// </summary>
        public override void Close()
        {
            base.Close();
            ShowInterAd();
        }

    }

}
