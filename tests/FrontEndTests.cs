/*
 * Drives the front end from the splash onward and checks it through the console log and the
 * widgets on screen. The areas covered are the delayed dictionary load, the blinking title prompt,
 * the main menu buttons and volume icon, the high score and credits screens, the save file round
 * trip, and the fade into a game. GameRun.Start deletes the save file unless asked to keep it, and
 * ToMainMenu and StartGame both begin with it.
 */
using System.IO;
using Xunit;

public class FrontEndTests
{
	[Fact]
	public void SplashRunsTheSecondStepThenTheTitleTapOpensTheMainMenu()
	{
		GameRun.Start();
		GameRun.Run(0.9f);
		// The dictionary load is logged only between 0.9 s and 1.2 s after start, so the splash's
		// second step waits rather than running on the first frame.
		Assert.DoesNotContain("Reading Dictionary", GameRun.Log.ToString());
		GameRun.Run(0.3f);
		Assert.Contains("Reading Dictionary", GameRun.Log.ToString());
		// The prompt blinks: shown for a quarter second, hidden for the next.
		bool shown = false, hidden = false;
		// Thirty frames cover half a second, enough for a quarter-second blink to be both shown
		// and hidden.
		for (int i = 0; i < 30; i++)
		{
			GameRun.Run(1.0f / 60);
			if (GameRun.Shows("ImageBox /Application/Resources/Frontend/titlescreen/startgame.png 480,458"))
				shown = true;
			else
				hidden = true;
		}
		Assert.True(shown && hidden);

		GameRun.Tap(480, 458);
		GameRun.Run(1.0f);
		Assert.False(GameRun.Shows("ImageBox /Application/Resources/Frontend/titlescreen"));
		foreach (string label in new[] { "RELAXED", "TIME LIMIT", "HIGH SCORES", "CREDITS" })
			Assert.True(GameRun.Shows("Label \"" + label + "\""));
		Assert.True(GameRun.Shows("ImageBox /Application/Resources/Frontend/MainMenu/icon_volume_on.png 920,40"));
	}

	[Fact]
	public void MainMenuButtonsStartTheirModeAndTheVolumeIconTogglesSound()
	{
		GameRun.ToMainMenu();
		GameRun.Tap(920, 40);
		GameRun.Run(1.0f);
		// The toggle also marks the save data dirty and logs the menu music's volume set to 0.
		Assert.False(AppMain.OptionSoundOn);
		Assert.True(storage.DataDirty);
		Assert.True(GameRun.Shows("ImageBox /Application/Resources/Frontend/MainMenu/icon_volume_off.png"));
		Assert.Contains("[audio] volume /Application/Resources/Audio/MUSIC/menu.mp3 0", GameRun.Log.ToString());

		// 344 is the time limit button and 287 the Relaxed one, as the mode checks after each tap
		// show.
		GameRun.Tap(480, 344);
		GameRun.Run(0.1f);
		Assert.Equal(AppMain.GameModes.TimeLimit, AppMain.GameMode);
		Assert.Contains("FTLOnEntry", GameRun.Log.ToString());

		GameRun.ToMainMenu();
		GameRun.Tap(480, 287);
		GameRun.Run(0.1f);
		Assert.Equal(AppMain.GameModes.Relaxed, AppMain.GameMode);
		Assert.Contains("FTLOnEntry", GameRun.Log.ToString());
	}

	[Fact]
	public void HighScoresShowBothTablesBestFirstAndBackReturnsToTheMenu()
	{
		GameRun.ToMainMenu();
		HighScoreData.AddScore(AppMain.GameModes.Relaxed, 40);
		HighScoreData.AddScore(AppMain.GameModes.Relaxed, 90);
		HighScoreData.AddScore(AppMain.GameModes.TimeLimit, 25);
		GameRun.Tap(480, 401);
		GameRun.Run(1.0f);
		// Relaxed scores list at x 320 and time limit ones at x 640, best first, one row every 25
		// pixels; an empty row shows a blank label.
		Assert.True(GameRun.Shows("Label \"90\" 320,200"));
		Assert.True(GameRun.Shows("Label \"40\" 320,225"));
		Assert.True(GameRun.Shows("Label \"25\" 640,200"));
		Assert.True(GameRun.Shows("Label \"\" 640,225"));

		GameRun.Tap(60, 500);
		GameRun.Run(1.0f);
		Assert.True(GameRun.Shows("Label \"RELAXED\" 480,287"));
		Assert.False(GameRun.Shows("Label \"90\""));
	}

	[Fact]
	public void CreditsShowTheVersionAndBackReturnsToTheMenu()
	{
		GameRun.ToMainMenu();
		GameRun.Tap(480, 458);
		GameRun.Run(1.0f);
		Assert.True(GameRun.Shows("Label \"V1.02\" 0,0"));
		Assert.False(GameRun.Shows("Label \"CREDITS\""));

		GameRun.Tap(60, 500);
		GameRun.Run(1.0f);
		Assert.False(GameRun.Shows("Label \"V1.02\""));
		Assert.True(GameRun.Shows("Label \"CREDITS\" 480,458"));
	}

	[Fact]
	public void SaveRestoresScoresSoundAndHintsAndADamagedFileGivesDefaults()
	{
		GameRun.Start();
		HighScoreData.AddScore(AppMain.GameModes.Relaxed, 30);
		HighScoreData.AddScore(AppMain.GameModes.TimeLimit, 70);
		AppMain.OptionSoundOn = false;
		AppMain.Tutorial3Done = true;
		storage.SaveData();

		// Passing true keeps the file just saved, so the restart loads it back.
		GameRun.Start(true);
		int score = 0;
		Assert.True(HighScoreData.GetScore(AppMain.GameModes.Relaxed, 0, ref score));
		Assert.Equal(30, score);
		Assert.True(HighScoreData.GetScore(AppMain.GameModes.TimeLimit, 0, ref score));
		Assert.Equal(70, score);
		Assert.False(AppMain.OptionSoundOn);
		Assert.True(AppMain.Tutorial3Done);
		Assert.False(AppMain.Tutorial4Done);

		byte[] data = File.ReadAllBytes("/Documents/data.dat");
		// Flipping one bit near the end of the file is enough for the load to reject it and fall
		// back to defaults: no scores, sound on and hints not done.
		data[data.Length - 2] ^= 1;
		File.WriteAllBytes("/Documents/data.dat", data);
		GameRun.Start(true);
		Assert.False(HighScoreData.GetScore(AppMain.GameModes.Relaxed, 0, ref score));
		Assert.True(AppMain.OptionSoundOn);
		Assert.False(AppMain.Tutorial3Done);
	}

	[Fact]
	public void StartingAGameSavesThenSwitchesToTheGameAfterTheFade()
	{
		GameRun.ToMainMenu();
		GameRun.Tap(920, 40);
		GameRun.Tap(480, 287);
		GameRun.Run(0.1f);
		// Starting a game saves the dirty sound change within 0.1 s, before the fade ends.
		Assert.False(storage.DataDirty);
		Assert.True(File.Exists("/Documents/data.dat"));
		GameRun.Run(0.9f);
		// At 1.0 s the game has not started; by 1.2 s the cube manager exists and the front end is
		// gone.
		Assert.Null(AppMain.CubeManager);
		GameRun.Run(0.2f);
		Assert.NotNull(AppMain.CubeManager);
		Assert.Null(FEControl.instance);
		GameRun.Run(0.1f);
		Assert.Contains("[audio] play /Application/Resources/Audio/MUSIC/Relaxed.mp3", GameRun.Log.ToString());
	}
}
