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
	/// <summary>The game is in the background: waits let the time pass with no frames.</summary>
	public bool Paused { get; private set; }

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
			case "slide":
				return Slide(arg);
			case "touch":
				return Touch(arg);
			case "screen":
				Console.Write(Screen());
				return null;
			case "pause":
				EngineLoop.Broadcast("OnApplicationPause", true);
				Paused = true;
				return null;
			case "resume":
				Paused = false;
				EngineLoop.Broadcast("OnApplicationPause", false);
				return null;
			case "quit":
				EngineLoop.Broadcast("OnApplicationQuit", null);
				Quit = true;
				return null;
			default:
				return "unknown command " + words[0] + " (wait, click, slide, touch, screen, pause, resume, quit)";
		}
	}

	// "NAME N": the Nth active object of that name, counting from 1 in the order screen prints them;
	// "NAME": the newest of that name, the popup on top
	static string FindActive(string arg, out GameObject target)
	{
		target = null;
		int n = 0, space = arg.LastIndexOf(' ');
		bool numbered = space > 0 && int.TryParse(arg.Substring(space + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out n);
		string name = numbered ? arg.Substring(0, space).TrimEnd() : arg;
		GameObject[] found = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).ToArray();
		if (found.Length == 0) return "no active object named " + name;
		if (!numbered) n = found.Length;
		if (n < 1 || n > found.Length) return "there are " + found.Length + " active objects named " + name + ", not " + n;
		target = found[n - 1];
		return null;
	}

	static string Click(string arg)
	{
		string why = FindActive(arg, out GameObject target);
		if (why != null) return why;
		why = EventSystem.Click(target);
		return why == null ? null : "can't click " + target.name + ": " + why;
	}

	static string Slide(string arg)
	{
		int space = arg.LastIndexOf(' ');
		if (space < 0 || !float.TryParse(arg.Substring(space + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float value)) return "slide takes a name and a number";
		string why = FindActive(arg.Substring(0, space).TrimEnd(), out GameObject target);
		if (why != null) return why;
		Slider slider = target.GetComponent<Slider>();
		if (slider == null) return "no Slider on " + target.name;
		if (!slider.IsInteractable()) return target.name + " is not interactable";
		slider.value = value;
		return null;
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
