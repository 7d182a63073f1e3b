/*
 * A popup that ignores Close for the first two seconds after Start, timed with Time.deltaTime.
 * After that, Close clears the stock items through StoryDataManager.ResetStockItem and then
 * closes.
 */
using UnityEngine;
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.Momotaro.MasterData;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.Momotaro.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.Momotaro.Game;

namespace jp.co.Fentatro.Momotaro.UI
{
	public class EndingPanel : PopUpViewManager
	{
		// クリックできないようにしたい
		private float currentTime;
		private bool IsProcess;
		private float delay = 2f;
		
		// Use this for initialization
		void Start ()
		{
			currentTime = 0.0f;
			IsProcess = true;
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
			}
		}
		
		public override void Close()
		{
			// An early Close returns with no effect, so the popup stays open until Close is called
			// again after the delay.
			if( IsProcess == true ) return;
			
			SingletonMonoBehaviour<StoryDataManager>.Instance.ResetStockItem();
			base.Close();
		}
	}
}
