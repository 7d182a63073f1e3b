/*
 * A confirmation popup for entering a story. OnClickEnter hides this panel and Parent, starts a
 * 2-second fade, mutes the music and schedules EnterStory by name after 2 seconds. EnterStory
 * opens the storyPanel overlay with Item and Index, then closes this popup and the
 * PopUpScrollViewManager on Parent.
 */
using UnityEngine;
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.Momotaro.Game;

namespace jp.co.Fentatro.Momotaro.UI
{
	public class EnterStoryPanel : PopUpViewManager
	{
		public GameObject Parent { get; set; }
		[SerializeField]
		public GameObject storyPanel;
		public StoryItem Item { get; set; }
		public int Index { get; set; }
		/// <summary>
		/// Stops repeated clicks from starting a second fade between OnClickEnter and the delayed
		/// EnterStory.
		/// </summary>
		private bool IsProcess;
	
		void Awake()
		{
		}

		// Use this for initialization
		void Start ()
		{
		}
		
		// Update is called once per frame
		void Update ()
		{
		}
		
		public void OnClickEnter()
		{
			if (IsProcess != true) { 
				gameObject.SetActive(false);
				Parent.SetActive(false);
				((InGameSceneManager)SingletonMonoBehaviour<BaseInGameSceneManager>.Instance).FadeInAndOut(2.0f);

				AudioManager.SetVolumeMusic(0.0f);
				AudioManager.PlaySFX(109);

				IsProcess = true;
				// The delay matches the 2.0-second fade. Invoke finds the method by its name
				// string, so renaming EnterStory breaks this call.
				Invoke("EnterStory", 2.0f);
			}
		}
		
		public void EnterStory()
		{
			GameObject obj = SingletonMonoBehaviour<OverlayManager>.Instance.AddItem(this.storyPanel.gameObject);
			StoryPanel panel = obj.GetComponent<StoryPanel>();
			
			panel.Item = Item;
			panel.Index = Index;
			IsProcess = false;

			Close();
			// Parent must carry a PopUpScrollViewManager component.
			Parent.GetComponent<PopUpScrollViewManager>().Close();
		}
	}
}
