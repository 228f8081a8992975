using System;
using System.IO;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.UI;

/// <summary>
/// The start: sets up the shared systems, then runs the front end or the game, one frame at a
/// time.
/// </summary>
public class AppMain
{
	/// <summary>
	/// The values index the two high-score tables; Normal is the Relaxed game.
	/// </summary>
	public enum GameModes
	{
		Relaxed,
		TimeLimit,
		Normal = Relaxed,
	}

	public enum HighLevelModes
	{
		Frontend,
		Game,
	}

	public static GraphicsContext graphics;
	public static Sce.PlayStation.HighLevel.UI.Scene myScene;
	public static Random MyRandom = new Random();
	public static GameModes GameMode;
	public static cubemanager CubeManager;
	public static ParticleManager Particle;

	public static bool FirstTime = true;
	public static string FEFirstScreen;

	public static float XRatio;
	public static float YRatio;
	public static float BestRatio;

	public static bool OptionSoundOn;
	public static bool Tutorial1Done;
	public static bool Tutorial2Done;
	public static bool Tutorial3Done;
	public static bool Tutorial4Done;
	public static bool Tutorial5Done;
	public static bool Tutorial6Done;
	public static bool Tutorial7Done;
	public static bool Tutorial8Done;
	public static bool Tutorial9Done;

	static Music music;
	static bool SwitchPending;
	static HighLevelModes NewHighLevelMode;

	public static void Main(string[] args)
	{
		Initialize();
		while (true)
		{
			SystemEvents.CheckEvents();
			Update();
			Render();
		}
	}

	public static void Initialize()
	{
		graphics = new GraphicsContext();

		// The layout is authored for 960x544.
		XRatio = graphics.Screen.Width / 960.0f;
		YRatio = graphics.Screen.Height / 544.0f;
		BestRatio = Math.Min(XRatio, YRatio);

		UISystem.Initialize(graphics);
		myScene = new Sce.PlayStation.HighLevel.UI.Scene();
		UISystem.SetScene(myScene);

		new GameObjectManager();
		new SpriteRendererManager(graphics);
		new ImageFader();
		new TextFader();
		new FontController();
		new HighScoreData();
		new storage();
		music = new Music();

		new FEControl();
	}

	/// <summary>
	/// The second step, run by the splash once it shows.
	/// </summary>
	public static void Initialize2()
	{
		new SFX();
		new Cache();
		new Dictionary();
		CollisionData.Data = File.ReadAllBytes("/Application/Resources/collision.dat");
		Particle = new ParticleManager();
	}

	public static void Update()
	{
		Time.Update();
		inputcontroller.Update();

		if (CubeManager != null)
			CubeManager.Update();
		else if (FEControl.instance != null)
			FEControl.instance.Update();

		GameObjectManager.instance.UpdateGameObjects();
		ImageFader.instance.Update();
		TextFader.instance.Update();
		Music.Update();
		if (Particle != null)
			Particle.Update();
		SpriteRendererManager.PreRender();

		// Asked for from inside this frame's updates, so carried out once they are done.
		if (SwitchPending)
		{
			SwitchPending = false;
			FullSwitchHighLevelMode(NewHighLevelMode);
		}
	}

	public static void Render()
	{
		graphics.SetClearColor(0.0f, 0.0f, 0.0f, 1.0f);
		graphics.Clear();
		SpriteRendererManager.Render();
		MeshRendererManager.Render();
		if (Particle != null)
			Particle.Render();
		UISystem.Render();
		graphics.SwapBuffers();
	}

	public static void SwitchHighLevelMode(HighLevelModes mode)
	{
		NewHighLevelMode = mode;
		SwitchPending = true;
	}

	static void FullSwitchHighLevelMode(HighLevelModes mode)
	{
		Console.Write("SwitchHighLevelMode " + mode + "\n");
		if (mode == HighLevelModes.Game)
		{
			FEControl.instance.Dispose();
			CubeManager = new cubemanager();
			CubeManager.init(27);
		}
		else
		{
			CubeManager.Dispose();
			CubeManager = null;
			GameObjectManager.instance.DestroyAllGameObjects();
			Music.PlayMenuMusic();
			new FEControl();
		}
	}

	/// <summary>
	/// A random float in [0, range).
	/// </summary>
	public static float RANDOM_RANGE(float range)
	{
		return (float)MyRandom.NextDouble() * range;
	}
}
