/*
 * Drives the share buttons and sends share posts to Twitter, Facebook and LINE through the shared
 * SocialSharer instance. Each Send method logs an analytics event under the serialized point
 * label, installs this component's done and cancel handlers on SocialSharer, and then starts the
 * share. The handlers forward to public delegates that callers set. The banner methods pick a
 * spawnable enemy and share its image. For Facebook and LINE, the character is captured first, and
 * the share starts only in the capture callback.
 */
using jp.co.Fentatro.CQCommon.Analytics;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.CQCommon.Social;
using UnityEngine;

namespace jp.co.Fentatro.CQCommon.UI
{
   public class SocialSharerManager : MonoBehaviour
   {
      public delegate void DelegateDone();
      public delegate void DelegateCancel();
      [SerializeField]
      private GameObject line;
      [SerializeField]
      private GameObject twitter;
      [SerializeField]
      private GameObject facebook;

      [SerializeField]
      private string point;

      public DelegateDone twitterDone;
      public DelegateCancel twitterCancel;
      public DelegateDone facebookDone;
      public DelegateCancel facebookCancel;
      public DelegateDone lineDone;
      public DelegateCancel lineCancel;

      private void Awake()
      {
         // The Facebook button starts hidden, and neither button-toggle method touches it.
         if(facebook != null)
         facebook.SetActive(false);
      }

      public void EnableSupportedButton()
      {
         // Both toggles expect each assigned button object to carry a Button component.
         if (line != null)
         {
            var button = line.GetComponent<UnityEngine.UI.Button>();
            button.interactable = true;
         }
         if (twitter != null)
         {
            var button = twitter.GetComponent<UnityEngine.UI.Button>();
            button.interactable = true;
         }
      }

      public void DisableSupportedButton()
      {
         if (line != null)
         {
            var button = line.GetComponent<UnityEngine.UI.Button>();
            button.interactable = false;
         }
         if (twitter != null)
         {
            var button = twitter.GetComponent<UnityEngine.UI.Button>();
            button.interactable = false;
         }
      }
      


      public void SendTwitterShareBanner()
      {
         // Twitter shares the stored image path for the item directly, with no capture step.
         BaseCollectionItem collectionItem = CollectItemManager.Instance.GetSpownableEnemy();
         var path = SingletonInitializer.Instance.ResourceManager.GetSNSPath(collectionItem.Id);
         SendTwitter(MasterDataManager.Instance.Language.getText("twitter_share_banner"), null, path);
      }


      public void SendFacebookShareBanner()
      {
         BaseCollectionItem collectionItem = CollectItemManager.Instance.GetSpownableEnemy();
         // The share runs inside the capture callback, so the capture path is read only after
         // Capture reports back.
         CharacterCapture.Instance.Capture(collectionItem, () =>
         {
            var path = SingletonInitializer.Instance.ResourceManager.GetCollectionItemCapturePath(collectionItem.Id, collectionItem.IsCompleteItem());
            SendFacebook(MasterDataManager.Instance.Language.getText("facebook_share_banner"), null, path);
         });
      }

      public void SendLineShareBanner()
      {
         BaseCollectionItem collectionItem = CollectItemManager.Instance.GetSpownableEnemy();
         CharacterCapture.Instance.Capture(collectionItem, () =>
         {
            var path = SingletonInitializer.Instance.ResourceManager.GetCollectionItemCapturePath(collectionItem.Id, collectionItem.IsCompleteItem());
            SendLine(MasterDataManager.Instance.Language.getText("line_share_banner"), null, path);
         });
      }

      public void SendTwitter(string text, string url = null, string imagePath = null)
      {
         // The event category is the serialized point, so each placement of this component reports
         // under its own label.
         CGoogleAnalytics.Instance.Tracking(point, "twitter", "button", 0);

         // SocialSharer holds a single done and cancel pair, so each send replaces the handlers of
         // any earlier send; results go to the platform sent last.
         SocialSharer.Instance.done = CBTwitterDone;
         SocialSharer.Instance.cancel = CBTwitterCancel;

         // All three platforms go through Tweet, chosen by SocialType.
         SocialSharer.Instance.Tweet(SocialType.TWITTER, text, url, imagePath);
      }

      public void SendFacebook(string text, string url = null, string imagePath = null)
      {
         CGoogleAnalytics.Instance.Tracking(point, "facebook", "button", 0);

         SocialSharer.Instance.done = CBFacebookDone;
         SocialSharer.Instance.cancel = CBFacebookCancel;

         SocialSharer.Instance.Tweet(SocialType.FACEBOOK, text, url, imagePath);
      }

      public void SendLine(string text, string url = null, string imagePath = null)
      {
         CGoogleAnalytics.Instance.Tracking(point, "line", "button", 0);

         SocialSharer.Instance.done = CBLineDone;
         SocialSharer.Instance.cancel = CBLineCancel;

         SocialSharer.Instance.Tweet(SocialType.LINE, text, url, imagePath);
      }

      /// <summary>
      /// The wrappers read the public delegate when the callback fires, so a delegate set after
      /// sending still gets the result, and an unset one is skipped.
      /// </summary>
      private void CBTwitterDone()
      {
         if (twitterDone != null) twitterDone();
      }
      private void CBTwitterCancel()
      {
         if (twitterCancel != null) twitterCancel();
      }
      private void CBFacebookDone()
      {
         if (facebookDone != null) facebookDone();
      }
      private void CBFacebookCancel()
      {
         if (facebookCancel != null) facebookCancel();
      }
      private void CBLineDone()
      {
         if (lineDone != null) lineDone();
      }
      private void CBLineCancel()
      {
         if (lineCancel != null) lineCancel();
      }

   }
}
