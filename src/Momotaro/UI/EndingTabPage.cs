/*
 * Builds the ending list. For every story in the master data, it walks the story's ending keys,
 * skips placeholder keys, and makes one EndingImage per remaining key with a running title number.
 * A tile is unlocked when StoryDataManager reports its key as used. "item_10_2" is left out once
 * "item_10" has been listed, and that is tracked across all stories.
 */
using UnityEngine;
using System.Collections.Generic;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.Momotaro.MasterData;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using jp.co.Fentatro.Momotaro.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.Momotaro.Game;
using jp.co.Fentatro.Momotaro.UI;

namespace jp.co.Fentatro.Momotaro.UI
{
	public class EndingTabPage : ExPopUpScrollViewManager
	{
		[ SerializeField ]
		public GameObject endingImage;
		
		// Use this for initialization
		void Awake ()
		{
		}
		
		protected override List<GameObject> LoadItems()
		{
			// リストの初期化
			List<GameObject> items = new List<GameObject>();
			
			// エンディング一覧画像
			ExMasterDataManager manager = (ExMasterDataManager)SingletonMonoBehaviour<MasterDataManager>.Instance;
			
			StoryMaster master = manager.Story;
			// 開放レベル
			int level = SingletonMonoBehaviour<GameLevelManager>.Instance.Level;
			// count numbers only the tiles actually created, starting at 1, while j follows each
			// key's position in its story's list, skipped keys included.
			int count = 1;
			
			bool item10Listed = false;
			
			// Texture
			foreach( StoryItem item in master.Items.Values ) 
			{
				int j = 0;
				foreach( string s in item.GetEndingItems() )
				{
					// The "empty" and "ending_item" keys make no tile but still advance j.
					if( s != "empty" && s != "ending_item" )
					{
						// フェイクファイター１ 以降の孫クリア再生できないよう対策
						if( s == "item_10_2" && item10Listed != false )
						{
							// j is advanced before continue so that later tiles keep an Index
							// equal to their key's position.
							j++;
							continue;
						}
						GameObject obj = Instantiate(endingImage);
						EndingImage image = obj.GetComponent<EndingImage>();
						
						image.Item = item;
						image.Index = j;
						image.EndingItem = s;
						
						image.SetImage( item.LoadEndingImage( s ) );
						image.SetTitle( count );
						image.SetSubTitle( item.GetEndingTitle( s ) );
						image.Parent = this.gameObject;
						
						// Only the "item_10" tile is marked IsEnding, which EndingImage passes on
						// to StoryPanel.
						if( s == "item_10" )
						{
							image.IsEnding = true;
							item10Listed = true;
						}
						
						// エンディングの場合はクリックができるようにする
						if( SingletonMonoBehaviour<StoryDataManager>.Instance.ContainsUsedItem( s ) == true )
						{
							image.SetActive( true );
						}
						else
						{
							image.SetActive( false );
						}
						
						items.Add( obj );
						
						count++;
					}
					j++;
				}
			}
			
			return items;
		}
	}
}
