using UnityEngine;
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.CQCommon.Common;
using UnityEngine.UI;

namespace jp.co.Fentatro.Momotaro.UI{
	public class NotUseItemPanel : PopUpViewManager {

		
		// Use this for initialization
		void Start () {
	    
		}
	
		
		// Update is called once per frame
		void Update () {
		}
	}

}
