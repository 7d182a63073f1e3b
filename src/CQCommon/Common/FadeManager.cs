/*
 * Covers the screen with fadeImage, fades it to opaque, switches scene through SceneLoader's
 * preloaded scene or a plain level load, waits until the loaded level name equals the target, then
 * fades back and hides the image. LoadLevel only starts TransScene, which runs the two Fade
 * coroutines in turn.
 */
namespace jp.co.Fentatro.CQCommon.Common {
	using System.Collections;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// 画面をフェードアウトしてシーンを切り替え、フェードインするクラス
	/// </summary>
	public class FadeManager : SingletonDontDestroyOnLoadMonoBehaviour<FadeManager> {

		[SerializeField]
		private Image fadeImage;

		/// <summary>
		/// シーンを切り替える
		/// </summary>
		/// <param name="scene">次のシーン</param>
		/// <param name="interval">フェードアウト、フェードインそれぞれの時間</param>
		/// <param name="preloaded">SceneLoaderで先読み済みのシーンへ切り替えるか</param>
		public void LoadLevel(string scene, float interval, bool preloaded) {
			StartCoroutine(TransScene(scene, interval, preloaded));
		}

		private IEnumerator TransScene(string scene, float interval, bool preloaded) {
			fadeImage.gameObject.SetActive(true);
			yield return StartCoroutine(Fade(0f, 1f, interval));
			if (preloaded) {
				SceneLoader.Instance.MoveTo(scene);
			}
			else {
				Application.LoadLevel(scene);
			}
			while (Application.loadedLevelName != scene) {
				yield return null;
			}
			yield return StartCoroutine(Fade(1f, 0f, interval));
			fadeImage.gameObject.SetActive(false);
		}

		/// <summary>
		/// Mathf.Lerp clamps its fraction, so an overshooting last frame still ends at to; with
		/// interval 0 the loop is skipped.
		/// </summary>
		private IEnumerator Fade(float from, float to, float interval) {
			float time = 0f;
			while (time < interval) {
				time += Time.deltaTime;
				SetAlpha(Mathf.Lerp(from, to, time / interval));
				yield return null;
			}
			SetAlpha(to);
		}

		private void SetAlpha(float alpha) {
			// Color is a struct, so alpha is changed on a copy that is then assigned back.
			Color color = fadeImage.color;
			color.a = alpha;
			fadeImage.color = color;
		}
	}
}
