/*
 * Runs the front-end screens as a state machine and cross-fades between two full-screen background
 * sprites. The constructor fills a table of entry, update and exit callbacks indexed by FEModes,
 * then starts either the splash or the screen named by AppMain.FEFirstScreen. Each frame, Update
 * advances the background fade, runs the current mode's update and then applies any switch
 * requested through SwitchFEMode. Each mode's callbacks create an FEBase screen on entry, forward
 * Update to it and End it on exit, keeping it in CurrentScreen.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

public class FEControl
{
	public delegate void FunctionCall();
	private const int NumFEModes = 6;
	/// <summary>
	/// Modes index FEModeFSM by their integer value, so their order must match the order in which
	/// the constructor fills the table. MAX marks "no mode" for both the current and the pending
	/// mode.
	/// </summary>
	public enum FEModes
	{
		TitleScreen,
		MainMenu,
		HighScores,
		Credits,
		FadeThenLoad,
		Splash,
		MAX,
	}

	private struct FSMData
	{
		public string name;
		public FunctionCall OnEntry;
		public FunctionCall OnUpdate;
		public FunctionCall OnExit;

		public FSMData(string _name, FunctionCall _OnEntry,FunctionCall _OnUpdate, FunctionCall _OnExit)
		{
			name = _name;
			OnEntry = _OnEntry;
			OnUpdate = _OnUpdate;
			OnExit = _OnExit;
		}
	}

	FSMData[] FEModeFSM;
	FEModes CurrentFEMode, NewFEMode;
	GameObject[] Backgrounds;
	/// <summary>
	/// Slot 0 starts as the visible slot and slot 1 as the hidden one; FadeInBackground swaps these
	/// roles.
	/// </summary>
	int BackgroundOn, BackgroundOff = 1;
	string[] BackgroundFiles = new string[2];
	float FadeTime;
	Sce.PlayStation.Core.Graphics.GraphicsContext graphics;
	FEBase CurrentScreen;
	public static FEControl instance;
	public FEControl()
	{
		// Set first because the screen started at the end of the constructor calls back through
		// instance.
		instance = this;

		graphics = AppMain.graphics;

		Backgrounds = new GameObject[2];
		Backgrounds[0] = new GameObject("Background1");
		Backgrounds[0].AddMeshSpriteRenderer();
		BackgroundFiles[0] = "";
		Backgrounds[0].transform.LocalPosition = Sce.PlayStation.Core.Vector3.Zero;
		// Both sprites start fully transparent, so nothing shows until FadeInBackground loads a
		// texture and Update raises its alpha.
		Backgrounds[0].spriterenderer.SetColor(new Vector4(1.0f, 1.0f, 1.0f, 0.0f));

		Backgrounds[1] = new GameObject("Background2");
		Backgrounds[1].AddMeshSpriteRenderer();
		BackgroundFiles[1] = "";
		Backgrounds[1].transform.LocalPosition = Sce.PlayStation.Core.Vector3.Zero;
		Backgrounds[1].spriterenderer.SetColor(new Vector4(1.0f, 1.0f, 1.0f, 0.0f));

		FEModeFSM = new FSMData[NumFEModes];

		int i = 0;

		FEModeFSM[i++] = new FSMData("Title",
			new FunctionCall(TitleOnEntry),
			new FunctionCall(TitleOnUpdate),
			new FunctionCall(TitleOnExit));
		FEModeFSM[i++] = new FSMData("MainMenu",
			new FunctionCall(MainMenuOnEntry),
			new FunctionCall(MainMenuOnUpdate),
			new FunctionCall(MainMenuOnExit));
		FEModeFSM[i++] = new FSMData("HighScores",
			new FunctionCall(HighScoresOnEntry),
			new FunctionCall(HighScoresOnUpdate),
			new FunctionCall(HighScoresOnExit));
		FEModeFSM[i++] = new FSMData("Credits",
			new FunctionCall(CreditsOnEntry),
			new FunctionCall(CreditsOnUpdate),
			new FunctionCall(CreditsOnExit));
		FEModeFSM[i++] = new FSMData("FadeThenLoad",
			new FunctionCall(FTLOnEntry),
			new FunctionCall(FTLOnUpdate),
			new FunctionCall(FTLOnExit));
		FEModeFSM[i++] = new FSMData("Splash",
			new FunctionCall(SplashOnEntry),
			new FunctionCall(SplashOnUpdate),
			new FunctionCall(SplashOnExit));

		// Starting at MAX makes the first FullSwitchFEMode skip OnExit, because there is no
		// previous mode to leave.
		CurrentFEMode = FEModes.MAX;
		NewFEMode = FEModes.MAX;

		if (AppMain.FirstTime)
		{
			AppMain.FirstTime = false;
			FullSwitchFEMode(FEModes.Splash);
		}
		else
		{
			switch (AppMain.FEFirstScreen)
			{
				case "mainmenu":
					FullSwitchFEMode(FEModes.MainMenu);
					break;
				case "highscores":
					FullSwitchFEMode(FEModes.HighScores);
					break;
			}
		}
	}

	/// <summary>
	/// Loads filename into the hidden slot and makes it the one fading in, so the previously
	/// visible image fades out over the next second. The texture unloaded first belongs to the slot
	/// about to be reused, which holds the image that had already faded out.
	/// </summary>
	public void FadeInBackground(string filename)
	{
		TextureManager.Unload(BackgroundFiles[BackgroundOff]);

		if (BackgroundOn == 0)
		{
			BackgroundOn = 1;
			BackgroundOff = 0;
		}
		else
		{
			BackgroundOn = 0;
			BackgroundOff = 1;
		}

		FadeTime = 0.0f;
		BackgroundFiles[BackgroundOn] = filename;
		Backgrounds[BackgroundOn].spriterenderer.InitSpriteTexture(BackgroundFiles[BackgroundOn]);
		Backgrounds[BackgroundOn].spriterenderer.WillRender(true);
	}



	public void Dispose()
	{
		if (CurrentScreen != null)
		{
			CurrentScreen.End();
		}
		CurrentScreen = null;
		if (BackgroundFiles[0] != "")
		{
			TextureManager.Unload(BackgroundFiles[0]);
		}
		if (BackgroundFiles[1] != "")
		{
			TextureManager.Unload(BackgroundFiles[1]);
		}
		Backgrounds[0].Dispose();
		Backgrounds[1].Dispose();

		Backgrounds[0] = null;
		Backgrounds[1] = null;
		Backgrounds = null;
		instance = null;
	}

	public void Update()
	{
		// The fade lasts one second of real time. Example: 0.25 s after a swap, the outgoing
		// sprite has alpha 0.75 and the incoming one 0.25; from 1 s on they stay at 0 and 1.
		FadeTime += Time.RealdeltaTime * 1.0f;
		if (FadeTime >= 1.0f)
		{
			FadeTime = 1.0f;
		}

		Backgrounds[BackgroundOff].spriterenderer.SetColor(new Vector4(1.0f, 1.0f, 1.0f, 1.0f - FadeTime));
		Backgrounds[BackgroundOn].spriterenderer.SetColor(new Vector4(1.0f, 1.0f, 1.0f, FadeTime));

		// Switches are applied only after this call returns, so a screen that requests a change
		// during its own Update is not ended while that Update is still running.
		FEModeFSM[(int)CurrentFEMode].OnUpdate();

		if (NewFEMode != FEModes.MAX)
		{
			FullSwitchFEMode(NewFEMode);
			// Cleared after the switch, so a request made from inside the new screen's Start is
			// cleared as well.
			NewFEMode = FEModes.MAX;
		}
	}
	/// <summary>
	/// Picks strue or sfalse by sw, disposes the old asset first and sizes the box by
	/// AppMain.BestRatio.
	/// </summary>
	public void UpdateGfx(ImageBox IB, bool sw, string strue, string sfalse)
	{
		if (IB.Image != null)
		{
			IB.Image.Dispose();
		}

		ImageAsset IA;
		if (sw)
		{
			IA = new ImageAsset(strue);
		}
		else
		{
			IA = new ImageAsset(sfalse);
		}
		// The box keeps the asset until the next call or its FadeOff disposes it.
		IB.Image = IA;
		IB.SetSize(IB.Image.Width * AppMain.BestRatio, IB.Image.Height * AppMain.BestRatio);
	}

	/// <summary>
	/// Only records the request, and Update performs it at the end of a frame. A request for the
	/// current mode is ignored, and if several are made before then, the last one wins.
	/// </summary>
	public void SwitchFEMode(FEModes newMode)
	{
		if (newMode == CurrentFEMode) return;

		NewFEMode = newMode;
	}

	/// <summary>
	/// The old mode's exit ends and drops its screen before the new mode's entry creates and starts
	/// the next one.
	/// </summary>
	private void FullSwitchFEMode(FEModes newMode)
	{
		if (CurrentFEMode < FEModes.MAX)
		{
			FEModeFSM[(int)CurrentFEMode].OnExit();
		}

		CurrentFEMode = newMode;

		FEModeFSM[(int)CurrentFEMode].OnEntry();
	}


	private void TitleOnEntry()
	{
		Console.Write("TitleOnEntry\n");
		CurrentScreen = new titlescreen();
		CurrentScreen.Start();
	}
	private void TitleOnUpdate()
	{
		CurrentScreen.Update();
	}

	private void TitleOnExit()
	{
		CurrentScreen.End();
		CurrentScreen = null;
		Console.Write("TitleOnExit\n");
	}


	private void MainMenuOnEntry()
	{
		Console.Write("MainMenuOnEntry\n");

		CurrentScreen = new mainmenu();
		CurrentScreen.Start();
	}
	private void MainMenuOnUpdate()
	{
		CurrentScreen.Update();
	}

	private void MainMenuOnExit()
	{
		CurrentScreen.End();
		CurrentScreen = null;
		Console.Write("MainMenuOnExit\n");
	}

	private void HighScoresOnEntry()
	{
		Console.Write("HighScoresOnEntry\n");

		CurrentScreen = new highscores();
		CurrentScreen.Start();
	}
	private void HighScoresOnUpdate()
	{
		CurrentScreen.Update();
	}

	private void HighScoresOnExit()
	{
		CurrentScreen.End();
		CurrentScreen = null;
		Console.Write("HighScoresOnExit\n");
	}

	private void CreditsOnEntry()
	{
		Console.Write("CreditsOnEntry\n");

		CurrentScreen = new credits();
		CurrentScreen.Start();
	}
	private void CreditsOnUpdate()
	{
		CurrentScreen.Update();
	}

	private void CreditsOnExit()
	{
		CurrentScreen.End();
		CurrentScreen = null;
		Console.Write("CreditsOnExit\n");
	}

	private void FTLOnEntry()
	{
		Music.FadeOff();
		Console.Write("FTLOnEntry\n");

		CurrentScreen = new FadeThenLoad();
		CurrentScreen.Start();
	}
	private void FTLOnUpdate()
	{
		CurrentScreen.Update();
	}

	private void FTLOnExit()
	{
		CurrentScreen.End();
		CurrentScreen = null;
		Console.Write("FTLOnExit\n");
	}

	private void SplashOnEntry()
	{
		Console.Write("SplashOnEntry\n");

		CurrentScreen = new Splash();
		CurrentScreen.Start();
	}
	private void SplashOnUpdate()
	{
		CurrentScreen.Update();
	}

	private void SplashOnExit()
	{
		CurrentScreen.End();
		CurrentScreen = null;
		Console.Write("SplashOnExit\n");
	}


}
