using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Common.Managers;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// The game as the host starts it: a fresh engine, its own PlayerPrefs file, the server
	/// stand-in, the boot scene and the main scene's builder; driven by the host's commands.
	/// </summary>
	public class Game : IDisposable
	{
		public static readonly GameServer.Server server = StartServer();
		public readonly List<string> lines = new List<string>();
		readonly string prefs = Path.Combine(Path.GetTempPath(), "cars-test-" + Guid.NewGuid().ToString("N") + ".json");

		static GameServer.Server StartServer()
		{
			var s = new GameServer.Server();
			s.Output = line => StandIn.Print(line);
			s.Start();
			return s;
		}

		public Game(bool testLevel = false, bool boot = true)
		{
			Environment.SetEnvironmentVariable("CARS_PREFS", prefs);
			StandIn.Reset();
			// The loader's cache of visualisations outlives the engine's reset, as statics do.
			typeof(Cars.Skeletons.VisualisationsLoader).GetField("sizeToNameToPrefab", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			StandIn.Output = line => { lock (lines) lines.Add(line); };
			if (!boot)
				return;
			Host.MainScene.Register(server.BaseUrl);
			if (testLevel)
				Host.MainScene.BuildTestBoot();
			else
				new GameObject("StartGame").AddComponent<Gameplay.StartGame>();
			Frames(2);
		}

		public void Frames(int n)
		{
			for (int i = 0; i < n; i++)
				StandIn.Frame();
		}

		/// <summary>Runs host commands, one a line; returns the lines they printed.</summary>
		public List<string> Do(params string[] commands)
		{
			int from = lines.Count;
			foreach (string command in commands)
				Host.Program.Run(command.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			lock (lines) return lines.GetRange(from, lines.Count - from);
		}

		public string Screen() { return string.Join("\n", Do("screen")); }

		public T Get<T>() where T : Manager { return Manager.Get<T>(); }

		public string State { get { return Get<StateMachineManager>().currentState.GetType().Name; } }

		/// <summary>Title, level grid, level N, garage: buy the chosen car if needed, play.</summary>
		public void ToLevel(int levelNo)
		{
			Do("wait 9", "click playButton");
			Do("click " + LevelButton(levelNo));
			if (State == "GarageState" && Screen().Contains("button buyCarButton"))
				Do("click buyCarButton");
			Do("click playButton", "wait 1");
		}

		public string LevelButton(int levelNo)
		{
			foreach (string line in Do("screen"))
				if (line.StartsWith("button ") && line.EndsWith("[" + levelNo + "]"))
					return line.Substring(7, line.IndexOf(' ', 7) - 7);
			throw new Exception("no button for level " + levelNo);
		}

		/// <summary>Runs frames until a line holding text is printed (HTTP answers in real time).</summary>
		public bool WaitFor(string text)
		{
			for (int i = 0; i < 500 && !Printed(text); i++)
			{
				System.Threading.Thread.Sleep(10);
				StandIn.Frame();
			}
			return Printed(text);
		}

		public bool Printed(string text) { lock (lines) return lines.Exists(l => l.Contains(text)); }

		public void Dispose()
		{
			StandIn.Reset();
			StandIn.Output = Console.WriteLine;
			File.Delete(prefs);
		}
	}
}
