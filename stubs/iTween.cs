// Stand-in for the iTween animation plugin: MoveTo, ScaleTo, RotateAdd and ValueTo add an iTween
// component to the target object that tweens over frames (Time.deltaTime) for "time" seconds (or
// distance / "speed"), after "delay", eased by "easetype". ValueTo sends "onupdate" with the current
// float each frame; at the end "oncomplete" is sent (with "oncompleteparams") to "oncompletetarget",
// by default the target, through SendMessage. "looptype" loop starts the tween again instead.
// Hash keys are read without regard to case ("easeType" works as "easetype").
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutQuad, easeOutQuart, easeOutBounce }
	public enum LoopType { none, loop }

	enum Kind { Move, Scale, Rotate, Value }

	Kind kind;
	Hashtable args;
	string tweenName;
	float time, delay, elapsed;
	EaseType ease;
	LoopType loop;
	bool running, done;
	Vector3 from, to;
	Vector3[] path;
	float valueFrom, valueTo;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args); }

	/// <summary>Stops the tweens on target that were given this "name".</summary>
	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			if (tween.tweenName == name) tween.TweenStop();
	}

	static void Launch(GameObject target, Kind kind, Hashtable given)
	{
		var args = new Hashtable();
		foreach (DictionaryEntry e in given) args[e.Key.ToString().ToLowerInvariant()] = e.Value;
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.tweenName = args["name"] as string;
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tween.ease = ReadEnum(args["easetype"], EaseType.linear);
		tween.loop = ReadEnum(args["looptype"], LoopType.none);
	}

	static T ReadEnum<T>(object value, T fallback) where T : struct
	{
		if (value is T typed) return typed;
		if (value is string text && Enum.TryParse(text, true, out T parsed)) return parsed;
		return fallback;
	}

	void Update()
	{
		// args is null on a copy made by Instantiate, which does not carry a running tween.
		if (done || args == null) return;
		if (delay > 0f)
		{
			delay -= Time.deltaTime;
			if (delay > 0f) return;
		}
		if (!running)
		{
			running = true;
			TweenBegin();
		}
		elapsed += Time.deltaTime;
		float p = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		TweenApply(Ease(p));
		if (p < 1f) return;
		if (loop == LoopType.loop)
		{
			elapsed = 0f;
			TweenBegin();
			return;
		}
		done = true;
		Destroy(this);
		if (args["oncomplete"] is string method)
		{
			GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
			receiver.SendMessage(method, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
	}

	// Start values are taken when the tween starts moving (after its delay).
	void TweenBegin()
	{
		switch (kind)
		{
			case Kind.Move:
				from = transform.position;
				path = args["path"] as Vector3[];
				if (path == null) to = (Vector3)args["position"];
				if (args.ContainsKey("speed")) time = PathLength() / Convert.ToSingle(args["speed"]);
				break;
			case Kind.Scale:
				from = transform.localScale;
				to = (Vector3)args["scale"];
				break;
			case Kind.Rotate:
				from = transform.localEulerAngles;
				to = from + new Vector3(Read("x"), Read("y"), Read("z"));
				break;
			case Kind.Value:
				valueFrom = Convert.ToSingle(args["from"]);
				valueTo = Convert.ToSingle(args["to"]);
				break;
		}
	}

	float Read(string key) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0f; }

	float PathLength()
	{
		if (path == null) return Vector3.Distance(from, to);
		float length = 0f;
		for (int i = 1; i < path.Length; i++) length += Vector3.Distance(path[i - 1], path[i]);
		return length;
	}

	void TweenApply(float e)
	{
		switch (kind)
		{
			case Kind.Move:
				transform.position = path != null ? PathPoint(e) : from + (to - from) * e;
				break;
			case Kind.Scale:
				transform.localScale = from + (to - from) * e;
				break;
			case Kind.Rotate:
				transform.localEulerAngles = from + (to - from) * e;
				break;
			case Kind.Value:
				if (args["onupdate"] is string method)
					gameObject.SendMessage(method, valueFrom + (valueTo - valueFrom) * e, SendMessageOptions.DontRequireReceiver);
				break;
		}
	}

	// Straight segments between the path's points, each taking an equal share of the time.
	Vector3 PathPoint(float e)
	{
		if (path.Length == 1) return path[0];
		float at = Mathf.Clamp01(e) * (path.Length - 1);
		int i = Math.Min((int)at, path.Length - 2);
		return path[i] + (path[i + 1] - path[i]) * (at - i);
	}

	float Ease(float t)
	{
		switch (ease)
		{
			case EaseType.easeInOutQuad:
				return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeOutQuart:
				return 1f - (1f - t) * (1f - t) * (1f - t) * (1f - t);
			case EaseType.easeOutBounce:
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			default:
				return t;
		}
	}

	void TweenStop()
	{
		done = true;
		Destroy(this);
	}
}
