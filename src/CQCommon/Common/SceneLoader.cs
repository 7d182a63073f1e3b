/*
 * Singleton that starts asynchronous scene loads with activation held back, keeping each
 * AsyncOperation by scene name; MoveTo later releases activation after an optional delay in
 * seconds, first starting a load when none is pending for that scene.
 */
namespace jp.co.Fentatro.CQCommon.Common {
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using jp.co.Fentatro.CQCommon.Common;
	
	/// <summary>
	/// 次のシーンを非同期で先読みするクラス
	/// (現在はSceneSelectorにてシーンを選択した場合は利用しない)
	/// </summary>
	[DisallowMultipleComponent]
    public class SceneLoader : SingletonMonoBehaviour<SceneLoader> {
		
		private Dictionary<string, AsyncOperation> asyncs = new Dictionary<string, AsyncOperation>();
		
		public void MoveTo(string sceneName, float wait = 0) {
			Debug.Log("MoveTo...");
			StartCoroutine(_MoveTo(sceneName, wait));
		}
		
		public void LoadAsync(string sceneName) {
			StartCoroutine(LoadingAsync(sceneName));
		}

		private IEnumerator LoadingAsync(string sceneName) {
		    AsyncOperation async = Application.LoadLevelAsync(sceneName);
			// With activation held back, Unity stops progress at 0.9, which is why the loop below
			// waits for 0.9 and not 1.
			async.allowSceneActivation = false;
			asyncs[sceneName] = async;

		    while (async.progress < 0.9f) {
		        yield return new WaitForEndOfFrame();
		    }
			
		    Debug.Log("loading end...");
		}
		
		private IEnumerator _MoveTo(string sceneName, float wait = 0) {
			// A pending load started by LoadAsync is reused without waiting for it, and a finished
			// one is replaced by a new load.
			if(!asyncs.ContainsKey(sceneName) || asyncs[sceneName].isDone) {
				yield return StartCoroutine(LoadingAsync(sceneName));
			}
			// The delay counts from when loading is ready, e.g. wait 1.5 activates the scene about
			// 1.5 s after progress reaches 0.9.
			yield return new WaitForSeconds(wait);
		    asyncs[sceneName].allowSceneActivation = true;
		}
	}
}
