/*
 * A store panel for incense. Each frame, Update hides the FB and TW share buttons and shows a
 * countdown while StoryDataManager reports a positive share interval, and shows the buttons
 * otherwise. Once BuyProcess is false, Update also adds 5 incense for each pending blue or red
 * purchase and clears that flag, so each purchase is added only once. The share buttons post an
 * image from persistentDataPath and close the panel. OnResult grants one incense in slot 0 on a
 * success while IsShare is false, and Close saves the data.
 */
using UnityEngine;
using System.Collections.Generic;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.Momotaro.Game;
using jp.co.Fentatro.CQCommon.UI;

namespace jp.co.Fentatro.Momotaro.UI
{
	public class IncensePanel : StorePanelManager
	{
		[ SerializeField ]
		private GameObject fbButton;
		[ SerializeField ]
		private GameObject twButton;
		[ SerializeField ]
		private UnityEngine.UI.Text timerText;
		[ SerializeField ]
		protected GameObject infoPanel;
		
		// Update is called once per frame
		void Update ()
		{
			int interval = SingletonMonoBehaviour<StoryDataManager>.Instance.GetShareInterval();
			
			if( interval > 0 )
			{
				fbButton.SetActive( false );
				twButton.SetActive( false );
				timerText.gameObject.SetActive( true );
				
				// Hours, minutes and seconds come from integer division: 3725 gives 1, 125 / 60 =
				// 2 and 5, shown as "01:02:05". 100 or more hours show three digits.
				string h = string.Format( "{0:D2}", Mathf.FloorToInt( interval / 3600 ) );
				string m = string.Format( "{0:D2}", Mathf.FloorToInt( ( interval % 3600 ) / 60 ) );
				string s = string.Format( "{0:D2}", Mathf.CeilToInt( ( ( interval % 3600 ) % 60 ) ) );

				string message = string.Format( "次にシェアできるまで\n{0}:{1}:{2}", h, m, s );

				timerText.text = message;
			}
			else
			{
				fbButton.SetActive( true );
				twButton.SetActive( true );
				timerText.gameObject.SetActive( false );
			}
			
			// お香購入でのセットが終わっている場合
			if( SingletonMonoBehaviour<StoryDataManager>.Instance.BuyProcess == false )
			{
				Dictionary<int, int> stockIncense = SingletonMonoBehaviour<StoryDataManager>.Instance.StockIncense;
				
				if( SingletonMonoBehaviour<StoryDataManager>.Instance.BuyBlueIncense == true )
				{
					// Blue goes to slot 0 and red to slot 1. Both keys must already exist, because
					// += on a missing Dictionary key throws KeyNotFoundException.
					stockIncense[0] += 5;
					SingletonMonoBehaviour<StoryDataManager>.Instance.BuyBlueIncense = false;
				}
				if( SingletonMonoBehaviour<StoryDataManager>.Instance.BuyRedIncense == true )
				{
					stockIncense[1] += 5;
					SingletonMonoBehaviour<StoryDataManager>.Instance.BuyRedIncense = false;
				}
			}
		}
		
		public void OnClickTWShare()
		{
			ShareManager.TWShare( Application.persistentDataPath + "/sns_momotaro_incense.png", OnResult );
			Close();
		}
		
		public void OnClickFBShare()
		{
			ShareManager.FBShare( Application.persistentDataPath + "/sns_momotaro_incense.png", OnResult );
			Close();
		}
		
		/// <summary>
		/// Raises the result event.
		/// </summary>
		/// <param name='res'>
		/// Res.
		/// </param>
		public void OnResult( SWorker.SocialWorkerResult res )
		{
			Debug.Log( "Share Status" + res );
			
			switch( res )
			{
				case SWorker.SocialWorkerResult.Success:
					// The reward is given only while IsShare is false. Setting IsShare and calling
					// ResetTimer starts the interval that hides the share buttons in Update.
					if( SingletonMonoBehaviour<StoryDataManager>.Instance.IsShare == false )
					{
						Debug.Log( "Share Success" + SingletonMonoBehaviour<StoryDataManager>.Instance.StockIncense[ 0 ] );
						AudioManager.PlaySFX( 105 );
						SingletonMonoBehaviour<StoryDataManager>.Instance.StockIncense[ 0 ]++;
						Debug.Log( "Add Item" + SingletonMonoBehaviour<StoryDataManager>.Instance.StockIncense[ 0 ] );
						SingletonMonoBehaviour<StoryDataManager>.Instance.IsShare = true;
						SingletonMonoBehaviour<StoryDataManager>.Instance.ResetTimer();
						GameObject successNotice = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem( infoPanel );
						NoticePanel successPanel = successNotice.GetComponent<NoticePanel>();
						successPanel.SetMessage( "シェアに成功しました" );
						successPanel.IsOkOnly = true;
					}
					break;
				// NotAvailable, Error and Cancel each show an OK-only infoPanel notice with a
				// message and change no stored state.
				case SWorker.SocialWorkerResult.NotAvailable:
					GameObject notAvailableNotice = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem( infoPanel );
					NoticePanel notAvailablePanel = notAvailableNotice.GetComponent<NoticePanel>();
					notAvailablePanel.SetMessage( "対象のSNSアプリが\nインストールされていません。" );
					notAvailablePanel.IsOkOnly = true;
					break;
				case SWorker.SocialWorkerResult.Error:
					GameObject errorNotice = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem( infoPanel );
					NoticePanel errorPanel = errorNotice.GetComponent<NoticePanel>();
					errorPanel.SetMessage( "シェアに失敗しました。" );
					errorPanel.IsOkOnly = true;
					break;
				case SWorker.SocialWorkerResult.Cancel:
					GameObject cancelNotice = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem( infoPanel );
					NoticePanel cancelPanel = cancelNotice.GetComponent<NoticePanel>();
					cancelPanel.SetMessage( "投稿がキャンセルされました。" );
					cancelPanel.IsOkOnly = true;
					break;
			}
		}
		
		public override void Close()
		{
			// Data is saved before base.Close, so purchases and share rewards persist.
			SingletonMonoBehaviour<StoryDataManager>.Instance.SaveData();
			base.Close();
		}
	}
}
