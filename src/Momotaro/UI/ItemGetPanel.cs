/*
 * An item-acquired popup. Start plays a sound effect and hides the OK button. Update accumulates
 * Time.deltaTime up to two seconds, then allows Close and shows the button. Close restores the
 * music to StoryDataManager.Volume unless the level manager reports max level.
 */
using UnityEngine;
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.Momotaro.Game;
using UnityEngine.UI;

namespace jp.co.Fentatro.Momotaro.UI
{
	public class ItemGetPanel : PopUpViewManager
	{
		[ SerializeField ]
		public Text itemName;
		[ SerializeField ]
		public GameObject okButton;
		// クリックできないようにしたい
		private float currentTime;
		private bool IsProcess;
		private float delay = 2f;
		
		void Awake()
		{
			
		}

		// Use this for initialization
		void Start ()
		{
			currentTime = 0.0f;
			IsProcess = true;
			
			// SE
			AudioManager.PlaySFX( 111 );
			okButton.SetActive( false );
		}
		
		// Update is called once per frame
		void Update ()
		{
			if( currentTime < delay )
			{
				currentTime += Time.deltaTime;
			}
			else
			{
				IsProcess = false;
				// After the delay this branch runs every frame, setting the same state again.
				okButton.SetActive( true );
			}
		}
		
		public void SetItemName( string name )
		{
			// The label shows the given name followed by " Get!!".
			itemName.text = name + " Get!!";
		}
		
		public override void Close()
		{
			// Before the two seconds have passed, Close does nothing.
			if( IsProcess == true ) return;

			// モモタローストーリーが終わっていたら戻さない
			if( SingletonMonoBehaviour<GameLevelManager>.Instance.IsMaxLevel() != true )
			{
				AudioManager.SetVolumeMusic( SingletonMonoBehaviour<StoryDataManager>.Instance.Volume );
			}
			base.Close();
		}
	}
}
