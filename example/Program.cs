// The start: plays the engine's part. It has the game register its scenes, loads "Title", runs frames
// in real time and turns the typed lines (from the keyboard, or a file given as the argument) into input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using jp.co.Fentatro.Momotaro.Game;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		TextReader reader = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		var lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = reader.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();

		GameScenes.Register();
		EngineLoop.LoadScene("Title");
		var input = new ExampleInput();
		var clock = Stopwatch.StartNew();
		double next = 0;
		while (!input.Quit && !Application.QuitRequested)
		{
			if (input.Waiting <= 0 && lines.TryTake(out string line))
			{
				Console.WriteLine("> " + line);
				string why = input.Run(line);
				if (why != null) Console.WriteLine(why);
				continue;
			}
			if (input.Waiting <= 0 && lines.IsCompleted) break;
			if (input.Paused && input.Waiting > 0)
			{
				// in the background: the time passes with no frames
				Thread.Sleep(TimeSpan.FromSeconds(input.Waiting));
				next += input.Waiting;
				input.Waiting = 0;
				continue;
			}
			EngineLoop.Frame(EngineLoop.FrameTime);
			input.Waiting -= EngineLoop.FrameTime;
			next += EngineLoop.FrameTime;
			double ahead = next - clock.Elapsed.TotalSeconds;
			if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
		}
	}
}
