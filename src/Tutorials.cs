/*
 * Shows one-off hint images during play, one at a time, in a single reused ImageBox. Update adds
 * unpaused frame time to MyTime; each time it passes 12, it resets MyTime and calls StartTutorial,
 * which picks the first hint whose AppMain flag is still false, some hints being limited by game
 * mode. Each StartTutorialN sets its flag and storage.DataDirty, loads its image, places it and
 * fades it in, then hands EndTutorial to Invoke to fade it out. GameOver and End push MyTime to
 * -10000, so no further hint is triggered.
 */
using System;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;

public class Tutorials :  GameObjectLink
{
    /// <summary>
    /// MyTime counts toward the next hint check; MyTotalTime is never reset in this class and gates
    /// tutorial 8.
    /// </summary>
    public float MyTime = 0.0f;
	public float MyTotalTime = 0.0f;
	/// <summary>
	/// Target alpha for every fade-in.
	/// </summary>
	const float FadeAlpha = 1.0f;
	
	/// <summary>
	/// The one widget shared by all nine hints; each StartTutorialN replaces its image and
	/// position.
	/// </summary>
	private ImageBox Tutorial = null;
    private GraphicsContext graphics;
    
    //------------------------------------------------------------------------------------------------

    override	public void Start()
    {
		graphics = AppMain.graphics;
		
		Tutorial = new ImageBox();
		Tutorial.Anchors                    = Anchors.None;
		Tutorial.Visible                    = false;
		Tutorial.PivotType                  = PivotType.MiddleCenter;
		// Anchors and PivotType are each assigned twice, and the later assignment stands. The box
		// ends with Anchors.Width and PivotType.MiddleCenter, hidden and fully transparent until a
		// hint is shown.
		Tutorial.Anchors                    = Anchors.Width;
		Tutorial.PivotType                  = PivotType.MiddleCenter;
		Tutorial.Alpha = 0.0f;
		AppMain.myScene.RootWidget.AddChildLast(Tutorial);

		// Paired with RemoveListener in End; the handler pushes MyTime far negative to stop
		// further hints.
		Messenger.AddListener ("GameOver", GameOver);
    }

	public override void End()
	{
		// Passes true to FadeOff, unlike EndTutorial, before the reference is dropped.
		ImageFader.instance.FadeOff(Tutorial, true);
		Tutorial=null;		
		graphics=null;
		
		Messenger.RemoveListener ("GameOver", GameOver);
		// Same as GameOver: MyTime must climb about 10012 before it passes 12, which keeps Update
		// from starting another hint.
		MyTime=-10000.0f;
	}
	

    public override	void Update()
	{
		// While the game is paused, neither timer advances, so paused time counts toward neither
		// the 12 interval nor the 70 threshold.
		if(AppMain.CubeManager.GamePaused == true)
			return;
			
        MyTime += Time.deltaTime;
		MyTotalTime+= Time.deltaTime;
		
        // Example: with a deltaTime of 1/60, MyTime passes 12 after about 720 frames. It resets to
        // 0 even when StartTutorial finds nothing to show, so checks repeat every 12.
        if (MyTime > 12.0f)
        {
			MyTime = 0.0f;
			StartTutorial();
    	}
	}
	
	public void GameOver()
	{
		MyTime=-10000.0f;
	}
	//------------------------------------------------------------
	
	void StartTutorial()
	{		
		// Order: 1, 4, 5, 3 (TimeLimit only), 2, 7, 6 (TimeLimit only), 8 (Relaxed only, once
		// MyTotalTime passes 70), 9 (Relaxed only). Only the first match runs per call; when none
		// matches, nothing happens.
		if(AppMain.Tutorial1Done == false)
		{
			StartTutorial1();
			return;
		}
		if(AppMain.Tutorial4Done == false)
		{
			StartTutorial4();
			return;
		}
		
		if(AppMain.Tutorial5Done == false)
		{
			StartTutorial5();
			return;
		}

		if(AppMain.Tutorial3Done == false && AppMain.GameMode == AppMain.GameModes.TimeLimit)
		{
			StartTutorial3();
			return;
		}
		
		if(AppMain.Tutorial2Done == false)
		{
			StartTutorial2();
			return;
		}
		
		if(AppMain.Tutorial7Done == false)
		{
			StartTutorial7();
			return;
		}
		
		if(AppMain.Tutorial6Done == false && AppMain.GameMode == AppMain.GameModes.TimeLimit)
		{
			StartTutorial6();
			return;
		}
		
		
		// Before 70, tutorial 8 is skipped and 9 can be chosen instead. For example, in Relaxed
		// mode at MyTotalTime 60 with 1, 4, 5, 2 and 7 done, hint 9 appears and 8 waits for a
		// later check.
		if(AppMain.Tutorial8Done == false && AppMain.GameMode == AppMain.GameModes.Relaxed)
		{
			if (MyTotalTime > 70.0f)
			{
				StartTutorial8();
				return;
			}
		}
		
		if(AppMain.Tutorial9Done == false && AppMain.GameMode == AppMain.GameModes.Relaxed)
		{
			StartTutorial9();
			return;
		}
	}
	
