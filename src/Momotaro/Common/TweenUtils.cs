/*
 * Wraps iTween movement and TweenAlpha fades for UI objects. Move builds an iTween hash, adding
 * oncomplete and name only when they are given. FadeOut activates the object before fading. FadeIn
 * fades, then runs the caller's callback and deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;

namespace jp.co.Fentatro.Momotaro.Common
{
	/// <summary>
	/// iTweenのユーティリティ.
	/// </summary>
	public class TweenUtils
	{
		/// <summary>
		/// 移動
		/// </summary>
		/// <param name="target">GameObject.</param>
		/// <param name="pos">Position.</param>
		/// <param name="speed">Speed.</param>
		/// <param name="onComplete">オンCOMPLETE.</param>
		/// <param name="name">Name.</param>
		/// <param name="enableTime">時間を使う.</param>
		public static void  Move(
			GameObject target 	, 
			Vector3 pos 		, 
			float speed 		, 
			string onComplete 	= null	, 
			string name 		= null	,
			bool enableTime = false)
		{
			Hashtable hash = new Hashtable ();
			// iTween treats speed as units per second, so the move's duration grows with the
			// distance to pos; with enableTime the value is the move's duration in seconds.
			hash ["position"] 	= pos;
			hash [enableTime ? "time" : "speed"] = speed;
			if (onComplete != null) {
				// oncomplete is a method name that iTween sends as a message, by default to the
				// moved object.
				hash ["oncomplete"] = onComplete;
			}
			if (name != null) {
				hash ["name"] = name;
			}
			iTween.MoveTo (target, hash);
		}

		/// <summary>
		/// フェードイン
		/// </summary>
		/// <param name="target">GameObject.</param>
		/// <param name="duration">フレーム数.</param>
		/// <param name="alpha">始点.</param>
		/// <param name="onFinish">終了時のコールバック.</param>
		public static void FadeOut (
			GameObject target,
			float duration,
            float alpha,
			UnityAction onFinish = null
			)
		{
			target.SetActive(true);
			TweenAlpha.Tween (target, duration, alpha, onFinish);
		}

		/// <summary>
		/// フェードアウト
		/// </summary>
		/// <param name="target">GameObject.</param>
		/// <param name="duration">フレーム数.</param>
		/// <param name="alpha">始点.</param>
		/// <param name="onFinish">終了時のコールバック.</param>
		public static void FadeIn(
			GameObject target,
			float duration,
			float alpha,
			UnityAction onFinish = null
			)
		{
			TweenAlpha.Tween (target, duration, alpha, 
				()=>
				{
					// The callback runs before SetActive(false), so it still sees the object
					// active.
					if(onFinish != null) onFinish.Invoke();
					target.SetActive(false);
				});
		}
	}
}
