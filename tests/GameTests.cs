/*
 * Plays whole games through GameRun and checks the rules a player sees. These cover selecting
 * touching letters, scoring words, slice turns and whole-cube spins, shaking, bombs and missiles,
 * pausing and quitting, the countdown, game over, hints, backgrounds and sound. Results are read
 * from labels at fixed screen points, such as the score at 765,55 and the time at 765,343, and
 * from the sprites and widgets on show. They are also read from the console log of audio calls.
 * GameRun.Letters gives the 27 visible letters in cell order (Top 0-8, Front 9-17, Left 18-26), so
 * a turn is checked by comparing substrings taken before and after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Points indexed by word length: a 5-letter word scores 8.
	/// </summary>
	static readonly int[] WordToScore = { 0, 0, 2, 3, 5, 8, 10, 12, 17, 23, 30 };

	static int Score()
	{
		return int.Parse(GameRun.LabelAt(765, 55).Substring("SCORE : ".Length));
	}

	static string Time()
	{
		return GameRun.LabelAt(765, 343);
	}

	static int Particles()
	{
		// Particles are the sprites drawn with GameUI/white.png.
		return GameRun.Sprites().Count(s => s.Contains("GameUI/white.png"));
	}

	[Fact]
	public void TapsSelectTouchingLettersAndTheLastTapTakesOneOff()
	{
		GameRun.StartGame(AppMain.GameModes.Relaxed);
		string letters = GameRun.Letters();
		// Letters undoes each of its taps, so reading the board leaves the selection empty.
		Assert.Equal(27, letters.Length);
		Assert.Equal("", GameRun.Word());

		GameRun.TapCell(4);
		GameRun.TapCell(1);
		Assert.Equal(letters.Substring(4, 1) + letters[1], GameRun.Word());
		// Left cell 24 does not touch top cell 1, the last letter, so the tap is ignored.
		GameRun.TapCell(24);
		Assert.Equal(letters.Substring(4, 1) + letters[1], GameRun.Word());
		// Tapping a selected letter that is not the last changes nothing.
		GameRun.TapCell(4);
		Assert.Equal(letters.Substring(4, 1) + letters[1], GameRun.Word());
		GameRun.TapCell(1);
		Assert.Equal(letters.Substring(4, 1), GameRun.Word());
		// A tap off the cube leaves the selection as it was.
		GameRun.Tap(600, 300);
		Assert.Equal(letters.Substring(4, 1), GameRun.Word());
	}

	[Fact]
	public void SubmitScoresDictionaryWordsAndRefusesRepeatsAndUnknownWords()
	{
		AppMain.MyRandom = new Random(3);
		GameRun.StartGame(AppMain.GameModes.Relaxed);
		string letters = GameRun.Letters();
		List<List<int>> words = Words.Find(letters, 3);
		Assert.Equal(3, words.Count);

		Words.Enter(words[0]);
		int score = WordToScore[words[0].Count];
		Assert.Equal(score, Score());
		Assert.Equal("", GameRun.Word());
		Words.Enter(words[1]);
		// Entered straight after the first, the second word scores double.
		score += WordToScore[words[1].Count] * 2;
		Assert.Equal(score, Score());
		// The newest word is listed at 680,275 and the one before it just above.
		Assert.Equal(Words.Spell(letters, words[1]), GameRun.LabelAt(680, 275));
		Assert.Equal(Words.Spell(letters, words[0]), GameRun.LabelAt(680, 255));
		Assert.True(Particles() > 0);

		// A repeated word scores nothing but still clears the selection.
		Words.Enter(words[0]);
		Assert.Equal(score, Score());
		Assert.Equal("", GameRun.Word());
		Words.Enter(words[2]);
		// The next accepted word scores at ×1, so the refused repeat ended the streak.
		score += WordToScore[words[2].Count];
		Assert.Equal(score, Score());

		int first = words[0][0];
		// Looks for a second cell that makes a two-letter non-word with the first word's first
		// letter, clearing the selection between tries.
		foreach (int cell in Enumerable.Range(0, 27))
		{
			GameRun.TapCell(first);
			GameRun.TapCell(cell);
			if (GameRun.Word().Length == 2 && !Words.List.Contains(GameRun.Word()))
				break;
			GameRun.Tap(790, 470);
		}
		Assert.False(Words.List.Contains(GameRun.Word()));
		// Submitting a non-word adds no points and clears the selection.
		GameRun.Tap(790, 470);
		Assert.Equal(score, Score());
		Assert.Equal("", GameRun.Word());

		GameRun.Run(3.5f);
		Assert.Equal(0, Particles());

		// Adding 100 minus the current score brings the total to exactly 100, which reaches level
		// 2 and deals new letters.
		Messenger<int>.Broadcast("AddScore", 100 - score);
		Assert.Equal("LEVEL : 2", GameRun.LabelAt(790, 120));
		Assert.NotEqual(letters, GameRun.Letters());
	}

	[Fact]
	public void SwipesOnTheTopFrontAndLeftFacesTurnTheirSliceAndTheSelection()
	{
		GameRun.StartGame(AppMain.GameModes.Relaxed);
		string a = GameRun.Letters();
		GameRun.TapCell(3);
		GameRun.TapCell(4);
		string word = GameRun.Word();
		// Up-right on the top face's middle row turns it towards the right face.
		GameRun.Swipe(325, 197, 385, 160);
		Assert.Equal(word, GameRun.Word());
		GameRun.Tap(790, 470);
		string b = GameRun.Letters();
		// The left face's middle row (21-23) lands on the top's middle row (3-5), and the front
		// face does not change.
		Assert.Equal(a.Substring(21, 3), b.Substring(3, 3));
		Assert.Equal(a.Substring(9, 9), b.Substring(9, 9));

		// Down on the front face's left column: the top's left column comes down onto it.
		GameRun.Swipe(346, 334, 346, 400);
		string c = GameRun.Letters();
		// The top's left column arrives in reverse, so top 6, 3 and 0 become front 9, 10 and 11.
		Assert.Equal("" + b[6] + b[3] + b[0], c.Substring(9, 3));
		Assert.Equal(b.Substring(12, 6), c.Substring(12, 6));

		// Left on the left face's middle row: the front's middle row moves onto it.
		GameRun.Swipe(260, 309, 200, 340);
		string d = GameRun.Letters();
		// The front's middle row (10, 13, 16) becomes the left's middle row (19, 22, 25), and the
		// top is untouched.
		Assert.Equal("" + c[10] + c[13] + c[16], "" + d[19] + d[22] + d[25]);
		Assert.Equal(c.Substring(0, 9), d.Substring(0, 9));

		// A selection broken by the turn is wiped.
		GameRun.TapCell(4);
		// Cells 4 and 7 share a column, but only 4 sits in the turned middle row, so the turn
		// splits them.
		GameRun.TapCell(7);
		GameRun.Swipe(325, 197, 385, 160);
		Assert.Equal("", GameRun.Word());
	}

	[Fact]
	public void SwipesFromOffTheCubeIntoAnEdgeStripSpinTheWholeCube()
	{
		GameRun.StartGame(AppMain.GameModes.Relaxed);
		string start = GameRun.Letters();
		// Each pair holds a spin and the opposite swipe that undoes it.
		float[][] spins = {
			new float[] { 500, 520, 400, 520 }, new float[] { 400, 520, 500, 520 },
			new float[] { 50, 450, 50, 300 }, new float[] { 50, 300, 50, 450 },
			new float[] { 600, 450, 600, 300 }, new float[] { 600, 300, 600, 450 },
		};
		for (int i = 0; i < spins.Length; i += 2)
		{
			GameRun.Swipe(spins[i][0], spins[i][1], spins[i][2], spins[i][3]);
			string spun = GameRun.Letters();
			Assert.NotEqual(start, spun);
			GameRun.Swipe(spins[i + 1][0], spins[i + 1][1], spins[i + 1][2], spins[i + 1][3]);
			Assert.Equal(start, GameRun.Letters());
		}
		// Ending outside the strips does nothing.
		GameRun.Swipe(480, 300, 480, 200);
		Assert.Equal(start, GameRun.Letters());
	}

	[Fact]
	public void AShakeSwapsLettersAmongTheVisibleFaces()
	{
		GameRun.StartGame(AppMain.GameModes.Relaxed);
		string before = GameRun.Letters();
		// Too weak to count as a shake, so nothing moves.
		GameRun.Motion(1, -1, 0.5f);
		Assert.Equal(before, GameRun.Letters());
		GameRun.Motion(3, 3, 0);
		string after = GameRun.Letters();
		Assert.NotEqual(before, after);
		// Same letters in a new order: sorting both gives the same string.
		Assert.Equal(string.Concat(before.OrderBy(l => l)), string.Concat(after.OrderBy(l => l)));
	}

	static int HiddenTops()
	{
		// Counts cubes whose top face shows texture 26, the one every top shows while the bomb
		// works.
		return MeshRendererManager.RenderList.Count(r => r.Textures[(int)Surfaces.Top] == Cache.Letters[26]);
	}

	[Fact]
	public void TimeLimitBombsRerollTheTopAndMissilesEveryFaceTwiceEach()
	{
		GameRun.StartGame(AppMain.GameModes.Relaxed);
		Assert.False(GameRun.Shows("ImageBox /Application/Resources/bomb.png"));
		Assert.False(GameRun.Shows("ImageBox /Application/Resources/missile.png"));

		GameRun.StartGame(AppMain.GameModes.TimeLimit);
		// Time limit play shows four bomb and missile icons, and Relaxed shows none.
		Assert.Equal(4, GameRun.Shown().Count(s => s.Contains("bomb.png") || s.Contains("missile.png")));
		string a = GameRun.Letters();
		int hidden = HiddenTops();
		GameRun.Tap(670, 115);
		// The bomb hides all 27 tops at once, and after 0.7 s they come back with new top letters
		// while the front and left faces stay the same.
		Assert.Equal(27, HiddenTops());
		GameRun.Run(0.7f);
		Assert.Equal(hidden, HiddenTops());
		string b = GameRun.Letters();
		Assert.NotEqual(a.Substring(0, 9), b.Substring(0, 9));
		Assert.Equal(a.Substring(9), b.Substring(9));
		Assert.True(GameRun.Shows("ImageBox /Application/Resources/bomb.png 670,115"));
		// Using a bomb removes the icon at 720,115 and keeps the one at 670,115.
		Assert.False(GameRun.Shows("ImageBox /Application/Resources/bomb.png 720,115"));

		GameRun.Tap(830, 115);
		GameRun.Run(0.7f);
		string c = GameRun.Letters();
		for (int face = 0; face < 27; face += 9)
			Assert.NotEqual(b.Substring(face, 9), c.Substring(face, 9));

		GameRun.Tap(670, 115);
		GameRun.Tap(830, 115);
		GameRun.Run(0.7f);
		Assert.Equal(0, GameRun.Shown().Count(s => s.Contains("bomb.png") || s.Contains("missile.png")));
		string d = GameRun.Letters();
		GameRun.Tap(670, 115);
		GameRun.Run(0.7f);
		// With both of each used, a tap where the bomb was does nothing.
		Assert.Equal(d, GameRun.Letters());
	}

	[Fact]
	public void PauseStopsTheGameAndTheQuitQuestionEndsItOrGoesBack()
	{
		GameRun.StartGame(AppMain.GameModes.TimeLimit);
		GameRun.Tap(899, 342);
		GameRun.Run(1.5f);
		Assert.True(GameRun.Shows("ImageBox /Application/Resources/GameUI/icon_pause.png"));
		// Paused, every face of every cube shows texture 26, the music volume drops to 0, the
		// clock stops and taps select nothing.
		Assert.Equal(27 * 6, MeshRendererManager.RenderList.Sum(r => r.Textures.Count(t => t == Cache.Letters[26])));
		Assert.Contains("[audio] volume /Application/Resources/Audio/MUSIC/Timed.mp3 0", GameRun.Log.ToString());
		string time = Time();
		GameRun.Run(3);
		Assert.Equal(time, Time());
		GameRun.TapCell(4);
		Assert.Equal("", GameRun.Word());

		GameRun.Tap(310, 418);
		GameRun.Run(1.5f);
		Assert.False(GameRun.Shows("ImageBox /Application/Resources/GameUI/icon_pause.png"));
		Assert.NotEqual(time, Time());

		GameRun.Tap(899, 342);
		// 310,350 asks to quit, 360,390 backs out of the question, and 260,390 confirms it.
		GameRun.Tap(310, 350);
		Assert.True(GameRun.Shows("ImageBox /Application/Resources/GameUI/are_u_sure.png"));
		GameRun.Tap(360, 390);
		Assert.False(GameRun.Shows("ImageBox /Application/Resources/GameUI/are_u_sure.png"));
		Assert.True(GameRun.Shows("ImageBox /Application/Resources/GameUI/quit.png"));
		GameRun.Tap(310, 350);
		GameRun.Tap(260, 390);
		GameRun.Run(1);
		Assert.True(AppMain.CubeManager.GameIsOver);
		Assert.True(GameRun.Shows("ImageBox /Application/Resources/GameUI/game_over.png"));
		Assert.False(GameRun.Shows("ImageBox /Application/Resources/GameUI/icon_pause.png"));
		// The game over panel stays about five seconds before the main menu returns.
		GameRun.Run(5.1f);
		Assert.Null(AppMain.CubeManager);
		Assert.True(GameRun.Shows("Label \"RELAXED\" 480,287"));

		// The next game's touch marker, held down, still has the cached image the last game showed.
		GameRun.Tap(480, 287);
		GameRun.Run(1.3f);
		// A held touch at the centre, 0,0, puts the marker at pixel 480,272.
		Messenger<TouchInformation>.Broadcast("TouchHeld", new TouchInformation(0, 0, 0));
		Assert.True(GameRun.Shows("ImageBox /Application/Resources/touch.png 480,272"));
	}

	[Fact]
	public void RelaxedBlockedWordButtonAsksToQuitAndTheVolumeButtonTogglesSound()
	{
		GameRun.StartGame(AppMain.GameModes.Relaxed);
		GameRun.Tap(900, 55);
		Assert.False(AppMain.OptionSoundOn);
		Assert.True(GameRun.Shows("ImageBox /Application/Resources/GameUI/volume_off.png 900,55"));
		GameRun.Tap(764, 344);
		Assert.True(AppMain.CubeManager.GamePaused);
		Assert.True(GameRun.Shows("ImageBox /Application/Resources/GameUI/are_u_sure.png"));
	}

	const string Tick = "[audio] play /Application/Resources/Audio/INGAMEFX/countdown_timer.wav";

	[Fact]
	public void TimeLimitCountsDownFrom120TicksAtTheEndAndEndsTheGame()
	{
		GameRun.StartGame(AppMain.GameModes.TimeLimit);
		Assert.Equal("TIME : 119", Time());
		GameRun.Run(1);
		Assert.Equal("TIME : 118", Time());
		// Each second is counted on the first frame after it ends, so the count runs a little late.
		float played = 1;
		while (!AppMain.CubeManager.GameIsOver)
		{
			if (Time() == "TIME : 6")
				Assert.DoesNotContain(Tick, GameRun.Log.ToString());
			GameRun.Run(0.1f);
			played += 0.1f;
		}
		Assert.InRange(played, 118, 121);
		Assert.Equal("TIME : 0", Time());
		// No tick is logged while the clock still shows 6, and six are logged by the end.
		Assert.Equal(6, GameRun.Log.ToString().Split('\n').Count(l => l.Contains(Tick)));
	}

	[Fact]
	public void GameOverShowsATopScoreRecordsItAndReturnsToTheHighScores()
	{
		GameRun.StartGame(AppMain.GameModes.TimeLimit);
		List<List<int>> words = Words.Find(GameRun.Letters(), 1);
		Words.Enter(words[0]);
		int score = Score();
		Assert.True(score > 0);
		while (!AppMain.CubeManager.GameIsOver)
			GameRun.Run(0.1f);
		GameRun.Run(1);
		Assert.True(GameRun.Shows("ImageBox /Application/Resources/GameUI/game_over_score.png 310,272"));
		Assert.Equal(score.ToString(), GameRun.LabelAt(310, 382));
		// After 4.5 s the game is still up; clearing the log means the later music check sees only
		// what plays after the switch.
		GameRun.Run(4.5f);
		Assert.NotNull(AppMain.CubeManager);
		GameRun.Log.GetStringBuilder().Clear();
		GameRun.Run(0.6f);
		Assert.Null(AppMain.CubeManager);
		Assert.True(GameRun.Shows("Label \"HIGH SCORES\" 480,60"));
		// The only time limit score is first, at 640,200.
		Assert.Equal(score.ToString(), GameRun.LabelAt(640, 200));
		GameRun.Run(1);
		Assert.Contains("[audio] play /Application/Resources/Audio/MUSIC/menu.mp3", GameRun.Log.ToString());

		// Restarting with the save kept shows the score came back from the file.
		GameRun.ToMainMenu(true);
		GameRun.Tap(480, 401);
		GameRun.Run(1);
		Assert.Equal(score.ToString(), GameRun.LabelAt(640, 200));

		// A game without a top score shows the plain panel.
		GameRun.StartGame(AppMain.GameModes.TimeLimit, true);
		while (!AppMain.CubeManager.GameIsOver)
			GameRun.Run(0.1f);
		GameRun.Run(1);
		Assert.True(GameRun.Shows("ImageBox /Application/Resources/GameUI/game_over.png 310,272"));
	}

	[Fact]
	public void AHintShowsAfter12SecondsOfUnpausedPlayAndOnlyOnce()
	{
		GameRun.StartGame(AppMain.GameModes.Relaxed);
		GameRun.Run(11);
		GameRun.Tap(899, 342);
		GameRun.Run(5);
		GameRun.Tap(310, 418);
		// 11 s plus 0.5 s of unpaused play is short of 12 s, so the five paused seconds did not
		// count toward the hint.
		GameRun.Run(0.5f);
		Assert.False(GameRun.Shows("ImageBox /Application/Resources/tutorials/"));
		GameRun.Run(1);
		Assert.True(GameRun.Shows("ImageBox /Application/Resources/tutorials/1.png"));
		GameRun.Run(4.8f);
		Assert.False(GameRun.Shows("ImageBox /Application/Resources/tutorials/"));

		GameRun.Tap(899, 342);
		GameRun.Tap(310, 350);
		GameRun.Tap(260, 390);
		GameRun.Run(7);
		GameRun.StartGame(AppMain.GameModes.Relaxed, true);
		// With the save kept, the next game shows hint 4 instead of repeating hint 1.
		GameRun.Run(12.2f);
		Assert.True(GameRun.Shows("ImageBox /Application/Resources/tutorials/4.png"));
	}

	[Fact]
	public void InGameBackgroundsCrossFadeToTheNext()
	{
		GameRun.StartGame(AppMain.GameModes.Relaxed);
		List<string> before = GameRun.Sprites().Select(s => s.Split(' ')[0]).ToList();
		Assert.True(before.All(s => s.Contains("GameBackgrounds/bg_")));
		// Within two seconds the background sprites change to the next images.
		GameRun.Run(2);
		List<string> after = GameRun.Sprites().Select(s => s.Split(' ')[0]).ToList();
		Assert.True(after.All(s => s.Contains("GameBackgrounds/bg_")));
		Assert.NotEqual(before, after);
	}

	static Sce.PlayStation.Core.Audio.BgmPlayer MusicPlayer()
	{
		return (Sce.PlayStation.Core.Audio.BgmPlayer)typeof(Music).GetField("bgmPlayer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
	}

	[Fact]
	public void EachModePlaysItsTrackAndEffectsStaySilentWithSoundOff()
	{
		GameRun.StartGame(AppMain.GameModes.TimeLimit);
		// The time limit track plays once, and the Relaxed track loops.
		Assert.Contains("[audio] play /Application/Resources/Audio/MUSIC/Timed.mp3", GameRun.Log.ToString());
		Assert.False(MusicPlayer().Loop);
		GameRun.TapCell(4);
		Assert.Contains("[audio] play /Application/Resources/Audio/INGAMEFX/letter_tap_ok.wav", GameRun.Log.ToString());

		GameRun.ToMainMenu();
		GameRun.Tap(920, 40);
		GameRun.Tap(480, 287);
		GameRun.Run(1.3f);
		Assert.Contains("[audio] play /Application/Resources/Audio/MUSIC/Relaxed.mp3", GameRun.Log.ToString());
		Assert.True(MusicPlayer().Loop);
		GameRun.TapCell(4);
		GameRun.Tap(790, 470);
		// ToMainMenu starts a new log, so only this sound-off game's calls are checked, and none
		// of them plays an effect.
		Assert.DoesNotContain("[audio] play /Application/Resources/Audio/INGAMEFX", GameRun.Log.ToString());
	}
}
