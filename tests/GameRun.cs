// Starts the game as the example does (scenes registered, "Title" loaded, a fresh data folder) and
// drives it with the example's input lines; frames run as fast as they can.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.Momotaro.Game;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameRun : IDisposable
{
	public readonly string DataFolder;
	readonly ExampleInput input = new ExampleInput();

	public GameRun(string dataFolder = null)
	{
		EngineLoop.Shutdown();
		UnityEngine.Random.InitState(1);
		DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Application.DataFolder = DataFolder;
		GameScenes.Register();
		EngineLoop.LoadScene("Title");
	}

	/// <summary>Carries out example input lines; a mistake fails the test.</summary>
	public void Do(params string[] lines)
	{
		foreach (string line in lines)
		{
			string why = input.Run(line);
			Assert.True(why == null, line + ": " + why);
			EngineLoop.Run(Math.Max(input.Waiting, EngineLoop.FrameTime));
			input.Waiting = 0;
		}
	}

	public string Screen { get { return ExampleInput.Screen(); } }

	public static GameObject Active(string name) { return GameObject.Find(name); }
	public static string TextOf(string name) { return Active(name).GetComponent<UnityEngine.UI.Text>().text; }
	public static int OniCount() { return UnityEngine.Object.FindObjectsOfType<ExTargetController>().Count(c => !(c is PlayerTargetController)); }

	public void Dispose() { EngineLoop.Shutdown(); }
}

public static class GameRunSteps
{
	/// <summary>From the title into InGame.</summary>
	public static GameRun ToInGame(this GameRun game)
	{
		game.Do("wait 2.5", "click TapToStart", "wait 2");
		return game;
	}

	/// <summary>A first play: into InGame, the opening story skipped, the talk closed.</summary>
	public static GameRun PastOpening(this GameRun game)
	{
		game.ToInGame().Do("wait 4", "click SkipButton", "wait 4", "click TalkButton", "wait 2");
		return game;
	}

	/// <summary>A saved game past the opening and the tutorial (plus the given saved values), resumed into InGame.</summary>
	public static GameRun Resumed(params object[] saved)
	{
		var game = new GameRun();
		var data = new Dictionary<string, object> { { "isTutorial", false }, { "storyViewCount", 1 } };
		for (int i = 0; i < saved.Length; i += 2) data[(string)saved[i]] = saved[i + 1];
		PlayDataManager.Instance.Save(typeof(StoryDataManager).FullName, data);
		game.Do("wait 2.5", "click TapToStart", "wait 3");
		return game;
	}

	/// <summary>Two touches on the oldest oni, as a finger would, until it is gone.</summary>
	public static GameRun DefeatOni(this GameRun game)
	{
		game.Do("touch oni(Clone)", "wait 2", "touch oni(Clone)", "wait 3");
		return game;
	}
}