	//------------------------------------------------------------
	void StartTutorial1()
	{
		Console.Write("Start Tutorial 1\n");
		
		// The flag and DataDirty are set before the hint appears, so the next storage.SaveData
		// call records it as seen.
		AppMain.Tutorial1Done=true;
		storage.DataDirty = true;
		
		float posx = 150.0f;
		float posy = 400.0f;
		
		ImageAsset img;
		img  = new ImageAsset("/Application/Resources/tutorials/1.png");
		Tutorial.Image = img;
		
		Tutorial.Visible = true;
		
		Tutorial.SetPosition(posx, posy);
		// The size comes from the image just assigned, so the box matches each hint's pixel size.
		Tutorial.SetSize(Tutorial.Image.Width, Tutorial.Image.Height);
		// Alpha goes back to 0 so every fade-in starts from invisible, even if the previous hint
		// had not finished fading out.
		Tutorial.Alpha = 0.0f;
		
		
		ImageFader.instance.FadeTo(Tutorial, FadeAlpha);
		// Invoke takes the method by name, so renaming EndTutorial means updating this string in
		// all nine methods.
		Invoke("EndTutorial", 4.0f);
		
		
	}
	
	
	/// <summary>
	/// StartTutorial2 to StartTutorial9 repeat StartTutorial1's steps; only the flag, the image and
	/// the position change.
	/// </summary>
	void StartTutorial2()
	{
		Console.Write("Start Tutorial 2\n");
		
		AppMain.Tutorial2Done=true;
		storage.DataDirty = true;
		
		float posx = 300.0f;
		float posy = 50.0f;
		
		ImageAsset img;
		img  = new ImageAsset("/Application/Resources/tutorials/2.png");
		Tutorial.Image = img;
		
		Tutorial.Visible = true;
		
		Tutorial.SetPosition(posx, posy);
		Tutorial.SetSize(Tutorial.Image.Width, Tutorial.Image.Height);
		Tutorial.Alpha = 0.0f;
		
		
		ImageFader.instance.FadeTo(Tutorial, FadeAlpha);
		Invoke("EndTutorial", 4.0f);
			
	}
	
	/// <summary>
	/// StartTutorial reaches this only in TimeLimit mode.
	/// </summary>
	void StartTutorial3()
	{
		Console.Write("Start Tutorial 3\n");
		
		AppMain.Tutorial3Done=true;
		storage.DataDirty = true;
		
		float posx = 700.0f;
		float posy = 220.0f;
		
		ImageAsset img;
		img  = new ImageAsset("/Application/Resources/tutorials/3.png");
		Tutorial.Image = img;
		
		Tutorial.Visible = true;
		
		Tutorial.SetPosition(posx, posy);
		Tutorial.SetSize(Tutorial.Image.Width, Tutorial.Image.Height);
		Tutorial.Alpha = 0.0f;
		
		
		ImageFader.instance.FadeTo(Tutorial, FadeAlpha);
		Invoke("EndTutorial", 4.0f);
			
	}
	
	void StartTutorial4()
	{
		Console.Write("Start Tutorial 4\n");
		
		AppMain.Tutorial4Done=true;
		storage.DataDirty = true;
		
		float posx = 300.0f;
		float posy = 220.0f;
		
		ImageAsset img;
		img  = new ImageAsset("/Application/Resources/tutorials/4.png");
		Tutorial.Image = img;
		
		Tutorial.Visible = true;
		
		Tutorial.SetPosition(posx, posy);
		Tutorial.SetSize(Tutorial.Image.Width, Tutorial.Image.Height);
		Tutorial.Alpha = 0.0f;
		

		ImageFader.instance.FadeTo(Tutorial, FadeAlpha);
		Invoke("EndTutorial", 4.0f);
			
	}
	
