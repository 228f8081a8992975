/*
 * Checks rules that work apart from play: the high score tables, the Messenger event hub, timed
 * Invoke on game objects, and the dictionary's word check. The high score and dictionary tests
 * construct HighScoreData or Dictionary first, then go through their static methods.
 */
using System.Collections.Generic;
using Xunit;

public class RulesTests
{
	[Fact]
	public void HighScoreTableKeepsTheTopTenBestFirst()
	{
		new HighScoreData();
		// Eleven scores of 10 to 110, but the table keeps the ten best.
		for (int s = 1; s <= 11; s++)
			HighScoreData.AddScore(AppMain.GameModes.TimeLimit, s * 10);
		int score = 0;
		Assert.True(HighScoreData.GetScore(AppMain.GameModes.TimeLimit, 0, ref score));
		Assert.Equal(110, score);
		Assert.True(HighScoreData.GetScore(AppMain.GameModes.TimeLimit, 9, ref score));
		Assert.Equal(20, score);
		// Past the tenth row GetScore returns false and sets the score to 0.
		Assert.False(HighScoreData.GetScore(AppMain.GameModes.TimeLimit, 10, ref score));
		Assert.Equal(0, score);
		Assert.False(HighScoreData.GetScore(AppMain.GameModes.Relaxed, 0, ref score));
	}

	[Fact]
	public void HighScoreChecksRefuseZeroAndNeedToBeatTheTenthOrMatchTheTop()
	{
		new HighScoreData();
		Assert.False(HighScoreData.IsHighScore(AppMain.GameModes.Relaxed, 0));
		Assert.False(HighScoreData.IsTopHighScore(AppMain.GameModes.Relaxed, 0));
		Assert.True(HighScoreData.IsHighScore(AppMain.GameModes.Relaxed, 1));
		Assert.True(HighScoreData.IsTopHighScore(AppMain.GameModes.Relaxed, 1));

		for (int s = 1; s <= 10; s++)
			HighScoreData.AddScore(AppMain.GameModes.Relaxed, s * 10);
		// Against a full table of 10 to 100, tying the tenth place is refused and beating it
		// counts; only matching or beating 100 counts as top.
		Assert.False(HighScoreData.IsHighScore(AppMain.GameModes.Relaxed, 10));
		Assert.True(HighScoreData.IsHighScore(AppMain.GameModes.Relaxed, 11));
		Assert.True(HighScoreData.IsTopHighScore(AppMain.GameModes.Relaxed, 100));
		Assert.False(HighScoreData.IsTopHighScore(AppMain.GameModes.Relaxed, 99));
	}

	[Fact]
	public void MessengerCallsListenersInOrderAndForgetsRemovedOnes()
	{
		List<string> calls = new List<string>();
		System.Action first = () => calls.Add("first");
		System.Action second = () => calls.Add("second");
		Messenger.AddListener("RulesTest", first);
		Messenger.AddListener("RulesTest", second);
		Messenger.Broadcast("RulesTest");
		Messenger.RemoveListener("RulesTest", first);
		// Removing a listener twice, or from a name nobody listens on, must not throw, and the
		// broadcast after it reaches only the second listener.
		Messenger.RemoveListener("RulesTest", first);
		Messenger.RemoveListener("RulesTestNone", first);
		Messenger.Broadcast("RulesTest");
		Messenger.Broadcast("RulesTestNone");
		Messenger.RemoveListener("RulesTest", second);
		Assert.Equal(new[] { "first", "second", "second" }, calls);

		System.Action<int> add = n => calls.Add("int " + n);
		Messenger<int>.AddListener("RulesTest", add);
		// A listener is keyed by name and argument type, so a string broadcast under the same name
		// does not reach the int listener.
		Messenger<string>.Broadcast("RulesTest", "other type");
		Messenger<int>.Broadcast("RulesTest", 7);
		Messenger<int>.RemoveListener("RulesTest", add);
		Assert.Equal("int 7", calls[3]);
		Assert.Equal(4, calls.Count);
	}

	public class Counter : GameObjectLink
	{
		public int Fired;

		public void Fire()
		{
			Fired++;
		}
	}

	[Fact]
	public void InvokeWaitsItsDelayInGameTimeAndKeepsEveryCall()
	{
		GameRun.Start();
		Counter counter = new Counter();
		new GameObject("counter").AddScript(counter);
		counter.Invoke("Fire", 0.5f);
		counter.Invoke("Fire", 0.5f);
		GameRun.Run(0.4f);
		Assert.Equal(0, counter.Fired);

		// With Time.fixedTime at 0, a whole second of frames fires nothing, so the delay runs on
		// game time.
		Time.fixedTime = 0;
		GameRun.Run(1.0f);
		Assert.Equal(0, counter.Fired);

		Time.fixedTime = 1;
		// The 0.1 s left of the delay passes within 0.15 s, and both calls fire once each.
		GameRun.Run(0.15f);
		Assert.Equal(2, counter.Fired);
		GameRun.Run(1.0f);
		Assert.Equal(2, counter.Fired);
	}

	[Fact]
	public void DictionaryTakesWholeUpperCaseWordsOfTwoLettersOrMore()
	{
		new Dictionary();
		Assert.True(Dictionary.CheckWord("CUBE"));
		// Only whole upper-case words of at least two letters pass.
		Assert.True(Dictionary.CheckWord("AT"));
		Assert.False(Dictionary.CheckWord("cube"));
		Assert.False(Dictionary.CheckWord("CUBEZQ"));
		Assert.False(Dictionary.CheckWord("A"));
		Assert.False(Dictionary.CheckWord(""));
	}
}
