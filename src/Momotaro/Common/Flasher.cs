/*
 * Makes a target UI Image blink. Flash schedules paired fade-out and fade-in calls with Invoke.
 * Each fade tweens alpha through iTween's onupdate into SetValue, which keeps the colour captured
 * when Flash started. A final Invoke raises the OnFlashEnd event.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Serialization;

namespace jp.co.Fentatro.Momotaro.Common
{		
	/// <summary>
	/// 点滅.
	/// </summary>
	public class Flasher : MonoBehaviour
	{

		/// <summary>
		/// Captured at each Flash call so that the fades change only alpha; SetValue reuses its
		/// RGB.
		/// </summary>
		private Color baseColor;

		/// <summary>
		/// 点滅対象オブジェクト.
		/// </summary>
		[SerializeField]
		GameObject target;
		
		/// <summary>
		/// 点滅間隔.
		/// </summary>
		[SerializeField]
		float interval = 0.5f;
		
		/// <summary>
		/// 点滅終了イベント.
		/// </summary>
		[Serializable]
		public class OnFlashEndEvent : UnityEngine.Events.UnityEvent { }
		/// <summary>
		/// 点滅終了時のコールバック.
		/// </summary>
		[FormerlySerializedAs("OnFlashEnd")]
		[SerializeField]
		protected OnFlashEndEvent onFlashEnd = new OnFlashEndEvent();

		/// <summary>
		/// 点滅終了時のコールバックを取得.
		/// </summary>
		/// <returns></returns>
		public OnFlashEndEvent OnFlashEnd {
			get {
				return this.onFlashEnd;
			}

			set {
				onFlashEnd = value;
			}
		}

		/// <summary>
		/// 開始
		/// </summary>
		/// <param name="count">点滅回数</param>
		public void Flash(int count)
		{
			Flash(count, 1f, 0.5f, 1f);
		}
		/// <summary>
		/// 開始
		/// </summary>
		/// <param name="count">点滅回数</param>
		public void Flash(int count, float intervalMagni, float fadeInDelay, float time)
		{
			Time = time;
			baseColor = target.GetComponent<Image>().color;

			var totalTime = 0f;

			// With the defaults (interval 0.5, intervalMagni 1, fadeInDelay 0.5) and count 2,
			// fade-outs run at 0.5s and 1.5s and fade-ins at 1.0s and 2.0s. totalTime sums each
			// fade-in's start, 1.0 + 2.0 = 3.0s, so the end event fires at 3.0s, after the last
			// fade-in starts.
			for(var i = 0; i < count; i++)
			{
				Invoke ("FadeOut", (interval + i) * intervalMagni);
				Invoke ("FadeIn" , (interval + i) * intervalMagni + fadeInDelay);
				totalTime += (interval + i) * intervalMagni + fadeInDelay;
			}

			Invoke ("InvokeOnFlashEnd" , totalTime);
		}
		
		public void InvokeOnFlashEnd()
		{ 
			// 点滅を行った後のコール
			OnFlashEnd.Invoke();
		}

		public float Time { get; set; }

		private void FadeIn()
		{
			iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", Time, "onupdate", "SetValue"));
		}

		private void FadeOut()
		{
			iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", Time, "onupdate", "SetValue"));
		}

		private void SetValue(float alpha)
		{
			target.GetComponent<Image>().color = new Color(baseColor.r, baseColor.g, baseColor.b, alpha);
		}
	}
}
