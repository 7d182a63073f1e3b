/*
 * Types Text out one character at a time into the child Text component. Update adds a fixed 0.1 to
 * a counter each frame; once the counter exceeds delay, it appends the next character and resets
 * the counter. Skip shows the whole string at once. IsProcess stays true until every character is
 * shown, and Text must be set before the first Update.
 */
using UnityEngine;
using U_UI = UnityEngine.UI;

namespace jp.co.Fentatro.Momotaro.UI
{
	public class BalloonText : MonoBehaviour
	{
		[SerializeField]
		public GameObject text;
		
		public string Text { get; set; }
		public bool IsProcess { get; set; }
		
		private int index;
		private float currentTime;
		[ SerializeField ]
		public float delay = 2f;			// アニメーション間隔
		
		// Use this for initialization
		void Start()
		{
			text.GetComponent<U_UI.Text>().text = string.Empty;
			index = 0;
			currentTime = 0;
			IsProcess = true;
		}
		
		// Update is called once per frame
		void Update()
		{
			if (delay < currentTime) {
				if (index < Text.Length) {
					text.GetComponent<U_UI.Text>().text += Text[index];
					++index;
					currentTime = 0;
				} else {
					// 終了した場合
					IsProcess = false;
				}
			} else {
				// The counter grows per frame, not per second, so with delay 2 a character appears
				// about every 21 frames whatever the frame rate.
				currentTime += 0.1f;
			}
		}
		
		public void Skip()
		{
			text.GetComponent<U_UI.Text>().text = Text;
			index = Text.Length;
			IsProcess = false;
		}
	}
}
