/*
 * Animates an experience bar and its "current/max" text toward a target, a few points per frame,
 * starting from GameLevelManager's values. AddTargetExp raises the target (capped at the current
 * max) and pulses the frame. Update steps displayExp toward the target. On reaching the max,
 * Update reloads current and max experience from GameLevelManager and fires OnLevelUp. Each redraw
 * reports the fill fraction through OnProgress.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using UnityEngine.Events;

namespace jp.co.Fentatro.CQCommon.UI
{
	public class ExpGauge : MonoBehaviour
	{
		[SerializeField] private Image Gauge;
		
		[SerializeField] private GameObject Frame;
		
		[SerializeField] private Text Value;

		private int displayExp;
		private int displayMaxExp;
		private int targetExp;

		private int incrementExpPerFrame = 1;

		[System.Serializable]
		public class OnLevelUpEvent : UnityEvent { }
		[System.Serializable]
		public class OnProgressEvent : UnityEvent<float> { }

		[SerializeField]
		[FormerlySerializedAs("OnLevelUp")]
		protected OnLevelUpEvent onLevelUp = new OnLevelUpEvent();

		[SerializeField]
		[FormerlySerializedAs("OnProgress")]
		protected OnProgressEvent onProgress = new OnProgressEvent();

		public OnLevelUpEvent OnLevelUp
		{
			get { return onLevelUp; }
			set { onLevelUp = value; }
		}

		public OnProgressEvent OnProgress
		{
			get { return onProgress; }
			set { onProgress = value; }
		}

		void Start()
		{
			Reset();
		}

		public void Reset()
		{
			displayExp = SingletonMonoBehaviour<GameLevelManager>.Instance.CurrentExp;
			displayMaxExp = SingletonMonoBehaviour<GameLevelManager>.Instance.MaxExp;
			targetExp = displayExp;
			UpdateGauge();
			UpdateValueText();
		}

		void Update()
		{
			if (displayExp == targetExp) return;

			displayExp += incrementExpPerFrame;
			if (displayExp > targetExp) displayExp = targetExp;

			// A full bar means the manager already holds the next level's values, so the bar
			// restarts from zero and animates up to them.
			if (displayExp == displayMaxExp)
			{
				targetExp = GameLevelManager.Instance.CurrentExp;   // すでにlevelは加算されている状態
				displayExp = 0;
				displayMaxExp = GameLevelManager.Instance.MaxExp;	// すでにlevelは加算されている状態
				OnLevelUp.Invoke();
			}

			UpdateGauge();
			UpdateValueText();
		}

		public void AddTargetExp(int exp)
		{
			targetExp += exp;
			// The cap keeps one animation from running past a full bar; points beyond it come back
			// from the manager after the level-up.
			if (targetExp >= displayMaxExp) targetExp = displayMaxExp;

			UpdateIncrementPerFrame();

			TweenScale.Tween(Frame, 0.05f, Vector3.one, new Vector3(1.2f,1.2f,1.2f), delegate
			{
				TweenScale.Tween(Frame, 0.05f, new Vector3(1.2f,1.2f,1.2f), Vector3.one);
			});
		}

		void UpdateGauge()
		{
			// Guards against dividing by zero. For example, 30 of 120 gives 0.25.
			float progress = displayMaxExp != 0 && displayExp != 0 ? (float)displayExp / (float)displayMaxExp : 0f;
			Gauge.fillAmount = progress;

			// 進捗を通知したいので
			OnProgress.Invoke(progress);
		}

		void UpdateValueText()
		{
			// D4 pads to four digits, so 37 of 120 shows "0037/0120".
			Value.text = displayExp.ToString("D4") + "/" + displayMaxExp.ToString("D4");
		}

		void UpdateIncrementPerFrame()
		{
			float framePerSec = 1.0f / Time.deltaTime;
			// Spreads targetExp over about one second at the current frame rate. At 60 fps a
			// target of 120 gives 2 per frame, and any target under 60 gives 0, which is raised to
			// 1.
			incrementExpPerFrame = Mathf.FloorToInt(targetExp / framePerSec);
			if (incrementExpPerFrame < 1) incrementExpPerFrame = 1;
		}
	}
}
