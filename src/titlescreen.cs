/*
 * Runs the title screen: Start fades in the title background, builds one blinking start image and
 * listens for taps; any tap plays the confirm sound and switches to the main menu. End removes the
 * listener Start added and hands the image to ImageFader to fade off.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.HighLevel.Model;
using Sce.PlayStation.HighLevel.GameEngine2D;

public class titlescreen : FEBase {
	ImageBox[] UIImages;
	float WaitTime;

	public override void Start()
	{
		WaitTime = 0.0f;
		FEControl.instance.FadeInBackground("Resources/Frontend/Backgrounds/title.png");
		InitScreen();
		Messenger<TouchInformation>.AddListener("TouchTap", TouchTap);
	}

	private void InitScreen()
	{
		UIImages = new ImageBox[1];
		// Half of 960 scaled by XRatio centres the image horizontally; y is 458 scaled by YRatio.
		float xpos = AppMain.XRatio*(960)/2.0f;
		float ypos = AppMain.YRatio*(458);
		int arrayNumber = 0;
		UIImages[arrayNumber] = new ImageBox();
		ImageAsset image = new ImageAsset("/Application/Resources/Frontend/titlescreen/startgame.png");
		// The box keeps the asset; End's FadeOff disposes it.
		UIImages[arrayNumber].Image = image;
		UIImages[arrayNumber].Anchors = Anchors.None;
		UIImages[arrayNumber].Alpha = 0.0f;
		UIImages[arrayNumber].Visible = true;
		// Only this later Anchors value, Width, stays in effect.
		UIImages[arrayNumber].Anchors = Anchors.Width;
		UIImages[arrayNumber].PivotType=PivotType.MiddleCenter;
		UIImages[arrayNumber].SetPosition(xpos, ypos);
		UIImages[arrayNumber].SetSize(UIImages[arrayNumber].Image.Width*AppMain.BestRatio, UIImages[arrayNumber].Image.Height*AppMain.BestRatio);
		AppMain.myScene.RootWidget.AddChildLast(UIImages[arrayNumber]);
		ImageFader.instance.FadeTo (UIImages [arrayNumber], 1.0f, false);
	}


	public override void End()
	{
		Console.Write("TitleScreen Kill\n");
		Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTap);
		for (int i = 0; i < UIImages.Length; i++)
		{
			ImageFader.instance.FadeOff(UIImages[i],true);
			UIImages[i] = null;
		}
		UIImages = null;
	}

	private void TouchTap(TouchInformation TI)
	{
		SFX.Play(SFX.sfx.MenuConfirm);
		FEControl.instance.SwitchFEMode(FEControl.FEModes.MainMenu);
	}

	public override void Update()
	{
		// Four ticks per second: even ticks show the image and odd ones hide it, e.g. time 0.3
		// gives 1 and hides it, so it blinks every quarter second.
		int wtime = (int)(Time.time*4.0f);
		if ((wtime & 1) == 0)
			UIImages[0].Visible = true;
		else
			UIImages[0].Visible = false;
		WaitTime+=Time.deltaTime;
	}

}
