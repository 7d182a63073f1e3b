/*
 * Awake subscribes to the child SocialSharerManager's done and cancel callbacks for all three
 * networks, then fills the texts and camera from shared singletons. A done callback closes and
 * destroys the popup before raising onShare.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.MasterData;
using jp.co.Fentatro.CQCommon.Game;

namespace jp.co.Fentatro.CQCommon.UI
{
	public class SharerPanelManager : PopUpViewManager
	{
		//共有ボタン押下イベント
		[Serializable]
		public class ShareEvent : UnityEvent {}
		[SerializeField] private TweenMain CloseTweener;
		[UnityEngine.Serialization.FormerlySerializedAs("OnShare")]
		[SerializeField]
		public ShareEvent onShare = new ShareEvent();

		[SerializeField]
		private Text shareBonusComment;
		[SerializeField]
		private Text shareInfomation;

		private SocialSharerManager _socialManager;

		void Awake()
		{
			// GetComponentInChildren also searches this GameObject; if nothing is found, the
			// subscriptions below throw a NullReferenceException.
			_socialManager = gameObject.GetComponentInChildren<SocialSharerManager>();
			_socialManager.twitterDone += ExecShare;
			_socialManager.facebookDone += ExecShare;
			_socialManager.lineDone += ExecShare;
			_socialManager.twitterCancel += Cancel;
			_socialManager.facebookCancel += Cancel;
			_socialManager.lineCancel += Cancel;

			BaseLanguageMaster Language = MasterDataManager.Instance.Language;
			shareBonusComment.text = Language.getText ("share_bonus_comment");
			shareInfomation.text = Language.getText ("share_infomation");
			// The character number depends on both the current level and the story route, so both
			// singletons must be set up before this popup wakes.
			var characterNo = CollectionBookCharacter.GetNo(GameLevelManager.Instance.Level, StoryRouteManager.Instance.storyRoute);
			this.SetCameraPosition(characterNo);
		}

		public void OnClickClose(){
			CloseTweener.PlayForward ();
		}
		public void TweenerFinished(){
			Close ();
			Destroy (gameObject);
		}

		private void ExecShare()
		{
			// onShare still reaches listeners because Destroy only takes effect at the end of the
			// frame.
			TweenerFinished(); // ポップアップを閉じる
			onShare.Invoke();
		}
		private void Cancel() 
		{
		}

		public virtual void SetCameraPosition(int no){
			CameraChanger.Instance.SetTextureCameraPosition (no);
		}
	}
}
