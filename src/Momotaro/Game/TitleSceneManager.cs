/*
 * Drives the title screen. On start it turns off landscape autorotation, begins loading the next
 * scene in the background, and hides the tap prompt until the initialization progress reports
 * completion. The first screen touch logs login and sign-up events to Fabric Answers and fades
 * into the next scene, and later touches do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.UI;

using System;

namespace jp.co.Fentatro.Momotaro.Game
{
	public class TitleSceneManager : SceneManager<TitleSceneManager>, ISceneManager
	{
		#region SerializeField
		[SerializeField]
		private string nextScene;
		[SerializeField]
		private float fadeTime;
		[SerializeField]
		private GameObject scrollMessage;
		[SerializeField]
		private GameObject tapToStart;
		[SerializeField]
		private InitializeProgress initializeProgress;
		#endregion

		private GameTimer timer;
		private bool isTouched;

		private float baseHeight = 1334f;
		private float baseWidth = 750f;

		protected override void Start() {
			base.Start();

			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
			// 画面サイズ
			double w1 = Math.Round((double)(baseWidth / baseHeight), 2);
			double w2 = Math.Round((double)((float)Screen.width / Screen.height), 2);

			// ローディング画面
			SceneLoader.Instance.LoadAsync(nextScene);
			// TouchToStart非表示
			tapToStart.SetActive(false);

			// 初期化処理終了
			initializeProgress.onComplete += delegate () {
				initializeProgress.gameObject.SetActive(false);
				// The tap prompt is shown only once initialization has completed.
				tapToStart.SetActive(true);
			};

			isTouched = false;
		}

		public void OnTouchScreen() {
			// isTouched lets the event logging and the fade run once, however many touches arrive.
			if (isTouched) {
				return;
			}
			isTouched = true;
			Fabric.Answers.Answers.LogLogin(null, null, null);
			Fabric.Answers.Answers.LogSignUp(null, null, null);
			FadeManager.Instance.LoadLevel(nextScene, fadeTime, true);
		}
		
		private void OpenOpening() {
		}

		#region ISceneManager 実装
		void ISceneManager.Save() {
			// These explicit interface members forward to the class's own Save and Load.
			Save();
		}

		void ISceneManager.Load() {
			Load();
		}
		#endregion
	}
}
