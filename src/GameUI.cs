/*
 * Builds, updates and tears down the in-game HUD for a word game. It covers score, level, timer,
 * current word, recent-word list, bomb and missile stock, multiplier pop-ups, volume and pause
 * buttons, a pause and quit dialog, and four transparent swipe zones. Start creates the widgets on
 * AppMain.myScene's root and subscribes to Messenger events, and End fades them off and
 * unsubscribes, so the two must stay paired. Game logic drives the display by broadcasting events
 * such as AddScore, UpdateWord and DisplayMultiplier, while TouchTap turns taps into broadcasts
 * such as SUBMIT, BOMB, MISSILE and Pause. Layout positions are written against a 960 by 544 frame
 * and scaled by AppMain's XRatio and YRatio, while image sizes are scaled by BestRatio.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;

public class GameUI : GameObjectLink
{
	/// <summary>
	/// Number of recent-word slots; once all six are filled, AddWordToList drops the oldest word.
	/// </summary>
	public const int MaxWordList = 6;
	
	/// <summary>
	/// Seconds left in TimeLimit mode; InitTime starts it at 120 and UpdateTime counts it down by
	/// one each second.
	/// </summary>
	public float Time;
	/// <summary>
	/// Running total from AddScore; in Normal mode, each crossing of a multiple of 100 triggers a
	/// level-up broadcast.
	/// </summary>
	public int Score;
	
	private Label[] WordListText;
	/// <summary>
	/// Backing texts for WordListText, with index 0 holding the newest word; AddWordToList shifts
	/// these strings and then copies them into the labels.
	/// </summary>
	private String[] WordListStrings;
	private ImageBox TouchBox;
	/// <summary>
	/// Four transparent hit zones tested by CheckSwipePanel; all four share one ImageAsset.
	/// </summary>
	private ImageBox[] SwipePanel;
	private Label WordText;
	private Label TimeText;
	private Label ScoreText;
	private Label LevelText;
	
	private ImageBox SubmitBox;
    private ImageBox WordBlockedBox;
    private ImageBox[] Multipliers;
    private ImageBox[] BombBox;
		private ImageBox[] MissileBox;
    private ImageBox VolumeButton;
    private ImageBox PanelBox;
    private ImageBox PauseButton;
    
    private ImageBox PauseMessage;
    private ImageBox[] PauseMessageButtons;
	
	private GraphicsContext graphics;
	
	private GameObject GameOver;
	
	/// <summary>
	/// Static, so InitBomb and InitMissile reset them on every Start: 2 outside Normal mode, 0 in
	/// Normal mode.
	/// </summary>
	public static int NumBombs = 2;
	public static int NumMissiles = 2;
	
	/// <summary>
	/// Index into Multipliers of the pop-up currently shown, or -1 when none is up.
	/// </summary>
	private int MultDisplaying = -1;
	

	/// <summary>
	/// The Init calls create and attach the widgets before Start registers its touch and pause
	/// listeners, because those handlers touch the widgets. Several Init methods also register
	/// their own listeners: AddScore, UpdateWord, AddWordToList and DisplayMultiplier, plus either
	/// LevelUpChanged or AddTime depending on the mode.
	/// </summary>
	public override void Start()
    {
		graphics = AppMain.graphics;
		
		InitSwipePanel();
		InitPanel();
		InitPause();
		InitPauseMessage();
		InitWord();
		InitWordList();
		InitTime();
		InitScore();
		InitSubmit();
		InitWordBlocked();
		InitArrows();
		InitBomb();
		InitMissile();
		InitMultipliers();
		InitTouch();
		InitVolume();
		InitLevel();
		
		Messenger<TouchInformation>.AddListener("TouchTap",TouchTap);
		Messenger<TouchInformation>.AddListener("TouchHeld",TouchHeld);
    	Messenger<TouchInformation>.AddListener("TouchRelease",TouchRelease);
		Messenger.AddListener("GameOver",StartGameOver);
		Messenger<bool>.AddListener("GamePaused",GamePaused);
	}
	
	public void StartMusic()
	{
	}
	
	public void submitword()
	{
		AppMain.CubeManager.FaceShake();
		Invoke("submitword",0.1f);
	}
	
	public override void Update()
    {
	}
	
	/// <summary>
	/// Each Destroy method mirrors its Init, including the same GameMode checks, so it never
	/// touches a field its Init left null. Each also removes the listeners its Init added; the
	/// listeners Start added are removed at the end.
	/// </summary>
	public override void End()
    {
		DestroyPanel();
		DestroyPause();
		DestroyPauseMessage();
		DestroyWord();
		DestroyWordList();
		DestroyTime();
		DestroyScore();
		DestroySubmit();
		DestroyWordBlocked();
		DestroyArrows();
		DestroyBomb();
		DestroyMissile();
		DestroyMultipliers();
		DestroyTouch();
		DestroyVolume();
		DestroyLevel();
		DestroySwipePanel();
		graphics = null;
		
		Messenger<TouchInformation>.RemoveListener("TouchTap",TouchTap);
		Messenger<TouchInformation>.RemoveListener("TouchHeld",TouchHeld);
		Messenger<TouchInformation>.RemoveListener("TouchRelease",TouchRelease);
		Messenger.RemoveListener("GameOver",StartGameOver);
		Messenger<bool>.RemoveListener("GamePaused",GamePaused);
	}
	
	/// <summary>
	/// Maps the touch into HUD space the same way as TouchTap and CheckSwipePanel. Position is
	/// offset by 0.5 and scaled to 960 by 544, so (0, 0) becomes (480, 272), then it is scaled by
	/// XRatio and YRatio like every layout position. The marker follows the finger until
	/// TouchRelease hides it.
	/// </summary>
	private void TouchHeld(TouchInformation TI)
	{
		Vector2 TP = new Vector2((960.0f*(TI.Position.X+0.5f)),
                    (544.0f*(TI.Position.Y+0.5f)));
		TP.X = TP.X * AppMain.XRatio;
		TP.Y = TP.Y * AppMain.YRatio;
		
		TouchBox.Visible = true;
        TouchBox.SetPosition(TP.X,TP.Y);
	}
	
	private void TouchRelease(TouchInformation TI)
	{
		TouchBox.Visible = false;
	}

	/// <summary>
	/// Handles a tap by state, in priority order. The marker always moves first, and after game
	/// over nothing else responds. While the quit question is up, only Yes (slot 3) and No (slot 4)
	/// respond. Otherwise the HUD buttons respond when the game is not paused, and Quit and Resume
	/// respond when it is paused. Checks within one state are not exclusive, so overlapping widgets
	/// would both fire.
	/// </summary>
	private void TouchTap(TouchInformation TI)
	{
		Vector2 TP = new Vector2((960.0f*(TI.Position.X+0.5f)),
                    (544.0f*(TI.Position.Y+0.5f)));
		TP.X = TP.X * AppMain.XRatio;
		TP.Y = TP.Y * AppMain.YRatio;
		
		TouchBox.Visible = true;
        TouchBox.SetPosition(TP.X,TP.Y);
		
		if (AppMain.CubeManager.GameIsOver)
		{
			return;
		}
		if (AppMain.CubeManager.GamePausedQuitQuestion)
		{
			// Yes ends the game: the front end is told to open on the main menu, and a TimeLimit
			// score is zeroed before GameOver reaches StartGameOver, which then records and shows
			// 0.
			if (PauseMessageButtons[3].HitTest(TP))
			{
				AppMain.FEFirstScreen = "mainmenu";
				
				if (AppMain.GameMode == AppMain.GameModes.TimeLimit)
				{
					Score = 0;
				}
				
				Messenger.Broadcast("Pause");
				Messenger.Broadcast("GameOver");
				SFX.Play(SFX.sfx.WordCorrect);
				QuitQuestion(false);
			}
			// No closes the question and shows Quit and Resume again, because QuitQuestion(false)
			// only hides slots 2 to 4.
			if (PauseMessageButtons[4].HitTest(TP))
			{
				QuitQuestion(false);
				GamePaused(true);
			}
			return;
		}
		if (!AppMain.CubeManager.GamePaused)
		{
			if (AppMain.GameMode == AppMain.GameModes.Normal)
			{
				// WordBlockedBox is not created in TimeLimit mode, and this mode check keeps the
				// hit test off it there. Tapping it pauses the game and goes straight to the quit
				// question.
				if (WordBlockedBox.HitTest(TP))
				{
					Messenger.Broadcast("Pause");
					SFX.Play(SFX.sfx.WordCorrect);
					QuitQuestion(true);
				}
			}
			if (VolumeButton.HitTest(TP))
			{
				VolumeTap();
			}
			// UpdateBombs hides unused bomb slots and parks them at float.MaxValue. A tap on a
			// shown slot broadcasts BOMB, spends one bomb and starts the flash sequence.
			for (int i = 0 ; i < BombBox.Length ; i++)
			{
				if (BombBox[i].HitTest(TP))
				{
					Messenger.Broadcast("BOMB");
					DeleteBomb();
					SFX.Play(SFX.sfx.Bomb);
					BombFlash();
				}
			}
			for (int i = 0 ; i < MissileBox.Length ; i++)
			{
				if (MissileBox[i].HitTest(TP))
				{
					Messenger.Broadcast("MISSILE");
					DeleteMissile();
					SFX.Play(SFX.sfx.Missile);
					MissileFlash();
				}
			}
			if (SubmitBox.HitTest(TP))
			{
				Messenger.Broadcast("SUBMIT");
			}
			if (PauseButton.HitTest(TP))
			{
				Messenger.Broadcast("Pause");
				SFX.Play(SFX.sfx.WordCorrect);
			}
		}
		else
		{
			// Paused: button 0 (Quit) opens the quit question and button 1 (Resume) sends Pause
			// again to leave the pause.
			if (PauseMessageButtons[0].HitTest(TP))
			{
				QuitQuestion(true);
			}
			if (PauseMessageButtons[1].HitTest(TP))
			{
				Messenger.Broadcast("Pause");
				SFX.Play(SFX.sfx.WordCorrect);
			}
		}
	}
	
	/// <summary>
	/// Uses the same coordinate mapping as TouchTap and returns true when the point falls inside
	/// any of the four swipe zones. It is public and is not subscribed to any event here, so the
	/// caller decides what a hit means.
	/// </summary>
	public bool CheckSwipePanel(TouchInformation TI)
	{
		Vector2 TP = new Vector2((960.0f*(TI.Position.X+0.5f)),
                    (544.0f*(TI.Position.Y+0.5f)));
		TP.X = TP.X * AppMain.XRatio;
		TP.Y = TP.Y * AppMain.YRatio;
		
		foreach(ImageBox IB in SwipePanel)
		{
			if (IB.HitTest(TP))
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// The position is scaled per axis from the 960 by 544 frame, then moved left by 25 units
	/// scaled by BestRatio. The label starts fully transparent, and TextFader fades it in.
	/// </summary>
	private void InitScore()
	{
		float X = 790.0f, Y = 55.0f;

		X = X * AppMain.XRatio;
		Y = Y * AppMain.YRatio;
		
		X -= 25.0f * AppMain.BestRatio;
		 
		ScoreText = new Label();
        ScoreText.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 0.9f);
		ScoreText.Font = FontController.Font22;
		ScoreText.Text = "SCORE : 0";
		ScoreText.HorizontalAlignment = HorizontalAlignment.Center;
		ScoreText.PivotType = PivotType.MiddleCenter;
		ScoreText.SetPosition(X,Y);
		AppMain.myScene.RootWidget.AddChildLast(ScoreText);
		ScoreText.Alpha = 0.0f;
		
		TextFader.instance.FadeTo(ScoreText,1.0f);
		
		Messenger<int>.AddListener("AddScore",AddScore);
	}
	
	private void DestroyScore()
	{
		TextFader.instance.FadeOff(ScoreText);
		ScoreText = null;
		
		Messenger<int>.RemoveListener("AddScore",AddScore);
	}
	
	/// <summary>
	/// Compares the hundreds before and after adding. From 95, adding 10 gives 105, and since 1
	/// &gt; 0, LevelUp fires once. From 95, adding 250 gives 345, which still fires only one
	/// LevelUp. Nothing is broadcast in TimeLimit mode.
	/// </summary>
	private void AddScore(int _Score)
	{
		int LevelTest = Score/100;
		Score += _Score;
		
		ScoreText.Text = string.Format("SCORE : {0}",Score);	
		if (((Score/100)>LevelTest) && (AppMain.GameMode == AppMain.GameModes.Normal))
		{
			Messenger.Broadcast("LevelUp");
			Console.Write("LevelUP!\n");
		}
	}

	/// <summary>
	/// Skipped in TimeLimit mode, which leaves LevelText null; DestroyLevel and LevelUp repeat the
	/// same check for that reason. The level is shown one-based, so CubeManager.Level 0 displays as
	/// LEVEL : 1.
	/// </summary>
	private void InitLevel()
	{
		if (AppMain.GameMode == AppMain.GameModes.TimeLimit)
		{
			return;
		}
		float X = 790.0f, Y = 120.0f;

		X = X * AppMain.XRatio;
		Y = Y * AppMain.YRatio;
		
		LevelText = new Label();
        LevelText.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 0.9f);
		LevelText.Font = FontController.Font22;
		LevelText.Text = string.Format("LEVEL : {0}",(AppMain.CubeManager.Level+1).ToString());
		LevelText.HorizontalAlignment = HorizontalAlignment.Center;
		LevelText.PivotType = PivotType.MiddleCenter;
		LevelText.SetPosition(X,Y);
		AppMain.myScene.RootWidget.AddChildLast(LevelText);
		LevelText.Alpha = 0.0f;
		TextFader.instance.FadeTo(LevelText,1.0f);
		
		Messenger.AddListener("LevelUpChanged",LevelUp);
	}
	
	private void DestroyLevel()
	{
		if (AppMain.GameMode == AppMain.GameModes.TimeLimit)
		{
			return;
		}
		TextFader.instance.FadeOff(LevelText);
		LevelText = null;
		
		Messenger.RemoveListener("LevelUpChanged",LevelUp);
	}
	
	/// <summary>
	/// Listens to LevelUpChanged rather than the LevelUp broadcast from AddScore. It reads
	/// CubeManager.Level again instead of keeping its own count.
	/// </summary>
	private void LevelUp()
	{
		if (AppMain.GameMode == AppMain.GameModes.TimeLimit)
		{
			return;
		}
		LevelText.Text = string.Format("LEVEL : {0}",(AppMain.CubeManager.Level+1).ToString());
	}
	
	/// <summary>
	/// Only TimeLimit mode has a clock. UpdateTime runs at once, so Time drops from 120 to 119 and
	/// the label is rewritten before the first scheduled tick.
	/// </summary>
	private void InitTime()
	{
		if (AppMain.GameMode == AppMain.GameModes.TimeLimit)
		{
			float X = 790.0f, Y = 343.0f;

			X = X * AppMain.XRatio;
			Y = Y * AppMain.YRatio;
			
			X -= 25.0f * AppMain.BestRatio;
			 
			Time = 120.0f;
			TimeText = new Label();
	        TimeText.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 0.9f);
			TimeText.Font = FontController.Font22;
			TimeText.Text = "90 Secs";
			TimeText.HorizontalAlignment = HorizontalAlignment.Center;
			TimeText.PivotType = PivotType.MiddleCenter;
			TimeText.SetPosition(X,Y);
			TimeText.Alpha = 0.0f;
			TextFader.instance.FadeTo(TimeText,1.0f);
			AppMain.myScene.RootWidget.AddChildLast(TimeText);
			UpdateTime();
			Messenger<int>.AddListener("AddTime",AddTime);
		}
	}
	
	private void DestroyTime()
	{
		if (AppMain.GameMode == AppMain.GameModes.TimeLimit)
		{
			TextFader.instance.FadeOff(TimeText);
			TimeText = null;
			Messenger<int>.RemoveListener("AddTime",AddTime);
		}
	}
	
	/// <summary>
	/// Adds whole seconds and refreshes the label at once: with Time at 30, AddTime(5) shows TIME :
	/// 35. The running UpdateTime chain counts down from the new value on its next tick.
	/// </summary>
	private void AddTime(int _Time)
	{
		Time += _Time;
		
		TimeText.Text = string.Format("TIME : {0}",Time);
	}
	
	/// <summary>
	/// Each call removes one second and reschedules itself after 1.0 seconds through Invoke. From 5
	/// seconds down it plays a tick each time. On reaching 0 it clamps Time to 0, broadcasts
	/// GameOver and stops rescheduling. It also stops, without touching the label, once CubeManager
	/// reports the game is over.
	/// </summary>
	public void UpdateTime()
	{
		if (AppMain.CubeManager.GameIsOver)
		{
			return;
		}
		if (AppMain.GameMode == AppMain.GameModes.TimeLimit)
		{
			Time--;
			if (Time <= 5.0f)
			{
				SFX.Play(SFX.sfx.Tick);
			}
			if (Time <= 0.0f)
			{
				Time = 0;
				Messenger.Broadcast("GameOver");
				SFX.Play(SFX.sfx.WordCorrect);
			}
			else
			{
				Invoke("UpdateTime",1.0f);
			}
			TimeText.Text = string.Format("TIME : {0}",Time);
		}
	}
	
	/// <summary>
	/// The marker is created hidden and has no fade-in. TouchHeld and TouchTap show it and move it,
	/// and TouchRelease hides it, so the start position is replaced by the first touch.
	/// </summary>
	private void InitTouch()
	{
		float X = 500.0f, Y = 200.0f;

		X = X * AppMain.XRatio;
		Y = Y * AppMain.YRatio;
		TouchBox = new ImageBox ();
		TouchBox.Image = Cache.Images[(int)Cache.Types.TouchPos];
		TouchBox.Anchors = Anchors.None;
		TouchBox.Visible = false;
		TouchBox.PivotType = PivotType.MiddleCenter;
	
		TouchBox.Anchors = Anchors.Width;
		TouchBox.PivotType = PivotType.MiddleCenter;
		TouchBox.SetPosition(X,Y);
		TouchBox.SetSize(
			TouchBox.Image.Width*AppMain.BestRatio,
			TouchBox.Image.Height*AppMain.BestRatio
		);
		TouchBox.Alpha = 1.0f;
		AppMain.myScene.RootWidget.AddChildLast(TouchBox);
	}
	
	private void DestroyTouch()
	{
		ImageFader.instance.FadeOff(TouchBox);
		TouchBox = null;
	}
	
	/// <summary>
	/// Not created in TimeLimit mode, and TouchTap only hit-tests it in Normal mode.
	/// </summary>
	private void InitWordBlocked()
	{
		if (AppMain.GameMode == AppMain.GameModes.TimeLimit)
		{
			return;
		}
		float X = 790.0f, Y = 344.0f;

		X = X * AppMain.XRatio;
		Y = Y * AppMain.YRatio;
		
		X -= 26.0f * AppMain.BestRatio;
		 
		WordBlockedBox = new ImageBox ();
		WordBlockedBox.Image = Cache.Images[(int)Cache.Types.WordBlocked];
		WordBlockedBox.Anchors = Anchors.None;
		WordBlockedBox.Visible = true;
		WordBlockedBox.PivotType = PivotType.MiddleCenter;
	
		WordBlockedBox.Anchors = Anchors.Width;
		WordBlockedBox.PivotType = PivotType.MiddleCenter;
		WordBlockedBox.SetPosition(X,Y);
		WordBlockedBox.SetSize(
			WordBlockedBox.Image.Width*AppMain.BestRatio,
			WordBlockedBox.Image.Height*AppMain.BestRatio
		);
		WordBlockedBox.Alpha = 0.0f;
		ImageFader.instance.FadeTo(WordBlockedBox,1.0f);
		AppMain.myScene.RootWidget.AddChildLast(WordBlockedBox);
	}
	
	private void DestroyWordBlocked()
	{
		if (AppMain.GameMode == AppMain.GameModes.TimeLimit)
		{
			return;
		}
		ImageFader.instance.FadeOff(WordBlockedBox);
		WordBlockedBox = null;
	}
	
	private void InitSubmit()
	{
		float X = 790.0f, Y = 470.0f;

		X = X * AppMain.XRatio;
		Y = Y * AppMain.YRatio;
		
		SubmitBox = new ImageBox ();
		SubmitBox.Image = Cache.Images[(int)Cache.Types.Submit];
		SubmitBox.Anchors = Anchors.None;
		SubmitBox.Visible = true;
		SubmitBox.PivotType = PivotType.MiddleCenter;
	
		SubmitBox.Anchors = Anchors.Width;
		SubmitBox.PivotType = PivotType.MiddleCenter;
		SubmitBox.SetPosition(X,Y);
		SubmitBox.SetSize(
			SubmitBox.Image.Width*AppMain.BestRatio,
			SubmitBox.Image.Height*AppMain.BestRatio
		);
		SubmitBox.Alpha = 0.0f;
		ImageFader.instance.FadeTo(SubmitBox,1.0f);
		AppMain.myScene.RootWidget.AddChildLast(SubmitBox);
	}
	
	private void DestroySubmit()
	{
		ImageFader.instance.FadeOff(SubmitBox);
		SubmitBox = null;
	}
	
	/// <summary>
	/// Creates six empty left-aligned labels. The first sits at Y 275, and each later slot is 20
	/// units (times YRatio) smaller in Y, so slot 0, the newest word, has the largest Y. Each label
	/// is 250 units wide, scaled by BestRatio.
	/// </summary>
	private void InitWordList()
	{
		WordListText = new Label[MaxWordList];
		WordListStrings = new String[MaxWordList];

		float X = 680.0f, Y = 275.0f;

		X = X * AppMain.XRatio;
		Y = Y * AppMain.YRatio;
		
		for (int i = 0 ; i < MaxWordList ; i++)
		{
			WordListStrings[i] = "";
			WordListText[i] = new Label();
	        WordListText[i].TextColor = new UIColor(1.0f, 1.0f, 1.0f, 0.9f);
			WordListText[i].Width = 250.0f * AppMain.BestRatio;
			WordListText[i].Font = FontController.Font22;
			WordListText[i].Text = "";
			WordListText[i].HorizontalAlignment = HorizontalAlignment.Left;
			WordListText[i].PivotType = PivotType.MiddleLeft;
			WordListText[i].SetPosition(X,Y);
			AppMain.myScene.RootWidget.AddChildLast(WordListText[i]);
			WordListText[i].Alpha = 0.0f;
		
			TextFader.instance.FadeTo(WordListText[i],1.0f);
			Y -= 20.0f * AppMain.YRatio;
		}

		Messenger<string>.AddListener("AddWordToList",AddWordToList);
	}
	
	private void DestroyWordList()
	{
		Messenger<string>.RemoveListener("AddWordToList",AddWordToList);
		for (int i = 0 ; i < MaxWordList ; i++)
		{
			TextFader.instance.FadeOff(WordListText[i]);
			WordListText[i] = null;
		}
	}
	
	/// <summary>
	/// Shifts from the end toward the start so that no string is overwritten before it is copied.
	/// With A, B, C in slots 0 to 2, adding D gives D, A, B, C. Whatever was in slot 5 is dropped,
	/// and all six labels are rewritten each time.
	/// </summary>
	private void AddWordToList(string newword)
	{
		for (int i = MaxWordList-1 ; i > 0 ; i--)
		{
			WordListStrings[i] = WordListStrings[i-1];
		}
		WordListStrings[0] = newword;
		
		for (int i = 0 ; i < MaxWordList ; i++)
		{
			WordListText[i].Text = WordListStrings[i];
		}
	}
	
	/// <summary>
	/// Shows the word being built; each UpdateWord broadcast replaces the whole text.
	/// </summary>
	private void InitWord()
	{
		float X = 790.0f, Y = 400.0f;

		X = X * AppMain.XRatio;
		Y = Y * AppMain.YRatio;
		
		WordText = new Label();
        WordText.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 0.9f);
		WordText.Width = 250.0f * AppMain.XRatio;
		WordText.Font = FontController.Font22;
		WordText.Text = "";
		WordText.HorizontalAlignment = HorizontalAlignment.Center;
		WordText.PivotType = PivotType.MiddleCenter;
		WordText.SetPosition(X,Y);
		AppMain.myScene.RootWidget.AddChildLast(WordText);
		WordText.Alpha = 0.0f;
		
		TextFader.instance.FadeTo(WordText,1.0f);
		
		Messenger<string>.AddListener("UpdateWord",UpdateWord);
	}
	
	private void DestroyWord()
	{
		TextFader.instance.FadeOff(WordText);
		WordText = null;
		
		Messenger<string>.RemoveListener("UpdateWord",UpdateWord);
	}
	
	private void UpdateWord(string Word)
	{
		WordText.Text = Word;
	}
	
	/// <summary>
	/// Runs on any GameOver broadcast, whether from the timer, the quit dialog or elsewhere. A top
	/// score gets the image that also shows the score; otherwise -1 goes in the score argument. The
	/// score is added to the table if it qualifies, and CloseDownGame is scheduled for six seconds
	/// later.
	/// </summary>
	private void StartGameOver()
	{
		float X = 310.0f, Y = 272.0f;
		
		X = X * AppMain.XRatio;
		Y = Y * AppMain.YRatio;
		
		GameOver = new GameObject("GameOver");
        MessageDisplay MD = new MessageDisplay();
		if (HighScoreData.IsTopHighScore(AppMain.GameMode,Score))
		{
			MD.init("/Application/Resources/GameUI/game_over_score.png",1.0f,X,Y,Score);
		}
		else
		{
			MD.init("/Application/Resources/GameUI/game_over.png",1.0f,X,Y,-1);
		}
		if (HighScoreData.IsHighScore(AppMain.GameMode,Score))
		{
			HighScoreData.AddScore(AppMain.GameMode,Score);
		}
		GameOver.AddScript(MD);
		
		Invoke("CloseDownGame",6.0f);
	}
	
	/// <summary>
	/// Called by name through Invoke from StartGameOver; it only broadcasts and leaves the shutdown
	/// to listeners.
	/// </summary>
	public void CloseDownGame()
	{
		Messenger.Broadcast("CloseDownGame");
	}
	
	
	private void InitGlow()
	{
	}
	
	/// <summary>
	/// Pausing shows only the Quit and Resume buttons; the quit-question buttons are handled by
	/// QuitQuestion.
	/// </summary>
	private void GamePaused(bool paused)
	{
		PauseMessage.Visible = paused;
		PauseMessageButtons[0].Visible = paused;
		PauseMessageButtons[1].Visible = paused;
	}
	
	/// <summary>
	/// Sets the CubeManager flag that TouchTap checks first, then swaps the dialog buttons. Turning
	/// it off only hides slots 2 to 4 and leaves PauseMessage alone. Callers restore Quit and
	/// Resume themselves when needed, as the No path does through GamePaused(true).
	/// </summary>
	private void QuitQuestion(bool on)
	{
		AppMain.CubeManager.GamePausedQuitQuestion = on;
		
		if (on)
		{
			PauseMessageButtons[0].Visible = false;
			PauseMessageButtons[1].Visible = false;
	
			PauseMessageButtons[2].Visible = true;
			PauseMessageButtons[3].Visible = true;
			PauseMessageButtons[4].Visible = true;
		}
		else
		{
			PauseMessageButtons[2].Visible = false;
			PauseMessageButtons[3].Visible = false;
			PauseMessageButtons[4].Visible = false;
		}
	}
	
	/// <summary>
	/// Every dialog piece starts hidden and has no fade-in; only GamePaused and QuitQuestion change
	/// their visibility. Quit sits at Y 350 and Resume 68 units below it at Y 418, and both are
	/// centred on X 310 like the dialog image.
	/// </summary>
	private void InitPauseMessage()
	{
		PauseMessage = new ImageBox ();
		// Button slots: 0 Quit, 1 Resume, 2 AreYouSure image, 3 Yes, 4 No.
		// TouchTap and QuitQuestion refer to them by these indices.
		PauseMessageButtons = new ImageBox[5];
		
		float X = 310.0f, Y = 272.0f;
		
		X = X * AppMain.XRatio;
		Y = Y * AppMain.YRatio;
		 
		PauseMessage.Image = Cache.Images[(int)Cache.Types.Pause];
		PauseMessage.Anchors = Anchors.None;
		PauseMessage.Visible = false;
		PauseMessage.PivotType = PivotType.MiddleCenter;
	
		PauseMessage.Anchors = Anchors.Width;
		PauseMessage.PivotType = PivotType.MiddleCenter;
		PauseMessage.SetPosition(X,Y);
		PauseMessage.SetSize(
			PauseMessage.Image.Width*AppMain.BestRatio,
			PauseMessage.Image.Height*AppMain.BestRatio
		);
		AppMain.myScene.RootWidget.AddChildLast(PauseMessage);
		
		X = 310.0f * AppMain.XRatio;
		Y = 350.0f * AppMain.YRatio;
		int i = 0;
		 
		PauseMessageButtons[i] = new ImageBox ();
		PauseMessageButtons[i].Image = Cache.Images[(int)Cache.Types.Quit];
		PauseMessageButtons[i].Anchors = Anchors.None;
		PauseMessageButtons[i].Visible = false;
		PauseMessageButtons[i].PivotType = PivotType.MiddleCenter;
	
		PauseMessageButtons[i].Anchors = Anchors.Width;
		PauseMessageButtons[i].PivotType = PivotType.MiddleCenter;
		PauseMessageButtons[i].SetPosition(X,Y);
		PauseMessageButtons[i].SetSize(
			PauseMessageButtons[i].Image.Width*AppMain.BestRatio,
			PauseMessageButtons[i].Image.Height*AppMain.BestRatio
		);
		AppMain.myScene.RootWidget.AddChildLast(PauseMessageButtons[i]);
		
		Y += 68.0f * AppMain.YRatio;
		i++;
		PauseMessageButtons[i] = new ImageBox ();
		PauseMessageButtons[i].Image = Cache.Images[(int)Cache.Types.Resume];
		PauseMessageButtons[i].Anchors = Anchors.None;
		PauseMessageButtons[i].Visible = false;
		PauseMessageButtons[i].PivotType = PivotType.MiddleCenter;
	
		PauseMessageButtons[i].Anchors = Anchors.Width;
		PauseMessageButtons[i].PivotType = PivotType.MiddleCenter;
		PauseMessageButtons[i].SetPosition(X,Y);
		PauseMessageButtons[i].SetSize(
			PauseMessageButtons[i].Image.Width*AppMain.BestRatio,
			PauseMessageButtons[i].Image.Height*AppMain.BestRatio
		);
		AppMain.myScene.RootWidget.AddChildLast(PauseMessageButtons[i]);
		
		// Slot 2 is reset to Y 350, the Quit position, because it only shows while buttons 0 and
		// 1 are hidden.
		Y = 350.0f * AppMain.YRatio;
		i++;
		PauseMessageButtons[i] = new ImageBox ();
		PauseMessageButtons[i].Image = Cache.Images[(int)Cache.Types.AreYouSure];
		PauseMessageButtons[i].Anchors = Anchors.None;
		PauseMessageButtons[i].Visible = false;
		PauseMessageButtons[i].PivotType = PivotType.MiddleCenter;
	
		PauseMessageButtons[i].Anchors = Anchors.Width;
		PauseMessageButtons[i].PivotType = PivotType.MiddleCenter;
		PauseMessageButtons[i].SetPosition(X,Y);
		PauseMessageButtons[i].SetSize(
			PauseMessageButtons[i].Image.Width*AppMain.BestRatio,
			PauseMessageButtons[i].Image.Height*AppMain.BestRatio
		);
		AppMain.myScene.RootWidget.AddChildLast(PauseMessageButtons[i]);
		
		// Yes and No share a row 40 units below the question, at Y 390. They sit at X 260 and X
		// 360, 50 units either side of the 310 centre.
		X = 260.0f * AppMain.XRatio;
		Y += 40.0f * AppMain.YRatio;
		i++;
		PauseMessageButtons[i] = new ImageBox ();
		PauseMessageButtons[i].Image = Cache.Images[(int)Cache.Types.Yes];
		PauseMessageButtons[i].Anchors = Anchors.None;
		PauseMessageButtons[i].Visible = false;
		PauseMessageButtons[i].PivotType = PivotType.MiddleCenter;
	
		PauseMessageButtons[i].Anchors = Anchors.Width;
		PauseMessageButtons[i].PivotType = PivotType.MiddleCenter;
		PauseMessageButtons[i].SetPosition(X,Y);
		PauseMessageButtons[i].SetSize(
			PauseMessageButtons[i].Image.Width*AppMain.BestRatio,
			PauseMessageButtons[i].Image.Height*AppMain.BestRatio
		);
		AppMain.myScene.RootWidget.AddChildLast(PauseMessageButtons[i]);
		X = 360.0f * AppMain.XRatio;
		i++;
		PauseMessageButtons[i] = new ImageBox ();
		PauseMessageButtons[i].Image = Cache.Images[(int)Cache.Types.No];
		PauseMessageButtons[i].Anchors = Anchors.None;
		PauseMessageButtons[i].Visible = false;
		PauseMessageButtons[i].PivotType = PivotType.MiddleCenter;
	
		PauseMessageButtons[i].Anchors = Anchors.Width;
		PauseMessageButtons[i].PivotType = PivotType.MiddleCenter;
		PauseMessageButtons[i].SetPosition(X,Y);
		PauseMessageButtons[i].SetSize(
			PauseMessageButtons[i].Image.Width*AppMain.BestRatio,
			PauseMessageButtons[i].Image.Height*AppMain.BestRatio
		);
		AppMain.myScene.RootWidget.AddChildLast(PauseMessageButtons[i]);
	}
	
	private void DestroyPauseMessage()
	{
		ImageFader.instance.FadeOff(PauseMessage);
		PauseMessage = null;
		for (int i = 0 ; i < PauseMessageButtons.Length ; i++)
		{
			ImageFader.instance.FadeOff(PauseMessageButtons[i]);
			PauseMessageButtons[i] = null;
		}
		PauseMessageButtons = null;
	}
	
	/// <summary>
	/// Loads its own ImageAsset, chosen from the current sound option, rather than a cached image;
	/// UpdateGfx disposes and replaces it on each toggle. It sits 110 units, scaled by BestRatio,
	/// to the right of the 790 column.
	/// </summary>
	private void InitVolume()
	{
		VolumeButton = new ImageBox ();
		 
		float X = 790.0f, Y = 55.0f;

		X = X * AppMain.XRatio;
		Y = Y * AppMain.YRatio;
		
		X += 110.0f * AppMain.BestRatio;
		ImageAsset IA;
		if (AppMain.OptionSoundOn)
		{
			IA = new ImageAsset ("/Application/Resources/GameUI/volume_on.png");
		}
		else
		{
			IA = new ImageAsset ("/Application/Resources/GameUI/volume_off.png");
		}
		VolumeButton.Image = IA;
		VolumeButton.Anchors = Anchors.None;
		VolumeButton.Visible = true;
		VolumeButton.PivotType = PivotType.MiddleCenter;
	
		VolumeButton.Anchors = Anchors.Width;
		VolumeButton.PivotType = PivotType.MiddleCenter;
		VolumeButton.SetPosition(X,Y);
		VolumeButton.SetSize(
			VolumeButton.Image.Width*AppMain.BestRatio,
			VolumeButton.Image.Height*AppMain.BestRatio
		);
		VolumeButton.Alpha = 0.0f;
		ImageFader.instance.FadeTo(VolumeButton,1.0f);
		AppMain.myScene.RootWidget.AddChildLast(VolumeButton);		
	}
	
	private void DestroyVolume()
	{
		ImageFader.instance.FadeOff(VolumeButton,true);
		VolumeButton = null;
	}
	
	/// <summary>
	/// Flips the sound option, sets storage.DataDirty, swaps the icon to match the new state and
	/// passes that state to Music.UpdateMusic.
	/// </summary>
	private void VolumeTap()
	{
		storage.DataDirty = true;
		AppMain.OptionSoundOn = !AppMain.OptionSoundOn;
		
		UpdateGfx(VolumeButton,AppMain.OptionSoundOn,"/Application/Resources/GameUI/volume_on.png","/Application/Resources/GameUI/volume_off.png");
		Music.UpdateMusic(AppMain.OptionSoundOn);
	}
	
	/// <summary>
	/// Disposes the box's current image, if any, before loading the path that sw selects. It then
	/// resizes the box to the new image's dimensions scaled by BestRatio.
	/// </summary>
	private void UpdateGfx(ImageBox IB, bool sw, string strue, string sfalse)
	{
		if (IB.Image!=null)
		{
			IB.Image.Dispose();
		}
		ImageAsset IA;
		if (sw)
		{
			IA = new ImageAsset (strue);
		}
		else
		{
			IA = new ImageAsset (sfalse);
		}

		IB.Image = IA;
		IB.SetSize(
			IB.Image.Width*AppMain.BestRatio,
			IB.Image.Height*AppMain.BestRatio
		);
	}

	/// <summary>
	/// Placed in the same column as the volume button, 109 units right of 790, at Y 342.
	/// </summary>
	private void InitPause()
	{
		{
			PauseButton = new ImageBox ();
			 
			float X = 790.0f, Y = 342.0f;
	
			X = X * AppMain.XRatio;
			Y = Y * AppMain.YRatio;
			
			X += 109.0f * AppMain.BestRatio;
			
			PauseButton.Image = Cache.Images[(int)Cache.Types.PauseButton];
			PauseButton.Anchors = Anchors.None;
			PauseButton.Visible = true;
			PauseButton.PivotType = PivotType.MiddleCenter;
		
			PauseButton.Anchors = Anchors.Width;
			PauseButton.PivotType = PivotType.MiddleCenter;
			PauseButton.SetPosition(X,Y);
			PauseButton.SetSize(
				PauseButton.Image.Width*AppMain.BestRatio,
				PauseButton.Image.Height*AppMain.BestRatio
			);
			PauseButton.Alpha = 0.0f;
			ImageFader.instance.FadeTo(PauseButton,1.0f);
			AppMain.myScene.RootWidget.AddChildLast(PauseButton);
		}
	}
	
	private void DestroyPause()
	{
		{
			ImageFader.instance.FadeOff(PauseButton);
			PauseButton = null;
		}
	}

	/// <summary>
	/// Builds four fully transparent zones in the 960 by 544 frame. Two are full-height strips 100
	/// units wide, centred at X 50 and X 600, so they span 0 to 100 and 550 to 650. The other two
	/// are 650 by 100 strips centred at X 325, one along the top (Y 0 to 100) and one along the
	/// bottom (Y 444 to 544). Their sizes scale per axis with XRatio and YRatio, not BestRatio.
	/// </summary>
	private void InitSwipePanel()
	{
		SwipePanel = new ImageBox[4];
		float X,Y;
		float Width,Height;
		
		Width = 100.0f * AppMain.XRatio;
		Height = 544.0f * AppMain.YRatio;

		int i = 0;
		X = 50.0f * AppMain.XRatio;

		Y = 272.0f * AppMain.YRatio;
		SwipePanel[i] = new ImageBox ();
		ImageAsset IA = new ImageAsset ("/Application/Resources/GameUI/white.png");
		SwipePanel[i].Image = IA;
		SwipePanel[i].Anchors = Anchors.None;
		SwipePanel[i].Visible = true;
		SwipePanel[i].PivotType = PivotType.MiddleCenter;
	
		SwipePanel[i].Anchors = Anchors.Width;
		SwipePanel[i].PivotType = PivotType.MiddleCenter;
		SwipePanel[i].SetPosition(X,Y);
		SwipePanel[i].SetSize(Width,Height);
		SwipePanel[i].Alpha = 0.0f;
		ImageFader.instance.FadeTo(SwipePanel[i],0.0f);
		AppMain.myScene.RootWidget.AddChildLast(SwipePanel[i]);
		i++;
		
		X = 600.0f * AppMain.XRatio;
		SwipePanel[i] = new ImageBox ();
		SwipePanel[i].Image = IA;
		SwipePanel[i].Anchors = Anchors.None;
		SwipePanel[i].Visible = true;
		SwipePanel[i].PivotType = PivotType.MiddleCenter;
	
		SwipePanel[i].Anchors = Anchors.Width;
		SwipePanel[i].PivotType = PivotType.MiddleCenter;
		SwipePanel[i].SetPosition(X,Y);
		SwipePanel[i].SetSize(Width,Height);
		SwipePanel[i].Alpha = 0.0f;
		ImageFader.instance.FadeTo(SwipePanel[i],0.0f);
		AppMain.myScene.RootWidget.AddChildLast(SwipePanel[i]);
		
		i++;
		X = 325.0f * AppMain.XRatio;
		Y = 50.0f * AppMain.YRatio;
		Width = 650.0f * AppMain.XRatio;
		Height = 100.0f * AppMain.YRatio;
		SwipePanel[i] = new ImageBox ();
		SwipePanel[i].Image = IA;
		SwipePanel[i].Anchors = Anchors.None;
		SwipePanel[i].Visible = true;
		SwipePanel[i].PivotType = PivotType.MiddleCenter;
	
		SwipePanel[i].Anchors = Anchors.Width;
		SwipePanel[i].PivotType = PivotType.MiddleCenter;
		SwipePanel[i].SetPosition(X,Y);
		SwipePanel[i].SetSize(Width,Height);
		SwipePanel[i].Alpha = 0.0f;
		ImageFader.instance.FadeTo(SwipePanel[i],0.0f);
		AppMain.myScene.RootWidget.AddChildLast(SwipePanel[i]);
		
		i++;
		X = 325.0f * AppMain.XRatio;
		Y = 494.0f * AppMain.YRatio;
		SwipePanel[i] = new ImageBox ();
		SwipePanel[i].Image = IA;
		SwipePanel[i].Anchors = Anchors.None;
		SwipePanel[i].Visible = true;
		SwipePanel[i].PivotType = PivotType.MiddleCenter;
	
		SwipePanel[i].Anchors = Anchors.Width;
		SwipePanel[i].PivotType = PivotType.MiddleCenter;
		SwipePanel[i].SetPosition(X,Y);
		SwipePanel[i].SetSize(Width,Height);
		SwipePanel[i].Alpha = 0.0f;
		ImageFader.instance.FadeTo(SwipePanel[i],0.0f);
		AppMain.myScene.RootWidget.AddChildLast(SwipePanel[i]);
	}
	
	/// <summary>
	/// The shared image is disposed once, through slot 0, and then each box is disposed and
	/// released. These boxes are disposed directly, not faded off like the other widgets.
	/// </summary>
	private void DestroySwipePanel()
	{
		SwipePanel[0].Image.Dispose();
		for (int i = 0 ; i < SwipePanel.Length ; i++)
		{
			SwipePanel[i].Dispose();
			SwipePanel[i] = null;
		}
		SwipePanel = null;
	}
	
	/// <summary>
	/// The panel image depends on the mode: SolutionsTime in TimeLimit mode and Solutions
	/// otherwise. Start creates it second, after the swipe zones, so most widgets are added after
	/// it in the root's child list.
	/// </summary>
	private void InitPanel()
	{
		PanelBox = new ImageBox ();
		 
		float X = 790.0f, Y = 230.0f;

		X = X * AppMain.XRatio;
		Y = Y * AppMain.YRatio;
		
		if (AppMain.GameMode == AppMain.GameModes.TimeLimit)
		{
			PanelBox.Image = Cache.Images[(int)Cache.Types.SolutionsTime];
		}
		else
		{
			PanelBox.Image = Cache.Images[(int)Cache.Types.Solutions];
		}
		PanelBox.Anchors = Anchors.None;
		PanelBox.Visible = true;
		PanelBox.PivotType = PivotType.MiddleCenter;
	
		PanelBox.Anchors = Anchors.Width;
		PanelBox.PivotType = PivotType.MiddleCenter;
		PanelBox.SetPosition(X,Y);
		PanelBox.SetSize(
			PanelBox.Image.Width*AppMain.BestRatio,
			PanelBox.Image.Height*AppMain.BestRatio
		);
		PanelBox.Alpha = 0.0f;
		ImageFader.instance.FadeTo(PanelBox,1.0f);
		AppMain.myScene.RootWidget.AddChildLast(PanelBox);
	}
	
	private void DestroyPanel()
	{
		ImageFader.instance.FadeOff(PanelBox);
		PanelBox = null;
	}
	/// <summary>
	/// Always creates two boxes, whatever the stock, and sizes them before UpdateMissile places
	/// them. The stock is 2 except in Normal mode, where it starts at 0.
	/// </summary>
	private void InitMissile()
	{
		NumMissiles = 2;
		
		if (AppMain.GameMode == AppMain.GameModes.Normal)
		{
			NumMissiles = 0;
		}
		
		MissileBox = new ImageBox[2];
		for (int i = 0 ; i < 2 ; i++)
		{
			MissileBox[i] = new ImageBox ();
			MissileBox[i].Image = Cache.Images[(int)Cache.Types.Missile];
			MissileBox[i].Anchors = Anchors.None;
			MissileBox[i].Visible = true;
			MissileBox[i].PivotType = PivotType.MiddleCenter;
		
			MissileBox[i].Anchors = Anchors.Width;
			MissileBox[i].PivotType = PivotType.MiddleCenter;
			MissileBox[i].SetSize(
				MissileBox[i].Image.Width*AppMain.BestRatio,
				MissileBox[i].Image.Height*AppMain.BestRatio
			);
			AppMain.myScene.RootWidget.AddChildLast(MissileBox[i]);
			MissileBox[i].Alpha = 0.0f;
			ImageFader.instance.FadeTo(MissileBox[i],1.0f);
		}
		UpdateMissile();
	}
	
	private void DestroyMissile()
	{
		for (int i = 0 ; i < 2 ; i++)
		{
			ImageFader.instance.FadeOff(MissileBox[i]);
			MissileBox[i] = null;
		}
	}
	
	/// <summary>
	/// The count never goes below 0, and the boxes are laid out again after every change.
	/// </summary>
	private void DeleteMissile()
	{
		NumMissiles--;
		
		if (NumMissiles<0)
		{
			NumMissiles = 0;
		}
		UpdateMissile();
	}
	
	/// <summary>
	/// Lays out the first NumMissiles boxes left to right from X 830. Each step is the image width
	/// minus 10, scaled by BestRatio, so neighbouring boxes overlap by 10 units. The other boxes
	/// are hidden and parked at float.MaxValue. With NumMissiles 1, box 0 is shown at 830 and box 1
	/// is hidden.
	/// </summary>
	private void UpdateMissile()
	{
		float X = 830.0f, Y = 115.0f;

		X = X * AppMain.XRatio;
		Y = Y * AppMain.YRatio;
		
		for (int i = 0 ; i < 2 ; i++)
		{
			if (i<NumMissiles)
			{
				MissileBox[i].SetPosition(X,Y);
				X += (MissileBox[i].Image.Width-10.0f)*AppMain.BestRatio;
				MissileBox[i].Visible = true;
			}
			else
			{
				MissileBox[i].SetPosition(float.MaxValue,float.MaxValue);
				MissileBox[i].Visible = false;
			}
		}
	}
	
	/// <summary>
	/// Schedules five on/off pairs 0.035 seconds apart, starting at 0.03 seconds, so the last off
	/// falls at 0.345 seconds. Two extra MissileOff calls follow at 0.48 and 0.515 seconds, so the
	/// sequence ends switched off.
	/// </summary>
	public void MissileFlash()
	{
		float Delay = 0.03f;
		
		for (int i = 0 ; i < 5 ; i++)
		{
			Invoke("MissileFlashOn",Delay);
			Delay += 0.035f;
			Invoke("MissileFlashOff",Delay);
			Delay += 0.035f;
		}
		Delay+=0.1f;
		Invoke("MissileFlashOff",Delay);
		Delay+=0.035f;
		Invoke("MissileFlashOff",Delay);
	}
	
	public void MissileFlashOn()
	{
		AppMain.CubeManager.MissileOn();
	}
	
	public void MissileFlashOff()
	{
		AppMain.CubeManager.MissileOff();
	}

	#region Bomb
	/// <summary>
	/// Works like InitMissile: two boxes always exist, the stock is 2 outside Normal mode and 0 in
	/// it, and UpdateBombs decides which boxes show.
	/// </summary>
	private void InitBomb()
	{
		NumBombs = 2;
		
		if (AppMain.GameMode == AppMain.GameModes.Normal)
		{
			NumBombs = 0;
		}
		
		BombBox = new ImageBox[2];
		for (int i = 0 ; i < 2 ; i++)
		{
			BombBox[i] = new ImageBox ();
			BombBox[i].Image = Cache.Images[(int)Cache.Types.Bomb];
			BombBox[i].Anchors = Anchors.None;
			BombBox[i].Visible = true;
			BombBox[i].PivotType = PivotType.MiddleCenter;
		
			BombBox[i].Anchors = Anchors.Width;
			BombBox[i].PivotType = PivotType.MiddleCenter;
			BombBox[i].SetSize(
				BombBox[i].Image.Width*AppMain.BestRatio,
				BombBox[i].Image.Height*AppMain.BestRatio
			);
			BombBox[i].Alpha = 0.0f;
			ImageFader.instance.FadeTo(BombBox[i],1.0f);
			AppMain.myScene.RootWidget.AddChildLast(BombBox[i]);
		}
		UpdateBombs();
	}
	
	private void DestroyBomb()
	{
		for (int i = 0 ; i < 2 ; i++)
		{
			ImageFader.instance.FadeOff(BombBox[i]);
			BombBox[i] = null;
		}
	}
	
	private void DeleteBomb()
	{
		NumBombs--;
		
		if (NumBombs<0)
		{
			NumBombs = 0;
		}
		UpdateBombs();
	}
	
	/// <summary>
	/// Uses the same layout as UpdateMissile, starting at X 670. With two bombs, box 0 sits at 670
	/// and box 1 at 670 plus the image width minus 10, all scaled.
	/// </summary>
	private void UpdateBombs()
	{
		float X = 670.0f, Y = 115.0f;
		
		X = X * AppMain.XRatio;
		Y = Y * AppMain.YRatio;
		
		for (int i = 0 ; i < 2 ; i++)
		{
			if (i<NumBombs)
			{
				BombBox[i].SetPosition(X,Y);
				X += (BombBox[i].Image.Width-10.0f)*AppMain.BestRatio;
				BombBox[i].Visible = true;
			}
			else
			{
				BombBox[i].SetPosition(float.MaxValue,float.MaxValue);
				BombBox[i].Visible = false;
			}
		}
	}
	
	/// <summary>
	/// Uses the same timing as MissileFlash but drives CubeManager's bomb effect instead.
	/// </summary>
	private void BombFlash()
	{
		float Delay = 0.03f;
		for (int i = 0 ; i < 5 ; i++)
		{
			Invoke("BombFlashOn",Delay);
			Delay += 0.035f;
			Invoke("BombFlashOff",Delay);
			Delay += 0.035f;
		}
		Delay+=0.1f;
		Invoke("BombFlashOff",Delay);
		Delay+=0.035f;
		Invoke("BombFlashOff",Delay);
	}
	
	public void BombFlashOn()
	{
		AppMain.CubeManager.BombOn();
	}
	
	public void BombFlashOff()
	{
		AppMain.CubeManager.BombOff();
	}

	#endregion
	
	/// <summary>
	/// Loads the 2x, 3x and 4x images into slots 0 to 2. All three are stacked at (790, 230) and
	/// start fully transparent, and DisplayMultiplier fades in one at a time.
	/// </summary>
	private void InitMultipliers()
	{
		float X = 790.0f, Y = 230.0f;

		int num = 3;
		Multipliers = new ImageBox[num];
		for (int i = 0 ; i < num; i++)
		{
			Multipliers[i] = new ImageBox ();
			ImageAsset IA = new ImageAsset("/Application/Resources/GameUI/" + (i+2) + "x.png");
			Multipliers[i].Image = IA;
			Multipliers[i].Anchors = Anchors.None;
			Multipliers[i].Visible = true;
			Multipliers[i].PivotType = PivotType.MiddleCenter;
		
			Multipliers[i].Anchors = Anchors.Width;
			Multipliers[i].PivotType = PivotType.MiddleCenter;
			Multipliers[i].SetSize(
				Multipliers[i].Image.Width*AppMain.BestRatio,
				Multipliers[i].Image.Height*AppMain.BestRatio
			);
			Multipliers[i].Alpha = 0.0f;
			Multipliers[i].SetPosition(X,Y);
			AppMain.myScene.RootWidget.AddChildLast(Multipliers[i]);
		}
		
		Messenger<int>.AddListener("DisplayMultiplier",DisplayMultiplier);
	}
	
	private void DestroyMultipliers()
	{
		Messenger<int>.RemoveListener("DisplayMultiplier",DisplayMultiplier);

		for (int i = 0 ; i < Multipliers.Length; i++)
		{
			ImageFader.instance.FadeOff(Multipliers[i],true);
			Multipliers[i] = null;
		}
	}
	
	/// <summary>
	/// A pop-up still on screen is cut short first, and its pending off timer is cancelled so it
	/// cannot hide the new one early. Multipliers 2, 3 and 4 map to slots 0, 1 and 2 and stay up
	/// for 2, 2.5 and 3 seconds. Any other value only clears the current pop-up.
	/// </summary>
	private void DisplayMultiplier(int mult)
	{
		if (MultDisplaying!=-1)
		{
			CancelInvoke("DisplayMultiplierOff");
			DisplayMultiplierOff();
		}
		switch (mult)
		{
		case 2:
			ImageFader.instance.FadeTo(Multipliers[0],1.0f,2.0f);
			MultDisplaying=0;
			Invoke("DisplayMultiplierOff",2.0f);
			break;
		case 3:
			ImageFader.instance.FadeTo(Multipliers[1],1.0f,2.0f);
			MultDisplaying=1;
			Invoke("DisplayMultiplierOff",2.5f);
			break;
		case 4:
			ImageFader.instance.FadeTo(Multipliers[2],1.0f,2.0f);
			MultDisplaying=2;
			Invoke("DisplayMultiplierOff",3.0f);
			break;
		}
	}
	
	/// <summary>
	/// Called by name through Invoke. It does nothing when MultDisplaying is -1, so a late timer or
	/// a repeated call has no effect.
	/// </summary>
	public void DisplayMultiplierOff()
	{
		if (MultDisplaying!=-1)
		{
			ImageFader.instance.FadeOff(Multipliers[MultDisplaying],false);
			MultDisplaying = -1;
		}
	}

	private void InitArrows()
	{
	}
	
	private void DestroyArrows()
	{
	}
}
