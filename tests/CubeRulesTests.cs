/*
 * Checks the cube's own rules, both on bare CubeData objects and through a running game. The rules
 * covered are face rotations, letter odds by level, which taps join a word, how a selection rides
 * along with a slice turn, the quick-word multiplier, and how a touch point maps to a collision
 * cell. The game tests start play through GameRun and read results back from on-screen labels.
 * Lettered and Faces give a cube whose six faces carry letters A to F and read it back as one
 * string in Surfaces order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

public class CubeRulesTests
{
	/// <summary>
	/// Face i gets letter i, so after any rotation the string from Faces shows where each starting
	/// face went.
	/// </summary>
	static CubeData Lettered()
	{
		CubeData cube = new CubeData(0, 0, 0);
		for (int face = 0; face < 6; face++)
			cube.SetLetter((Surfaces)face, face);
		return cube;
	}

	static string Faces(CubeData cube)
	{
		// Joins GetLetter for faces 0 to 5 in Surfaces order; the RandomLetters check below
		// expects a face with no letter to add nothing to the string.
		return string.Concat(Enumerable.Range(0, 6).Select(f => cube.GetLetter((Surfaces)f)));
	}

	[Fact]
	public void CubeRotationsMoveEachFaceOnAndUndoEachOther()
	{
		// Faces in Surfaces order: Bottom A, Front B, Left C, Right D, Top E, Back F.
		CubeData cube = Lettered();
		// From ABCDEF, Bottom takes old Front, Front takes old Top, Top takes old Back and Back
		// takes old Bottom, while Left and Right stay put.
		cube.RotateX(true);
		Assert.Equal("BEC" + "DFA", Faces(cube));
		cube.RotateX(false);
		Assert.Equal("ABCDEF", Faces(cube));
		cube.RotateY(true);
		// About Y, Top and Bottom stay while Front takes old Left, Left takes old Back, Back takes
		// old Right and Right takes old Front.
		Assert.Equal("ACFBED", Faces(cube));
		cube.RotateY(false);
		cube.RotateZ(true);
		// About Z, Bottom takes old Right, Right takes old Top, Top takes old Left and Left takes
		// old Bottom, while Front and Back stay.
		Assert.Equal("DBAECF", Faces(cube));
		cube.RotateZ(false);
		Assert.Equal("ABCDEF", Faces(cube));
		// Only the first pass matches ABCDEF, so no fewer than four quarter turns about Y bring
		// the cube back, and the fourth one does.
		for (int i = 0; i < 4; i++)
		{
			Assert.Equal(i == 0, Faces(cube) == "ABCDEF");
			cube.RotateY(true);
		}
		Assert.Equal("ABCDEF", Faces(cube));
		cube.SetSelected(Surfaces.Top, true);
		// SetSelected returns true only when it changes the face's state, so selecting an already
		// selected face returns false.
		Assert.True(Lettered().SetSelected(Surfaces.Top, true));
		Assert.False(cube.SetSelected(Surfaces.Top, true));
		Assert.True(cube.IsSurfaceSelected(Surfaces.Top));
	}

	[Fact]
	public void RandomLettersComeFromThePotsByLevelAndStayOnActiveFaces()
	{
		GameRun.StartGame(AppMain.GameModes.Relaxed);
		// A fixed seed makes the 20000 draws repeatable, so the ranges below hold on every run.
		AppMain.MyRandom = new Random(5);
		Func<int, double[]> draw = level =>
		{
			AppMain.CubeManager.Level = level;
			int[] pots = new int[4];
			for (int i = 0; i < 20000; i++)
			{
				char letter = (char)('A' + CubeData.GetRandomLetter());
				// The pots are vowels, common consonants, other consonants, and the rest (Q, V, X,
				// Z); level 0 gives about 40% vowels and 5% rare letters, and level 50 gives about
				// 20% of each.
				pots["AEIOUY".Contains(letter) ? 0 : "CDLMNRST".Contains(letter) ? 1 : "BFGHJKPW".Contains(letter) ? 2 : 3]++;
				Assert.Contains(letter, "AEIOUYCDLMNRSTBFGHJKPWQVXZ");
			}
			return pots.Select(n => n / 20000.0).ToArray();
		};
		double[] level0 = draw(0);
		Assert.InRange(level0[0], 0.38, 0.42);
		Assert.InRange(level0[1], 0.28, 0.32);
		Assert.InRange(level0[3], 0.04, 0.06);
		double[] level50 = draw(50);
		Assert.InRange(level50[0], 0.18, 0.22);
		Assert.InRange(level50[3], 0.18, 0.22);

		CubeData cube = new CubeData(0, 0, 0);
		// Only the fifth flag, Top in Surfaces order, is set, so RandomLetters fills that face
		// alone.
		cube.SetActiveSurfaces(0, 0, 0, 0, 1, 0);
		cube.RandomLetters();
		Assert.Equal(1, Faces(cube).Length);
		Assert.NotEqual("", cube.GetLetter(Surfaces.Top));
	}

	[Fact]
	public void OnlyNeighboursAndDiagonalsJoinTheWordAcrossTheEdgesToo()
	{
		GameRun.StartGame(AppMain.GameModes.Relaxed);
		// Cells: Top 0-8 (z*3+x), Front 9-17 (9+x*3+y), Left 18-26 (18+z*3+y).
		int[,] pairs = {
			{ 4, 1, 1 }, { 4, 0, 1 }, { 4, 8, 1 }, { 0, 8, 0 }, { 0, 2, 0 },
			{ 0, 20, 1 }, { 6, 11, 1 }, { 9, 24, 1 }, { 13, 9, 1 }, { 9, 15, 0 }, { 20, 3, 1 }, { 23, 14, 0 },
		};
		for (int i = 0; i < pairs.GetLength(0); i++)
		{
			// Each row is first cell, second cell, and 1 if they touch; {0, 20, 1} joins top cell
			// 0 (z 0, x 0) to left cell 20 (z 0, y 2) across the shared edge.
			GameRun.TapCell(pairs[i, 0]);
			GameRun.TapCell(pairs[i, 1]);
			Assert.True(GameRun.Word().Length == 1 + pairs[i, 2], pairs[i, 0] + " then " + pairs[i, 1]);
			// A joined second letter is the last one, so tapping it takes it off before the first
			// tap can clear the word.
			if (pairs[i, 2] == 1)
				GameRun.TapCell(pairs[i, 1]);
			GameRun.TapCell(pairs[i, 0]);
			Assert.Equal("", GameRun.Word());
		}
	}

	[Fact]
	public void ASelectionThatStaysJoinedFollowsEachKindOfTurn()
	{
		GameRun.StartGame(AppMain.GameModes.Relaxed);
		// Front's left column down: top 6 and front 11 go to front 9 and the bottom.
		GameRun.TapCell(11);
		GameRun.TapCell(6);
		string word = GameRun.Word();
		GameRun.Swipe(346, 334, 346, 400);
		Assert.Equal(word, GameRun.Word());
		// Top 6's letter now sits on front 9 as the last selected letter, so tapping 9 takes it
		// off only if the selection moved with it.
		GameRun.TapCell(9);
		Assert.Equal(word.Substring(0, 1), GameRun.Word());
		// Empties the selection so the next case starts from nothing.
		GameRun.Tap(790, 470);

		// Top's middle row down-left: top 3 and 4 go to left 21 and 22.
		GameRun.TapCell(3);
		GameRun.TapCell(4);
		word = GameRun.Word();
		GameRun.Swipe(325, 197, 265, 234);
		Assert.Equal(word, GameRun.Word());
		GameRun.TapCell(22);
		Assert.Equal(word.Substring(0, 1), GameRun.Word());
		GameRun.Tap(790, 470);

		// Front's middle row right: left 19 and 22 go to front 10 and 13.
		GameRun.TapCell(19);
		GameRun.TapCell(22);
		word = GameRun.Word();
		GameRun.Swipe(390, 309, 450, 340);
		Assert.Equal(word, GameRun.Word());
		GameRun.TapCell(13);
		Assert.Equal(word.Substring(0, 1), GameRun.Word());
	}

	[Fact]
	public void QuickWordsRaiseTheMultiplierToFourAndASlowOneResetsIt()
	{
		AppMain.MyRandom = new Random(11);
		GameRun.StartGame(AppMain.GameModes.TimeLimit);
		int[] table = { 0, 0, 2, 3, 5, 8, 10, 12, 17, 23, 30 };
		// Six word paths, as cell lists, that the fresh time-limit board can spell.
		List<List<int>> words = Words.Find(GameRun.Letters(), 6);
		Assert.Equal(6, words.Count);
		int score = 0;
		int[] multiplier = { 1, 2, 3, 4, 4 };
		for (int i = 0; i < 5; i++)
		{
			Words.Enter(words[i]);
			// Points come from the word length, capped at 10, times the streak multiplier; a
			// 4-letter third word scores 3 × 3 = 9.
			score += table[Math.Min(words[i].Count, 10)] * multiplier[i];
			Assert.Equal("SCORE : " + score, GameRun.LabelAt(765, 55));
		}
		// Waiting five seconds ends the streak, so the sixth word scores at ×1.
		GameRun.Run(5);
		Words.Enter(words[5]);
		score += table[words[5].Count];
		Assert.Equal("SCORE : " + score, GameRun.LabelAt(765, 55));
	}

	[Fact]
	public void TouchesMapToTheCellUnderThemOnTheCommittedMap()
	{
		GameRun.StartGame(AppMain.GameModes.Relaxed);
		MethodInfo hit = typeof(cubemanager).GetMethod("GetCubeCollisionHit", BindingFlags.NonPublic | BindingFlags.Instance);
		// Pixels are scaled the way GameRun.At scales them, as fractions of 960 by 544 centred on
		// zero.
		Func<float, float, int> cell = (x, y) => (int)hit.Invoke(AppMain.CubeManager, new object[] { new TouchInformation(0, x / 960 - 0.5f, y / 544 - 0.5f) });
		Assert.Equal(4, cell(325, 197));
		// A point need not be a cell's middle: 325,130 lies 17 pixels above cell 2's middle at
		// 325,147 and still hits it.
		Assert.Equal(2, cell(325, 130));
		Assert.Equal(13, cell(390, 309));
		Assert.Equal(9, cell(340, 395));
		Assert.Equal(22, cell(260, 309));
		Assert.Equal(20, cell(205, 230));
		// 27 is the answer for a point on no visible cell, whether beside the cube, below it or
		// off the screen.
		Assert.Equal(27, cell(600, 100));
		Assert.Equal(27, cell(325, 430));
		Assert.Equal(27, cell(-50, 600));
	}
}