	void StartTutorial5()
	{
		Console.Write("Start Tutorial 5\n");
		
		AppMain.Tutorial5Done=true;
		storage.DataDirty = true;
		
		float posx = 700.0f;
		float posy = 350.0f;
		
		ImageAsset img;
		img  = new ImageAsset("/Application/Resources/tutorials/5.png");
		Tutorial.Image = img;
		
		Tutorial.Visible = true;
		
		Tutorial.SetPosition(posx, posy);
		Tutorial.SetSize(Tutorial.Image.Width, Tutorial.Image.Height);
		Tutorial.Alpha = 0.0f;
		
		ImageFader.instance.FadeTo(Tutorial, FadeAlpha);
		Invoke("EndTutorial", 4.0f);
			
	}
	
	/// <summary>
	/// StartTutorial reaches this only in TimeLimit mode.
	/// </summary>
	void StartTutorial6()
	{
		Console.Write("Start Tutorial 6\n");
		
		AppMain.Tutorial6Done=true;
		storage.DataDirty = true;
		
		float posx = 700.0f;
		float posy = 280.0f;
		
		ImageAsset img;
		img  = new ImageAsset("/Application/Resources/tutorials/6.png");
		Tutorial.Image = img;
		
		Tutorial.Visible = true;
		
		Tutorial.SetPosition(posx, posy);
		Tutorial.SetSize(Tutorial.Image.Width, Tutorial.Image.Height);
		Tutorial.Alpha = 0.0f;
		
		
		ImageFader.instance.FadeTo(Tutorial, FadeAlpha);
		Invoke("EndTutorial", 4.0f);
			
	}
	
	void StartTutorial7()
	{
		Console.Write("Start Tutorial 7\n");
		
		AppMain.Tutorial7Done=true;
		storage.DataDirty = true;
		
		float posx = 600.0f;
		float posy = 370.0f;
		
		ImageAsset img;
		img  = new ImageAsset("/Application/Resources/tutorials/7.png");
		Tutorial.Image = img;
		
		Tutorial.Visible = true;
		
		Tutorial.SetPosition(posx, posy);
		Tutorial.SetSize(Tutorial.Image.Width, Tutorial.Image.Height);
		Tutorial.Alpha = 0.0f;
		
		
		ImageFader.instance.FadeTo(Tutorial, FadeAlpha);
		Invoke("EndTutorial", 4.0f);
			
	}
	
	/// <summary>
	/// StartTutorial reaches this only in Relaxed mode with MyTotalTime above 70.
	/// </summary>
	void StartTutorial8()
	{
		Console.Write("Start Tutorial 8\n");
		
		AppMain.Tutorial8Done=true;
		storage.DataDirty = true;
		
		float posx = 500.0f;
		float posy = 350.0f;
		
		ImageAsset img;
		img  = new ImageAsset("/Application/Resources/tutorials/8.png");
		Tutorial.Image = img;
		
		Tutorial.Visible = true;
		
		Tutorial.SetPosition(posx, posy);
		Tutorial.SetSize(Tutorial.Image.Width, Tutorial.Image.Height);
		Tutorial.Alpha = 0.0f;
		
		
		ImageFader.instance.FadeTo(Tutorial, FadeAlpha);
		Invoke("EndTutorial", 4.0f);
			
	}
	
	/// <summary>
	/// StartTutorial reaches this only in Relaxed mode.
	/// </summary>
	void StartTutorial9()
	{
		Console.Write("Start Tutorial 9\n");
		
		AppMain.Tutorial9Done=true;
		storage.DataDirty = true;
		
		float posx = 750.0f;
		float posy = 170.0f;
		
		ImageAsset img;
		img  = new ImageAsset("/Application/Resources/tutorials/9.png");
		Tutorial.Image = img;
		
		Tutorial.Visible = true;
		
		Tutorial.SetPosition(posx, posy);
		Tutorial.SetSize(Tutorial.Image.Width, Tutorial.Image.Height);
		Tutorial.Alpha = 0.0f;
		
		
		ImageFader.instance.FadeTo(Tutorial, FadeAlpha);
		Invoke("EndTutorial", 4.0f);
			
	}
	
	
	/// <summary>
	/// Fades the box out without the extra argument End passes. Visible stays true, and the next
	/// StartTutorialN sets alpha back to 0 before fading in.
	/// </summary>
	public void EndTutorial()
	{
		ImageFader.instance.FadeOff(Tutorial);
	}
}
