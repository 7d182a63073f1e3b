/*
 * Shows the book of story pages as a scroll-view popup. LoadItems builds one StoryImage per story
 * entry and decides, for each page, whether its item-use control is enabled; it reads that state
 * from StoryDataManager and GameLevelManager. Open mutes the music and shows either the tutorial
 * navigation text or the return button. Close restores the saved music volume unless the level
 * manager reports max level. Update keeps the navigation panel visible only on level 2 while the
 * navigation label is still processing.
 */
using UnityEngine;
using System.Collections.Generic;
using jp.co.Fentatro.CQCommon.Common;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.Momotaro.Common;
using jp.co.Fentatro.Momotaro.Game;
using jp.co.Fentatro.Momotaro.UI;
using jp.co.Fentatro.CQCommon.UI;

namespace jp.co.Fentatro.CQCommon.UI
{
	public class BookPanel : PopUpScrollViewManager
	{
		[ SerializeField ]
		public GameObject bookImage;
		[ SerializeField ]
		public GameObject returnButton;
		[ SerializeField ]
		public GameObject navigation;
		public bool IsStageClear { get; set; }
		
		[ SerializeField ]
		public GameObject notUseItemPanel;
		[ SerializeField ]
		protected GameObject navigationPanel;
		[ SerializeField ]
		public ScrollRect rect;
		
		/// <summary>
		/// Set only inside LoadItems and never cleared here, so it carries over to any later
		/// LoadItems call on the same instance.
		/// </summary>
		private bool lastStageUseItemSet = false;
		
		// Use this for initialization
		void Awake ()
		{
		}
		
		public override void Open()
		{
			// Music is muted before the popup opens; Close puts back StoryDataManager.Volume.
			AudioManager.SetVolumeMusic( 0 );
			base.Open();
			StoryDataManager manager = SingletonMonoBehaviour<StoryDataManager>.Instance;
			// The tutorial branch applies only after exactly one cleared stage with no item used
			// yet, and it hides the return button so the player follows the navigation text.
			if( manager.IsTutorial == true && manager.StageClearCount == 1 && manager.FirstUsedItem == false )
			{
				SetTutorialText( GetTutorialText( CollectionItem.SerifType.SELECT_STORY ) );
				returnButton.SetActive( false );
			}
			else
			{
				// Outside that tutorial case the navigation is always hidden, and the return
				// button shows only while IsStageClear is false.
				navigation.SetActive( false );
				if( IsStageClear == true )
				{
					navigation.SetActive( false );
					returnButton.SetActive( false );
				}
				else
				{
					returnButton.SetActive( true );
				}
			}
		}
		
		public void OnFixPosition()
		{
			AudioManager.PlaySFX( 108 );
		}
		
		// Update is called once per frame
		public void Update()
		{
			var manager = SingletonMonoBehaviour<GameLevelManager>.Instance;
			// On level 2 the panel follows the label: it stays active while IsProcess is true, and
			// once the label finishes, both the navigation object and the panel are turned off
			// each frame.
			if( manager.Level == 2 )
			{
				if( navigation.GetComponent<NavigationLabel>().IsProcess )
				{
					navigationPanel.SetActive( true );
				}
				else
				{
					navigation.SetActive( false );
					navigationPanel.SetActive( false );
				}
			}
			else
			{
				navigationPanel.SetActive( false );
			}
		}
		
