/*
 * A scroll-view tile for one item. SetActive swaps the lock and normal frames, and SetImage sets
 * the sprite. OpenItem works only when EnableOpenItem is true: it dims the ItemTabPage on Parent,
 * opens itemInfoPanel as an overlay scrolled to Index, and hooks Close to that overlay's OnClose
 * so the dimming is removed when the overlay closes. SetActive does not change EnableOpenItem, so
 * callers set both.
 */
using UnityEngine;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.Momotaro.UI;

namespace jp.co.Fentatro.Momotaro.UI
{
	public class ItemImage : PopUpScrollViewItem
	{
		[ SerializeField ]
		protected UnityEngine.UI.Image lockFrame;
		[ SerializeField ]
		protected UnityEngine.UI.Image Frame;
		[ SerializeField ]
		protected UnityEngine.UI.Image image;
		[ SerializeField ]
		public GameObject itemInfoPanel;
		
		public bool EnableOpenItem { get; set; }
		public int Index { get; set; }
		public GameObject Parent { get; set; }
		
		// Use this for initialization
		void Start()
		{
		}
		
		// Update is called once per frame
		void Update()
		{
		}
		
		/// <summary>
		/// Opens the item.
		/// </summary>
		public void OpenItem()
		{
			// ストーリーアイテムが開放されている場合のみ処理を行う
			if( EnableOpenItem == true )
			{
				// Parent must hold an ItemTabPage. This FadePanelOn is undone by FadePanelOff in
				// Close.
				Parent.GetComponent<ItemTabPage>().FadePanelOn();
				GameObject obj = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem( itemInfoPanel.gameObject );
				// Setting hIndex to Index makes the info overlay start on this item's page.
				obj.GetComponentInChildren<SnapScrollRect>().hIndex = Index;
				obj.GetComponent<PopUpScrollViewManager>().OnClose.AddListener( Close );
			}
		}
		
		/// <summary>
		/// Close this instance.
		/// </summary>
		protected void Close()
		{
			// Runs from the overlay's OnClose event that OpenItem subscribed to.
			Parent.GetComponent<ItemTabPage>().FadePanelOff();
		}
		
		public void SetImage( Sprite sprite )
		{
			image.sprite = sprite;
		}
		
		/// <summary>
		/// Sets the active.
		/// </summary>
		/// <param name='active'>
		/// Active.
		/// </param>
		public void SetActive( bool active )
		{
			if( active == true )
			{
				lockFrame.gameObject.SetActive( false );
				Frame.gameObject.SetActive( true );
			}
			else
			{
				lockFrame.gameObject.SetActive( true );
				Frame.gameObject.SetActive( false );
			}
		}
	}
}
