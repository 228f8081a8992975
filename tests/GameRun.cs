using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Sce.PlayStation.Core.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as AppMain.Main does and plays it frame by frame, 60 a second, on a test clock;
/// touches go in through the stand-in's touch data, so inputcontroller broadcasts them.
/// </summary>
public static class GameRun
{
	static double Now;
	public static StringWriter Log;

	static GameRun()
	{
		Time.Now = () => Now;
	}

	/// <summary>
	/// Ends what a previous test left running, then starts the game from its splash.
	/// </summary>
	public static void Start(bool keepSave = false)
	{
		if (AppMain.CubeManager != null)
		{
			AppMain.CubeManager.Dispose();
			AppMain.CubeManager = null;
		}
		if (FEControl.instance != null)
			FEControl.instance.Dispose();
		if (!keepSave)
			File.Delete("/Documents/data.dat");
		Log = new StringWriter();
		Console.SetOut(Log);
		Time.fixedTime = 1;
		AppMain.FirstTime = true;
		// The game makes one Music, whose finalizer disposes the shared player: a restart keeps the
		// old one from being finalized under the new one.
		object music = typeof(AppMain).GetField("music", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		if (music != null)
			GC.SuppressFinalize(music);
		AppMain.Initialize();
	}

	/// <summary>
	/// Past the splash and the title, to the main menu.
	/// </summary>
	public static void ToMainMenu(bool keepSave = false)
	{
		Start(keepSave);
		Run(1.2f);
		Tap(480, 458);
		Run(1.0f);
	}

	public static void Run(float seconds)
	{
		for (int i = 0; i < (int)Math.Round(seconds * 60); i++)
			Frame();
	}

	static void Frame(params TouchData[] touches)
	{
		Touch.Frame = touches.ToList();
		Now += 1.0 / 60.0;
		AppMain.Update();
		Touch.Frame = new List<TouchData>();
	}

	static TouchData At(TouchStatus status, float x, float y)
	{
		TouchData t = new TouchData();
		t.Status = status;
		t.X = x / 960.0f - 0.5f;
		t.Y = y / 544.0f - 0.5f;
		return t;
	}

	/// <summary>
	/// A touch down at one screen pixel and up on the next frame.
	/// </summary>
	public static void Tap(float x, float y)
	{
		Frame(At(TouchStatus.Down, x, y));
		Frame(At(TouchStatus.Up, x, y));
	}

	/// <summary>
	/// The UI widgets that show, as the stand-in's screen line prints them.
	/// </summary>
	public static List<string> Shown()
	{
		return AppMain.myScene.RootWidget.Children.Where(w => w.Visible && w.Alpha > 0).Select(w => w.Describe()).ToList();
	}

	public static bool Shows(string widget)
	{
		return Shown().Any(s => s.StartsWith(widget));
	}
}
