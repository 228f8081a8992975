/*
 * Runs the credits screen as a front-end mode. Start fades in the background, creates a back
 * button image and a version label at zero alpha, fades them in and subscribes to taps. End
 * unsubscribes and hands every widget to the faders with destroy-on-complete set, so the faders'
 * later Update calls fade them out, remove them and dispose them. A tap inside the back button
 * plays a sound and switches to the main menu.
 */
using System;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.HighLevel.UI.Resource;	// Used for specifying styles.
								// View the "Styles Editor" window.

public class credits : FEBase
{
	//layout
	ImageBox[] UIImages = null;
	Label[] UILabels = null;
	
	//ux
	int BackButton = 0;

	//setup + destroy
	public override void Start() 
	{
        FEControl.instance.FadeInBackground("Resources/Frontend/Backgrounds/credits_screen.png");
       
		InitScreen();
		Messenger<TouchInformation>.AddListener("TouchTap", TouchTap);
	}
	
	private void InitScreen()
	{
		// Saves stored data each time the screen opens, before any widget is built.
		storage.SaveData();
		
		float posx;
		float posy;
		int index;
		UIImages = new ImageBox[1];
		
		

		//back button
		index = 0;
		posx = 60 * AppMain.XRatio;
		posy = 500 * AppMain.YRatio;

		// Records which array slot holds the back button so TouchTap can hit-test it.
		BackButton = index;
		UIImages[index] = new ImageBox();
        ImageAsset image = new ImageAsset("/Application/Resources/Frontend/back.png");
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

		UILabels = new Label[1];
		index = 0;
		

		//version
		posx = 0 * AppMain.XRatio;
		posy = 0 * AppMain.YRatio;

		UILabels[index] = new Label();
		UILabels[index].TextColor = new UIColor(1, 1, 1, 1);
		UILabels[index].Alpha = 0;
		UILabels[index].Font = FontController.Font20;
		UILabels[index].Text = "V1.02";
		UILabels[index].HorizontalAlignment = HorizontalAlignment.Left;
		UILabels[index].PivotType = PivotType.TopLeft;
		UILabels[index].SetPosition (posx, posy);
		
        AppMain.myScene.RootWidget.AddChildLast(UILabels[index]);
        
        TextFader.instance.FadeTo(UILabels[index], 0.9f, false);
		
		index ++;
		
	}

	public override void End()
	{
		System.Console.Write ("Credits Kill\n");
		// The listener is removed before the arrays are nulled, because TouchTap indexes UIImages.
		Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTap);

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
		// Treats TI.Position as centred on zero and maps it onto a 960 by 544 layout; a tap at (0,
		// 0) becomes (480, 272) before the ratio scaling that matches the widget positions.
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
