using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;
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

	/// <summary>
	/// From the main menu into a game of that mode, past its first touch pause.
	/// </summary>
	public static void StartGame(AppMain.GameModes mode, bool keepSave = false)
	{
		ToMainMenu(keepSave);
		Tap(480, mode == AppMain.GameModes.Relaxed ? 287 : 344);
		Run(1.3f);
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
	/// A touch down at one point, held 0.2 s, and up at another.
	/// </summary>
	public static void Swipe(float x0, float y0, float x1, float y1)
	{
		Frame(At(TouchStatus.Down, x0, y0));
		Run(0.2f);
		Frame(At(TouchStatus.Up, x1, y1));
		Run(0.5f);
	}

	/// <summary>
	/// The middle of each collision cell on screen: 0-8 Top, 9-17 Front, 18-26 Left.
	/// </summary>
	public static readonly int[,] Cell = {
		{238, 197}, {281, 172}, {325, 147}, {281, 222}, {325, 197}, {368, 172}, {325, 247}, {368, 222}, {411, 197},
		{346, 384}, {346, 334}, {346, 284}, {390, 359}, {390, 309}, {390, 259}, {433, 334}, {433, 284}, {433, 234},
		{217, 334}, {217, 284}, {217, 234}, {260, 359}, {260, 309}, {260, 259}, {303, 384}, {303, 334}, {303, 284},
	};

	public static void TapCell(int cell)
	{
		Tap(Cell[cell, 0], Cell[cell, 1]);
	}

	/// <summary>
	/// The WORD label: the selected letters.
	/// </summary>
	public static string Word()
	{
		return LabelAt(790, 400);
	}

	/// <summary>
	/// The letters on the 27 visible cells, read as a player does: a tap on each shows its letter,
	/// a second tap takes it off again.
	/// </summary>
	public static string Letters()
	{
		string letters = "";
		for (int cell = 0; cell < 27; cell++)
		{
			TapCell(cell);
			letters += Word();
			TapCell(cell);
		}
		return letters;
	}

	public static string LabelAt(float x, float y)
	{
		Label label = AppMain.myScene.RootWidget.Children.OfType<Label>().FirstOrDefault(l => l.X == x && l.Y == y && l.Alpha > 0);
		return label == null ? null : label.Text;
	}

	/// <summary>
	/// One frame of acceleration, as a motion line gives it.
	/// </summary>
	public static void Motion(float ax, float ay, float az)
	{
		Sce.PlayStation.Core.Input.Motion.Frame.Acceleration = new Sce.PlayStation.Core.Vector3(ax, ay, az);
		Frame();
		Sce.PlayStation.Core.Input.Motion.Frame.Acceleration = new Sce.PlayStation.Core.Vector3(0, -1, 0);
	}

	/// <summary>
	/// The 2D sprites that show, as "file alpha".
	/// </summary>
	public static List<string> Sprites()
	{
		return SpriteRendererManager.scene.Children.OfType<Sce.PlayStation.HighLevel.GameEngine2D.SpriteUV>().Where(s => s.Color.W > 0).Select(s => s.TextureInfo.Texture.FileName + " " + s.Color.W).ToList();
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
