/*
 * A popup base that fills a ScrollViewControl with pages in Start. A non-empty result from the
 * overridable LoadItems replaces the serialized popUpScrollViewItems list; otherwise the
 * serialized list is used. When enableCloseButtonAllPage is set, every page shows its close
 * button; otherwise only the last page does. Each shown button is wired to Close through a
 * PointerUp EventTrigger, and Open runs after all pages are added.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.Momotaro.MasterData;
using UnityEngine.Events;
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.Momotaro.UI;

namespace jp.co.Fentatro.Momotaro.UI
{
	public class ExPopUpScrollViewManager : PopUpViewManager
	{
		[ SerializeField ]
		private ScrollViewControl scroll;
		[ SerializeField ]
		private List<GameObject> popUpScrollViewItems;
		[ SerializeField ]
		private bool enableCloseButtonAllPage;
		
		private bool isFirstFixScrollPosition = true;
		
		void Awake()
		{
		}
		
		// Use this for initialization
		void Start()
		{
			PopUpScrollViewItem item = null;
			List<GameObject> list = LoadItems();
			// A null or empty result keeps the list assigned in the inspector.
			if( list != null && 0 < list.Count )
			{
				popUpScrollViewItems = list;
			}
			
			foreach( GameObject go in popUpScrollViewItems ) 
			{
				GameObject obj = scroll.Add(go);
				
				// Every added page must carry a PopUpScrollViewItem with a closeButton.
				item = obj.GetComponent<PopUpScrollViewItem>();
				
				if( enableCloseButtonAllPage == true )
				{
					item.closeButton.gameObject.SetActive(true);
					CloseButtonAddPointerEvent(item.closeButton.gameObject);
				}
				else
				{
					item.closeButton.gameObject.SetActive(false);
				}
			}
			
			// After the loop, item holds the last added page, so only that page gets the button
			// here; item is null when there are no pages.
			if( item != null && enableCloseButtonAllPage == false )
			{
				item.closeButton.gameObject.SetActive(true);
				CloseButtonAddPointerEvent( item.closeButton.gameObject );
			}
			
			Open();
		}
		
		protected virtual List<GameObject> LoadItems()
		{
			return( new List<GameObject>() );
		}
		
		private void CloseButtonAddPointerEvent( GameObject button )
		{
			EventTrigger.Entry entry1 = new EventTrigger.Entry();
			entry1.eventID = EventTriggerType.PointerUp;
			entry1.callback.AddListener( Close );
			
			// Each call adds a new EventTrigger component holding just this PointerUp entry.
			EventTrigger trigger = button.gameObject.AddComponent<EventTrigger>();
			trigger.triggers.Add( entry1 );
		}

		/// <summary>
		/// Close the specified e.
		/// </summary>
		/// <param name='e'>
		/// E.
		/// </param>
		public void Close( BaseEventData e )
		{
			// Adapts the parameterless Close to the BaseEventData listener signature.
			Close();
		}
	}
}
