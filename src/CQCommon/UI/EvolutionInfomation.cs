/*
 * Shows a popup after an evolution with the collection completion rate, the name of the collection
 * item for the current level and story route, and share buttons. Start stores that item in
 * collectionItem, which the send methods later use to build image paths. A finished Facebook or
 * Twitter share hides the popup by scaling it to zero, closes the overlay and starts the bonus
 * game. When BonusGameManager raises OnFinish, the popup is scaled back and closed. The character
 * texture is set with false while the popup is open and set again on close.
 */
using UnityEngine;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.CQCommon.MasterData;

namespace jp.co.Fentatro.CQCommon.UI
{
	public class EvolutionInfomation : PopUpViewManager
	{
		
		[SerializeField] private UnityEngine.UI.Text completeRate;
		
		[SerializeField] private UnityEngine.UI.Text collectionName;
		
		[SerializeField] private UnityEngine.UI.Text infomation;
		
		[SerializeField] private SocialSharerManager sharerManager;
		
		[SerializeField] private GameObject shareBonusItemInfo;

		protected BaseCollectionItem collectionItem;

		private void Awake()
		{
			completeRate.text = string.Empty;
			collectionName.text = string.Empty;
			infomation.text = string.Empty;
		}

		private void Start()
		{
			int rate = SingletonMonoBehaviour<CollectItemManager>.Instance.GetCompleteRate();
			BaseLanguageMaster lang = SingletonMonoBehaviour<MasterDataManager>.Instance.Language;
			// For example, a rate of 45 gives the unit text, a space and "45%".
			completeRate.text = lang.getText("collection_book_unit") + " " + rate + "%";

			int level = SingletonMonoBehaviour<GameLevelManager>.Instance.Level;
			StoryRouteManager.Route storyRoute = SingletonMonoBehaviour<StoryRouteManager>.Instance.storyRoute;
			int no = CollectionBookCharacter.GetNo(level, storyRoute);
			SetCameraPosition(no);
			CollectionBookCharacter.SetTexture(no, false);
			// The closure keeps the character number from opening time, but reads the story route
			// and its clear state again when the popup closes.
			this.OnClose.AddListener(delegate
			{
				CollectionBookCharacter.SetTexture(no, SingletonMonoBehaviour<StoryRouteManager>.Instance.IsClear(SingletonMonoBehaviour<StoryRouteManager>.Instance.storyRoute));
			});

			collectionItem = SingletonMonoBehaviour<CollectItemManager>.Instance.Get(SingletonMonoBehaviour<GameLevelManager>.Instance.Level, SingletonMonoBehaviour<StoryRouteManager>.Instance.storyRoute);
			// With no item for this level and route the name stays blank, and SendTwitterEvolution
			// then passes a null image path.
			if (collectionItem == null)
			{
				collectionName.text = string.Empty;
			}
			else
			{
				collectionName.text = collectionItem.Name;
			}

			// Only the Facebook and Twitter callbacks are assigned here; no LINE callback is set
			// in this class.
			sharerManager.facebookDone = new SocialSharerManager.DelegateDone(this.OnSharerComplete);
			sharerManager.facebookCancel = new SocialSharerManager.DelegateCancel(this.OnSharerCancel);
			sharerManager.twitterDone = new SocialSharerManager.DelegateDone(this.OnSharerComplete);
			sharerManager.twitterCancel = new SocialSharerManager.DelegateCancel(this.OnSharerCancel);
			infomation.text = lang.getText("next_target_share_bonus_comment");

			// Subscribed so that a bonus game started from OnSharerComplete closes this popup when
			// it ends. OnFinishBonusGame and OnDestroy both remove the listener.
			SingletonMonoBehaviour<BonusGameManager>.Instance.OnFinish.AddListener(OnFinishBonusGame);
		}
		/**
		 * 進化情報からボーナスゲームが実行できる場合がある
		 */
		private void OnFinishBonusGame()
		{
			// Undo the zero scale set by OnSharerComplete before closing.
			this.transform.localScale = Vector3.one;
			Close();
			SingletonMonoBehaviour<BonusGameManager>.Instance.OnFinish.RemoveListener(OnFinishBonusGame);
		}

		private void OnDestroy()
		{
			BonusGameManager bonusGameManager = SingletonMonoBehaviour<BonusGameManager>.Instance;
			// The singleton may already be gone during teardown, so the listener is removed only
			// if it still exists.
			if (bonusGameManager != null)
			{
				bonusGameManager.OnFinish.RemoveListener(OnFinishBonusGame);
			}
		}

		private void OnSharerComplete()
		{
			// A zero scale hides the popup without closing it, so it stays subscribed to OnFinish
			// until the bonus game finishes.
			this.transform.localScale = Vector3.zero;
			SingletonMonoBehaviour<OverlayManager>.Instance.Close(null, false);
			SingletonMonoBehaviour<BaseInGameSceneManager>.Instance.StartBonus(false);
		}

		private void OnSharerCancel()
		{
			Debug.Log("sharer canceled.");
		}

		public void SendTwitterEvolution()
		{
			string path = collectionItem == null ? null : SingletonMonoBehaviour<SingletonInitializer>.Instance.ResourceManager.GetSNSPath(collectionItem.Id);
			this.gameObject.GetComponentInChildren<SocialSharerManager>().SendTwitter(SingletonMonoBehaviour<MasterDataManager>.Instance.Language.getText("twitter_evolution"),
				null,
				path);
		}
		
		public void SendFacebookEvolution()
		{
			// The path is read only inside Capture's callback. That callback uses
			// collectionItem.Id, so it depends on Start having found an item.
			SingletonMonoBehaviour<CharacterCapture>.Instance.Capture(collectionItem, () =>
			{
				string path = SingletonMonoBehaviour<SingletonInitializer>.Instance.ResourceManager.GetCollectionItemCapturePath(collectionItem.Id, false);
				this.gameObject.GetComponentInChildren<SocialSharerManager>().SendFacebook(SingletonMonoBehaviour<MasterDataManager>.Instance.Language.getText("facebook_evolution"),
					null,
					path);
			});
		}

		public void SendLineEvolution()
		{
			SingletonMonoBehaviour<CharacterCapture>.Instance.Capture(collectionItem, () =>
			{
				string path = SingletonMonoBehaviour<SingletonInitializer>.Instance.ResourceManager.GetCollectionItemCapturePath(collectionItem.Id, false);
				this.gameObject.GetComponentInChildren<SocialSharerManager>().SendLine(SingletonMonoBehaviour<MasterDataManager>.Instance.Language.getText("line_evolution"),
					null,
					path);
			});
		}

		/// <summary>
		/// Virtual so that a subclass can place the camera for character number no in its own way.
		/// </summary>
		public virtual void SetCameraPosition(int no)
		{
			SingletonMonoBehaviour<CameraChanger>.Instance.SetTextureCameraPosition(no);
		}
	}
}
