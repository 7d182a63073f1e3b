// Stand-in for the uGUI tween components (TweenMain, TweenAlpha, TweenScale, TweenPos in
// UnityEngine.UI). PlayForward runs a component set up on an object (duration, from, to) and raises
// OnFinished at the end. The static Tween calls add a one-shot component that tweens from the
// current value to the given one, calls onFinish and removes itself. Values change over frames with
// Time.deltaTime, linearly.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class TweenMain : MonoBehaviour
	{
		public float duration = 1f;
		public UnityEvent OnFinished = new UnityEvent();

		float elapsed;
		bool playing, oneShot;
		UnityAction onFinish;

		public void PlayForward()
		{
			elapsed = 0f;
			playing = true;
			Apply(0f);
		}

		protected static T Begin<T>(GameObject go, float duration, UnityAction onFinish) where T : TweenMain
		{
			T tween = go.AddComponent<T>();
			tween.duration = duration;
			tween.onFinish = onFinish;
			tween.oneShot = true;
			return tween;
		}

		void Update()
		{
			if (!playing) return;
			elapsed += Time.deltaTime;
			float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
			Apply(t);
			if (t < 1f) return;
			playing = false;
			if (oneShot) Destroy(this);
			if (onFinish != null) onFinish();
			OnFinished.Invoke();
		}

		/// <summary>Sets the tweened value at t (0 = from, 1 = to).</summary>
		protected virtual void Apply(float t) { }
	}

	public class TweenAlpha : TweenMain
	{
		public float from = 1f;
		public float to = 1f;

		/// <summary>Fades go's CanvasGroup, or else its Graphic, from its current alpha to alpha.</summary>
		public static TweenAlpha Tween(GameObject go, float duration, float alpha, UnityAction onFinish)
		{
			TweenAlpha tween = Begin<TweenAlpha>(go, duration, onFinish);
			tween.from = tween.Alpha;
			tween.to = alpha;
			tween.PlayForward();
			return tween;
		}

		float Alpha
		{
			get
			{
				CanvasGroup group = GetComponent<CanvasGroup>();
				if (group != null) return group.alpha;
				Graphic graphic = GetComponent<Graphic>();
				return graphic != null ? graphic.color.a : 1f;
			}
			set
			{
				CanvasGroup group = GetComponent<CanvasGroup>();
				Graphic graphic = GetComponent<Graphic>();
				if (group != null) group.alpha = value;
				else if (graphic != null)
				{
					Color c = graphic.color;
					c.a = value;
					graphic.color = c;
				}
			}
		}

		protected override void Apply(float t) { Alpha = from + (to - from) * t; }
	}

	public class TweenScale : TweenMain
	{
		public Vector3 from = Vector3.one;
		public Vector3 to = Vector3.one;

		public static TweenScale Tween(GameObject go, float duration, Vector3 from, Vector3 to, UnityAction onFinish = null)
		{
			TweenScale tween = Begin<TweenScale>(go, duration, onFinish);
			tween.from = from;
			tween.to = to;
			tween.PlayForward();
			return tween;
		}

		public static TweenScale Tween(GameObject go, float duration, Vector3 to, UnityAction onFinish = null)
		{
			return Tween(go, duration, go.transform.localScale, to, onFinish);
		}

		protected override void Apply(float t) { transform.localScale = from + (to - from) * t; }
	}

	public class TweenPos : TweenMain
	{
		public Vector3 from;
		public Vector3 to;
		public Space space = Space.World;

		public static TweenPos Tween(GameObject go, float duration, Vector3 to, UnityAction onFinish, Space space)
		{
			TweenPos tween = Begin<TweenPos>(go, duration, onFinish);
			tween.space = space;
			tween.from = space == Space.Self ? go.transform.localPosition : go.transform.position;
			tween.to = to;
			tween.PlayForward();
			return tween;
		}

		protected override void Apply(float t)
		{
			Vector3 p = from + (to - from) * t;
			if (space == Space.Self) transform.localPosition = p;
			else transform.position = p;
		}
	}
}
