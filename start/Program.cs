// The program's start: plays the engine's part and no more. It sets the build's scenes and the hooks that build
// them, supplies the prefabs the code loads from Resources, feeds the console to the input stand-in, calls the
// game's [RuntimeInitializeOnLoadMethod] methods, loads the first scene (SceneName.Master) and runs the frame loop.
//
//   start [--frames N]
//
// Frames have a fixed delta of 1/60 s and are paced to the wall clock, as a display would. The loop ends on
// Application.Quit, at the end of standard input, or after N frames when --frames is given (then the end of
// standard input does not end it). GAME_DATA_PATH sets the folder the game saves to.
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Start
{
	public static class Program
	{
		private const float kDeltaTime = 1f / 60f;

		private static Assembly gameAssembly;
		private static bool firstSceneLoaded;

		public static Assembly GameAssembly
		{
			get { return Program.gameAssembly; }
		}

		/// <summary>The project's layer settings, there before any of the game's code runs (it reads them into static
		/// filters): the game's user layers from 8 on, in the order of its layer list (the settings' own indices are not at
		/// hand).</summary>
		public static void NameLayers()
		{
			int layer = 8;
			foreach (SmartTagsAndLayers.Layer name in SmartTagsAndLayers.Layers.List)
			{
				if (LayerMask.NameToLayer(name.Name) < 0)
				{
					LayerMask.SetLayerName(layer++, name.Name);
				}
			}
			// The project's physics settings: the riders pass through each other.
			Physics2D.IgnoreLayerCollision(SmartTagsAndLayers.Layers.Hero.Get, SmartTagsAndLayers.Layers.Hero.Get);
		}

		public static int Main(string[] args)
		{
			int frames = -1;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--frames" && i + 1 < args.Length && int.TryParse(args[i + 1], out frames) && frames >= 0)
				{
					i++;
					continue;
				}
				Console.Error.WriteLine("usage: start [--frames N]");
				return 2;
			}

			Program.gameAssembly = typeof(MasterManager).Assembly;
			Program.NameLayers();
			// The stand-in runs one physics step a frame: its fixed step is the frame's length, so the bodies keep real time.
			Time.fixedDeltaTime = kDeltaTime;
			EngineLoop.BuildSceneNames = Scenes.BuildSceneNames();
			EngineLoop.SceneContent = Program.OnSceneContent;
			Supplies.RegisterResources();
			ConsoleInput input = ConsoleInput.Begin();

			// The engine's start-up order: the early load types, then the first scene (build index 0).
			EngineLoop.RunRuntimeInitializeMethods(Program.gameAssembly, RuntimeInitializeLoadType.SubsystemRegistration);
			EngineLoop.RunRuntimeInitializeMethods(Program.gameAssembly, RuntimeInitializeLoadType.AfterAssembliesLoaded);
			EngineLoop.RunRuntimeInitializeMethods(Program.gameAssembly, RuntimeInitializeLoadType.BeforeSplashScreen);
			EngineLoop.RunRuntimeInitializeMethods(Program.gameAssembly, RuntimeInitializeLoadType.BeforeSceneLoad);
			SceneManager.LoadScene(0);

			// A frame late by more than a frame is not caught up: the next one starts at once and the pace goes on from it.
			Stopwatch clock = Stopwatch.StartNew();
			double next = 0.0;
			int frame = 0;
			while (!EngineLoop.QuitRequested && (frames >= 0 ? frame < frames : !input.ended))
			{
				EngineLoop.Step(kDeltaTime);
				frame++;
				next += kDeltaTime * 1000.0;
				double now = clock.Elapsed.TotalMilliseconds;
				if (next > now)
				{
					Thread.Sleep((int)(next - now));
				}
				else if (now - next > kDeltaTime * 1000.0)
				{
					next = now;
				}
			}
			EngineLoop.Quit();
			return 0;
		}

		// Builds a scene when its load completes; after the first scene, the AfterSceneLoad methods run (its objects
		// are awake, none is started yet).
		private static void OnSceneContent(Scene scene)
		{
			Scenes.Build(scene);
			if (!Program.firstSceneLoaded)
			{
				Program.firstSceneLoaded = true;
				EngineLoop.RunRuntimeInitializeMethods(Program.gameAssembly, RuntimeInitializeLoadType.AfterSceneLoad);
			}
		}
	}
}
