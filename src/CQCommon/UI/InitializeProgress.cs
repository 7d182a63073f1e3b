/*
 * Counts a percentage label from 0 up to 100 at 50 per second, about two seconds in all, and calls
 * onComplete once on reaching 100.
 */
using UnityEngine;
using UnityEngine.UI;

namespace jp.co.Fentatro.CQCommon.UI
{
	public class InitializeProgress : MonoBehaviour
	{
		[SerializeField] private Text text;

		private float progress;

		public delegate void OnComplete();

		public OnComplete onComplete;

		void Start()
		{
		}

		void Update()
		{
			if(progress < 100f)
			{
				progress += 50f * Time.deltaTime;
				if(progress >= 100f)
				{
					progress = 100f;
					if(onComplete != null)
						onComplete();
				}

				Display();
			}
		}

		void Display()
		{
			// Rounded up, so 0.4 shows "1%".
			int p = Mathf.CeilToInt(progress);
			text.text = p + "%";
		}
	}
}
