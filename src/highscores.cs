/*
 * Runs the high score screen as a front-end mode with the same lifecycle as the credits screen:
 * widgets are built at zero alpha and faded in, taps are subscribed, and End hands everything to
 * the faders to fade out and dispose. The layout has a frame image, a back button, a title, two
 * column headings, and two columns of ten score rows. The rows are filled from HighScoreData for
 * the Relaxed and TimeLimit modes. A tap on the back button returns to the main menu.
 */
using System;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.HighLevel.UI.Resource;	// Used for specifying styles.
								// View the "Styles Editor" window.

public class highscores : FEBase
{
	//layout
	ImageBox[] UIImages = null;
	Label[] UILabels = null;
	
	//ux
	int BackButton = 0;

	//setup + destroy
	public override void Start() 
	{
        FEControl.instance.FadeInBackground("Resources/Frontend/Backgrounds/scores_bg.png");
       
		InitScreen();
		Messenger<TouchInformation>.AddListener("TouchTap", TouchTap);
	}
	
	private void InitScreen()
	{
		storage.SaveData();
		
		float posx;
		float posy;
		int index;
		// Slot 0 holds the frame image and slot 1 holds the back button, whose index is stored in
		// BackButton.
		UIImages = new ImageBox[2]; // Array size of 2
		
		// Image 0
		
		index = 0;
        posx = 480 * AppMain.XRatio;
        posy = 297 * AppMain.YRatio;
        UIImages[index] = new ImageBox();
        ImageAsset image = new ImageAsset ("/Application/Resources/Frontend/highscores/highscore_frames.png");
        UIImages[index].Image = image;
        
		UIImages[index].Alpha = 0;
		UIImages[index].Anchors = Anchors.None;
		UIImages[index].Visible = true;
		UIImages[index].Anchors = Anchors.Width;
		UIImages[index].PivotType = PivotType.MiddleCenter;
		UIImages[index].SetPosition (posx, posy);
        // Size is scaled by BestRatio, while position uses separate X and Y ratios.
        UIImages[index].SetSize(UIImages[index].Image.Width * AppMain.BestRatio, UIImages[index].Image.Height * AppMain.BestRatio);

        AppMain.myScene.RootWidget.AddChildLast(UIImages[index]);

        ImageFader.instance.FadeTo(UIImages[index], 1.0f, false);
        
		index ++;

		//back button
		posx = 60 * AppMain.XRatio;
		posy = 500 * AppMain.YRatio;

		BackButton = index;
		UIImages[index] = new ImageBox();
        image = new ImageAsset("/Application/Resources/Frontend/back.png");
        UIImages[index].Image = image;
		UIImages[index].Alpha = 0;
		UIImages[index].Anchors = Anchors.None;
		UIImages[index].Visible = true;
		UIImages[index].Anchors = Anchors.Width;
		UIImages[index].PivotType = PivotType.MiddleCenter;
		UIImages[index].SetPosition (posx, posy);
        UIImages[index].SetSize(UIImages[index].Image.Width * AppMain.BestRatio, UIImages[index].Image.Height * AppMain.BestRatio);

        AppMain.myScene.RootWidget.AddChildLast(UIImages[index]);

        ImageFader.instance.FadeTo(UIImages[index], 1.0f, false);

		// 23 labels: one title, two column headings, and ten rows for each of the two modes; the
		// loops below fill slots 3 to 12 and 13 to 22.
		UILabels = new Label[23];
		index = 0;
		

		//title
		posx = 480 * AppMain.XRatio;
		posy = 60 * AppMain.YRatio;

		UILabels[index] = new Label();
		UILabels[index].TextColor = new UIColor(1, 1, 1, 0.9f);
		UILabels[index].Alpha = 0;
		UILabels[index].Font = FontController.Font50;
		UILabels[index].Text = "HIGH SCORES";
		UILabels[index].HorizontalAlignment = HorizontalAlignment.Center;
		UILabels[index].PivotType = PivotType.MiddleCenter;
		UILabels[index].SetPosition (posx, posy);
		// Only the title gets an explicit Width and Height; the other labels keep their default
		// size.
		UILabels[index].Width = 960;
		UILabels[index].Height = 200;
		
        AppMain.myScene.RootWidget.AddChildLast(UILabels[index]);
        
        TextFader.instance.FadeTo(UILabels[index], 1, false);
		
		index ++;

		posx = 320 * AppMain.XRatio;
		posy = 150 * AppMain.YRatio;

		UILabels[index] = new Label();
		UILabels[index].TextColor = new UIColor(1, 1, 1, 0.9f);
		UILabels[index].Alpha = 0;
		UILabels[index].Font = FontController.Font30;
		UILabels[index].Text = "RELAXED";
		UILabels[index].HorizontalAlignment = HorizontalAlignment.Center;
		UILabels[index].PivotType = PivotType.MiddleCenter;
		UILabels[index].SetPosition (posx, posy);
		AppMain.myScene.RootWidget.AddChildLast(UILabels[index]);
		TextFader.instance.FadeTo(UILabels[index], 1, false);
		
		index ++;

		// posy is not changed, so this heading shares the row at 150 with RELAXED, 320 units to
		// its right.
		posx = 640 * AppMain.XRatio;

		UILabels[index] = new Label();
		UILabels[index].TextColor = new UIColor(1, 1, 1, 0.9f);
		UILabels[index].Alpha = 0;
		UILabels[index].Font = FontController.Font30;
		UILabels[index].Text = "TIME LIMIT";
		UILabels[index].HorizontalAlignment = HorizontalAlignment.Center;
		UILabels[index].PivotType = PivotType.MiddleCenter;
		UILabels[index].SetPosition (posx, posy);
		AppMain.myScene.RootWidget.AddChildLast(UILabels[index]);
		TextFader.instance.FadeTo(UILabels[index], 1, false);
		
		index ++;

		// Rows start at 200 and step by 25, both scaled by YRatio, so the tenth row sits at 425.
		posy = 200 * AppMain.YRatio;

		for(int i=0; i<10;i++)
		{
			posx = 320 * AppMain.XRatio;

			UILabels[index] = new Label();
			UILabels[index].TextColor = new UIColor(1, 1, 1, 0.9f);
			UILabels[index].Alpha = 0;
			UILabels[index].Font = FontController.Font24;

			// GetScore writes the score for rank i into hs; a zero leaves the label's text at its
			// default, so empty ranks still exist as labels and take part in fading.
			int hs = 0;

			HighScoreData.GetScore(AppMain.GameModes.Relaxed, i, ref hs);

		
			if (hs != 0)
			{
				UILabels[index].Text = string.Format("{0:5}", hs.ToString());
			}
			UILabels[index].HorizontalAlignment = HorizontalAlignment.Center;
			UILabels[index].PivotType = PivotType.MiddleCenter;
			UILabels[index].SetPosition (posx, posy);

			AppMain.myScene.RootWidget.AddChildLast(UILabels[index]);
			TextFader.instance.FadeTo(UILabels[index], 1, false);
			
			index ++;

			posy += 25 * AppMain.YRatio;
		}

		// posy returns to 200 so the second column's rows line up with the first.
		posy = 200 * AppMain.YRatio;

		
		for(int i=0; i<10;i++)
		{
			// Same row layout as the left column, placed at x 640 under the TIME LIMIT heading.
			posx = 640 * AppMain.XRatio;

			UILabels[index] = new Label();
			UILabels[index].TextColor = new UIColor(1, 1, 1, 0.9f);
			UILabels[index].Alpha = 0;
			UILabels[index].Font = FontController.Font24;

			int hs = 0;

			HighScoreData.GetScore(AppMain.GameModes.TimeLimit, i, ref hs);
			
			if (hs != 0)
			{
				UILabels[index].Text = string.Format("{0:5}", hs.ToString());
			}

			UILabels[index].HorizontalAlignment = HorizontalAlignment.Center;
			UILabels[index].PivotType = PivotType.MiddleCenter;
			UILabels[index].SetPosition (posx, posy);

			AppMain.myScene.RootWidget.AddChildLast(UILabels[index]);
			TextFader.instance.FadeTo(UILabels[index], 1, false);
			
			index ++;

			posy += 25 * AppMain.YRatio;
		}

	}