		protected override List<GameObject> LoadItems()
		{
			// リストの初期化
			List<GameObject> items = new List<GameObject>();
			
			StoryItem storyItem = null;
			bool tutorial = SingletonMonoBehaviour<StoryDataManager>.Instance.IsTutorial;
			
			// 開放レベル
			int level = SingletonMonoBehaviour<GameLevelManager>.Instance.Level;
			// Only a non-tutorial run at level 1 fetches the story with GetStoryItem(false,
			// false); every other case uses GetStoryItem(true, false).
			if( tutorial == false && level == 1 )
			{
				storyItem = GameDataUtils.GetStoryItem( false, false );
			}
			else
			{
				// 本編
				storyItem = GameDataUtils.GetStoryItem(true, false);
			}
			
			// In the tutorial the level is lowered by one before the comparisons below, so
			// tutorial level 3 is compared as 2.
			if( SingletonMonoBehaviour<StoryDataManager>.Instance.IsTutorial == true )
			{
				level -= 1;
			}
			
			int usedItemCount = SingletonMonoBehaviour<StoryDataManager>.Instance.UsedItemCount;
			
			// The loop stops at Count - 1, so the last entry gets no page: with Count 5, pages 0
			// to 3 are built.
			for( int i = 0; i < storyItem.Count - 1; i++ ) 
			{
				GameObject obj = Instantiate( bookImage );
				StoryImage image = obj.GetComponent<StoryImage>();
				
				image.LoadImage( storyItem ,i );
				image.Parent = this.gameObject;
				
				// 所持しているアイテムは使用可能にして、ストーリーを読む時に表示しないようにする
				string s = storyItem.GetItem(i);
				
				// The branches are checked in order and the first match wins. With a nonzero used
				// count equal to level - 1, for example level 4 with 3 used items, every page has
				// item use disabled.
				if( usedItemCount != 0 && usedItemCount == level - 1 )
				{
					image.EnableUseItem = false;
				}
				else if( s == "empty" )
				{
					image.EnableUseItem = false;
				}
				else if( s.StartsWith("2_") )
				{
					// Keys starting with "2_" stay disabled until StageClearCount reaches MaxLevel
					// - 1: with MaxLevel 10, nine clears are needed. After that they are enabled
					// only when CheckUsedAnItem is true and the key differs from UsedItem.
					if( SingletonMonoBehaviour<StoryDataManager>.Instance.StageClearCount < SingletonMonoBehaviour<GameLevelManager>.Instance.MaxLevel - 1 )
					{
						image.EnableUseItem = false;
					}
					else if( SingletonMonoBehaviour<StoryDataManager>.Instance.UsedItem != s && SingletonMonoBehaviour<StoryDataManager>.Instance.CheckUsedAnItem == true )
					{
						image.EnableUseItem = true;
					}
					else
					{
						image.EnableUseItem = false;
					}
				}
				else
				{
					if( SingletonMonoBehaviour<StoryDataManager>.Instance.UsedItem != s && SingletonMonoBehaviour<StoryDataManager>.Instance.CheckUsedAnItem == true)
					{
						image.EnableUseItem = true;
					}
					else
					{
						image.EnableUseItem = false;
					}
					// At max level the first other key reached is forced on and the flag is set,
					// so every later such page is forced off, overriding the UsedItem check above.
					if( lastStageUseItemSet == false && level == SingletonMonoBehaviour<GameLevelManager>.Instance.MaxLevel )
					{
						image.EnableUseItem = true;
						lastStageUseItemSet = true;
					}
					else if( lastStageUseItemSet == true )
					{
						image.EnableUseItem = false;
					}
				}
				
				items.Add(obj);
			}
			
			return items;
		}
		
		public void SetTutorialText( List<string> list )
		{
			navigation.SetActive( false );
			// A null or empty list leaves the navigation hidden.
			if( list != null && 0 < list.Count )
			{
				NavigationLabel label = navigation.GetComponent<NavigationLabel>();
				label.Navigations = list;
				navigation.SetActive( true );
			}
		}
		
		protected virtual List<string> GetTutorialText( CollectionItem.SerifType type )
		{
			// The serif list comes from the collection fetched with GetCollectionItem(false,
			// true); the method is virtual, so a subclass can supply different text.
			CollectionItem item = GameDataUtils.GetCollectionItem( false, true );
			return item.GetSerif( type );
		}
		
		/// <summary>
		/// Raises the click not use item event.
		/// </summary>
		public void OnClickNotUseItem()
		{
			GameObject go = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(notUseItemPanel);
		}
		
		/// <summary>
		/// Close this instance.
		/// </summary>
		public override void Close()
		{
			// モモタローストーリーが終わっていたら戻さない
			if( SingletonMonoBehaviour<Game.GameLevelManager>.Instance.IsMaxLevel() != true )
			{
				// At max level the music stays at the zero volume that Open set.
				AudioManager.SetVolumeMusic( SingletonMonoBehaviour<StoryDataManager>.Instance.Volume );
			}
			base.Close();
		}
	}
}
