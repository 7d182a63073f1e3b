/*
 * A StoryImage tile for one ending. SetTitle and SetSubTitle fill its labels. SetActive swaps the
 * lock and normal frames and records Locked. EnterStory opens a StoryPanel overlay that plays this
 * ending, but only when the tile is not Locked. EndingTabPage sets Item, Index, EndingItem and
 * IsEnding before these are used.
 */
using UnityEngine;
using UnityEngine.UI;

using jp.co.Fentatro.Momotaro.UI;
using jp.co.Fentatro.Momotaro.MasterData;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.Momotaro.Common;

namespace jp.co.Fentatro.Momotaro.UI
{
	public class EndingImage : StoryImage
	{
		[ SerializeField ]
		protected Image lockFrame;
		[ SerializeField ]
		protected Image Frame;
		[ SerializeField ]
		protected Text subTitle;
		
		public bool Locked { get; set; }
		public string EndingItem { get; set; }
		public bool IsEnding { get; set; }
		
		// Use this for initialization
		void Start()
		{
		}
		
		// Update is called once per frame
		void Update()
		{
		}
		
		public void SetTitle( int index )
		{
			// The number is zero-padded to two digits: 3 gives "End 03" and 12 gives "End 12".
			title.text = "End " + string.Format( "{0:D2}", index );
		}
		
		public void SetSubTitle( string title )
		{
			subTitle.text = title;
		}
		
		/// <summary>
		/// エンディング画面を出す.
		/// </summary>
		public void EnterStory()
		{
			// 所持していないアイテムの場合は出さない
			if( Locked == false )
			{
				// The overlay's StoryPanel receives this tile's story, its index and its ending
				// key, with both play-only flags set to true.
				GameObject obj = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem( storyPanel.gameObject );
				StoryPanel panel = obj.GetComponent<StoryPanel>();
				
				panel.Item = Item;
				panel.Index = Index;
				panel.EndingItem = EndingItem;
				panel.StoryPlayOnly = true;
				panel.EndingPlayOnly = true;
				panel.IsEnding = IsEnding;
			}
		}
		
		public void SetActive( bool active )
		{
			// Locked always holds the opposite of the last value passed here, and EnterStory reads
			// it.
			if( active == true )
			{
				lockFrame.gameObject.SetActive( false );
				Frame.gameObject.SetActive( true );
				Locked = false;
			}
			else
			{
				lockFrame.gameObject.SetActive( true );
				Frame.gameObject.SetActive( false );
				Locked = true;
			}
		}
	}
}