	public override void End()
	{
		System.Console.Write ("MainMenu Kill\n");
		Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTap);

		// Every widget, blank score labels included, gets a fade-out with destroy-on-complete, so
		// removal and disposal happen over later fader updates.
		for(int i = 0;i < UIImages.Length; i++)
		{
			ImageFader.instance.FadeOff (UIImages[i], true);
			UIImages[i] = null;
		}
		UIImages = null;
		
		for(int i = 0;i < UILabels.Length; i++)
		{
			TextFader.instance.FadeOff (UILabels[i], true);
			UILabels[i] = null;
		}
		UILabels = null;

	}

	void TouchTap (TouchInformation TI)
	{
		// Converts the tap into the same scaled layout space the widgets were placed in, so the
		// back button hit test compares like coordinates.
		Vector2 pos1 = new Vector2 (960 * (TI.Position.X + 0.5f), 544 * (TI.Position.Y + 0.5f));

		pos1.X *= AppMain.XRatio;
		pos1.Y *= AppMain.YRatio;

		//back via btn
		if(UIImages[BackButton].HitTest (pos1))
		{
			SFX.Play(SFX.sfx.MenuBack);
			FEControl.instance.SwitchFEMode(FEControl.FEModes.MainMenu);
		}
	}

	public override void Update()
	{
		
	}
}
