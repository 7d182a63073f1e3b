/*
 * A popup whose title and body are set by callers through SetTitle and SetContents. Each writes
 * its string into the Text component on its assigned child object, so both children must carry a
 * Text component.
 */
using UnityEngine;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.Momotaro.Game;
using jp.co.Fentatro.CQCommon.UI;
using UnityEngine.UI;

namespace jp.co.Fentatro.Momotaro.UI
{
	public class InfoPanel : PopUpViewManager
	{
		[ SerializeField ]
		public GameObject titleText;
		[ SerializeField ]
		public GameObject contentsText;
		
		// Use this for initialization
		void Start ()
		{
			
		}
		
		// Update is called once per frame
		void Update ()
		{
			
		}

		public void SetTitle( string title )
		{
			titleText.GetComponent<Text>().text = title;
		}
		
		public void SetContents( string contents )
		{
			contentsText.GetComponent<Text>().text = contents;
		}
	}
}
