// The example's input: turns typed lines into what a player does (DESIGN.md, "Example input").
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ExampleInput
{
	/// <summary>Seconds of game time still to run before the next line is taken.</summary>
	public float Waiting { get; set; }
	public bool Quit { get; private set; }

	/// <summary>Carries out one line; returns what went wrong, or null.</summary>
	public string Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return null;
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "wait":
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return "wait takes seconds";
				Waiting = seconds;
				return null;
			case "click":
				return Click(arg);
			case "touch":
				return Touch(arg);
			case "screen":
				Console.Write(Screen());
				return null;
			case "pause":
				EngineLoop.Broadcast("OnApplicationPause", true);
				return null;
			case "resume":
				EngineLoop.Broadcast("OnApplicationPause", false);
				return null;
			case "quit":
				EngineLoop.Broadcast("OnApplicationQuit", null);
				Quit = true;
				return null;
			default:
				return "unknown command " + words[0] + " (wait, click, touch, screen, pause, resume, quit)";
		}
	}

	// the newest of that name: the popup on top
	static GameObject FindActive(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).LastOrDefault(g => g.name == name);
	}

	static string Click(string name)
	{
		GameObject target = FindActive(name);
		if (target == null) return "no active object named " + name;
		string why = EventSystem.Click(target);
		return why == null ? null : "can't click " + name + ": " + why;
	}

	static string Touch(string name)
	{
		// the oldest of that name: where world objects overlap, a touch reaches the oldest
		GameObject target = GameObject.Find(name);
		if (target == null) return "no active object named " + name;
		Camera camera = Camera.main;
		if (camera == null) return "no camera";
		Input.Tap(camera.WorldToScreenPoint(target.transform.position));
		return null;
	}

	/// <summary>The active texts and images, in the order of the scene.</summary>
	public static string Screen()
	{
		var text = new System.Text.StringBuilder();
		foreach (Graphic g in UnityEngine.Object.FindObjectsOfType<Graphic>())
		{
			if (!g.enabled) continue;
			if (g is Text t && t.text != "") text.AppendLine("  text  " + t.name + ": " + t.text.Replace("\n", " / "));
			else if (g is Image i) text.AppendLine("  image " + i.name + (i.sprite != null ? " [" + i.sprite.name + "]" : ""));
		}
		return text.ToString();
	}
}
