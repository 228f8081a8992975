/*
 * Main menu screen made of UI widgets on the scene root: four menu frames with text labels, a logo
 * and a volume toggle, all faded in on start and faded off and destroyed on end. Start saves
 * stored data, asks FEControl to cross-fade to the menu background, builds the widgets and then
 * subscribes to tap messages. Each tap is mapped into layout coordinates and hit-tested against
 * the frames and the volume icon. A menu choice plays a confirm sound and asks FEControl for a
 * mode switch, which FEControl applies at the end of a later Update.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.Model;

public class mainmenu : FEBase
{
	/// <summary>
	/// Slots 0 to 3 hold the menu frames, slot 4 the logo and slot 5 the volume icon; End fades off
	/// every slot.
	/// </summary>
	private ImageBox[] UIImages;
	private Label[] UILabels;
	/// <summary>
	/// Indexes into UIImages for the four frames, in label order: relaxed, time limit, high scores,
	/// credits.
	/// </summary>
	private int[] MenuItemsID;
	private int volumeID;
	public override void Start()
	{
		storage.SaveData();
		FEControl.instance.FadeInBackground("Resources/Frontend/Backgrounds/startscreen_bg.png");
		InitScreen();

		Messenger<TouchInformation>.AddListener("TouchTap", TouchTap);
	}

	private void InitScreen()
	{
		ImageAsset IA;

		UIImages = new ImageBox[6];
		int index = 0;

		// Positions are given on a 960 by 544 layout and scaled by the screen ratios; 480 is the
		// horizontal centre.
		float X = 480f * AppMain.XRatio;
		float Y = 287f * AppMain.YRatio;
		// -----------------------------
		// Menu buttons
		// -----------------------------

		MenuItemsID = new int[4];
		// Frames are stacked 57 units apart starting at 287, which puts their centres at 287, 344,
		// 401 and 458 before scaling. The labels below reuse these positions, so each one sits on
		// its frame.
		for (int i=0;i<4;i++)
		{
			MenuItemsID[i] = index;
			UIImages[index] = new ImageBox();
			IA = new ImageAsset("/Application/Resources/Frontend/MainMenu/startscreen_frames.png");
			UIImages[index].Image = IA;

			// Widgets start transparent, and the faders raise them to full alpha.
			UIImages[index].Alpha = 0.0f;
			UIImages[index].Anchors = Anchors.None;
			UIImages[index].Visible = true;
			UIImages[index].Anchors = Anchors.Left | Anchors.Top;
			UIImages[index].PivotType = PivotType.MiddleCenter;
			UIImages[index].SetPosition(X, Y);
			UIImages[index].SetSize(UIImages[index].Image.Width * AppMain.BestRatio, UIImages[index].Image.Height * AppMain.BestRatio);
			AppMain.myScene.RootWidget.AddChildLast(UIImages[index]);
			ImageFader.instance.FadeTo(UIImages[index],1.0f,false);
			index++;

			Y += 57f * AppMain.YRatio;
		}

		// -----------------------------
		// Logo
		// -----------------------------
		Y = 130f * AppMain.YRatio;
		// The logo takes slot 4, above the buttons at 130.
		UIImages[index] = new ImageBox();
		IA = new ImageAsset("/Application/Resources/Frontend/MainMenu/startscreen_logo.png");
		UIImages[index].Image = IA;

		UIImages[index].Alpha = 0.0f;
		UIImages[index].Anchors = Anchors.None;
		UIImages[index].Visible = true;
		UIImages[index].Anchors = Anchors.Left | Anchors.Top;
		UIImages[index].PivotType = PivotType.MiddleCenter;
		UIImages[index].SetPosition(X, Y);
		UIImages[index].SetSize(UIImages[index].Image.Width * AppMain.BestRatio, UIImages[index].Image.Height * AppMain.BestRatio);
		AppMain.myScene.RootWidget.AddChildLast(UIImages[index]);
		ImageFader.instance.FadeTo(UIImages[index], 1.0f, false);
		index++;

		// -----------------------------
		// Volume Button
		// -----------------------------
		X = 920f * AppMain.XRatio;
		Y = 40f * AppMain.YRatio;

		// Slot 5. UpdateGfx loads the on or off icon from the current sound option and sizes the
		// box before it is added to the scene.
		volumeID = index;
		UIImages[index] = new ImageBox();
		
		UIImages[index].Anchors = Anchors.None;
		UIImages[index].Alpha = 0.0f;
		UIImages[index].Visible = true;
		UIImages[index].Anchors = Anchors.Left | Anchors.Top;
		UIImages[index].PivotType = PivotType.MiddleCenter;
		UIImages[index].SetPosition(X, Y);
		FEControl.instance.UpdateGfx(UIImages[volumeID], AppMain.OptionSoundOn, "/Application/Resources/Frontend/MainMenu/icon_volume_on.png", "/Application/Resources/Frontend/MainMenu/icon_volume_off.png");
		UIImages[index].SetSize(UIImages[index].Image.Width * AppMain.BestRatio, UIImages[index].Image.Height * AppMain.BestRatio);
		AppMain.myScene.RootWidget.AddChildLast(UIImages[index]);
		ImageFader.instance.FadeTo(UIImages[index], 1.0f, false);
		index++;

		// -----------------------------
		// Menu buttons Text
		// -----------------------------
		UILabels = new Label[4];
		index = 0;
		X = 480f * AppMain.XRatio;
		Y = 287f * AppMain.YRatio;

		// Each label shares its frame's position and fades to 0.9 alpha rather than full.
		UILabels[index] = new Label();
		UILabels[index].TextColor = new UIColor(1, 1, 1, 1);
		UILabels[index].Alpha = 0.0f;
		UILabels[index].Font = FontController.Font24;
		UILabels[index].Text = "RELAXED";
		UILabels[index].HorizontalAlignment = HorizontalAlignment.Center;
		UILabels[index].PivotType = PivotType.MiddleCenter;
		UILabels[index].SetPosition(X, Y);
		AppMain.myScene.RootWidget.AddChildLast(UILabels[index]);
		TextFader.instance.FadeTo(UILabels[index], 0.9f, false);
		index++;

		Y += 57f * AppMain.YRatio;

		UILabels[index] = new Label();
		UILabels[index].TextColor = new UIColor(1, 1, 1, 1);
		UILabels[index].Alpha = 0.0f;
		UILabels[index].Font = FontController.Font24;
		UILabels[index].Text = "TIME LIMIT";
		UILabels[index].HorizontalAlignment = HorizontalAlignment.Center;
		UILabels[index].PivotType = PivotType.MiddleCenter;
		UILabels[index].SetPosition(X, Y);
		AppMain.myScene.RootWidget.AddChildLast(UILabels[index]);
		TextFader.instance.FadeTo(UILabels[index], 0.9f, false);
		index++;

		Y += 57f * AppMain.YRatio;

		UILabels[index] = new Label();
		UILabels[index].TextColor = new UIColor(1, 1, 1, 1);
		UILabels[index].Alpha = 0.0f;
		UILabels[index].Font = FontController.Font24;
		UILabels[index].Text = "HIGH SCORES";
		UILabels[index].HorizontalAlignment = HorizontalAlignment.Center;
		UILabels[index].PivotType = PivotType.MiddleCenter;
		UILabels[index].SetPosition(X, Y);
		AppMain.myScene.RootWidget.AddChildLast(UILabels[index]);
		TextFader.instance.FadeTo(UILabels[index], 0.9f, false);
		index++;

		Y += 57f * AppMain.YRatio;

		UILabels[index] = new Label();
		UILabels[index].TextColor = new UIColor(1, 1, 1, 1);
		UILabels[index].Alpha = 0.0f;
		UILabels[index].Font = FontController.Font24;
		UILabels[index].Text = "CREDITS";
		UILabels[index].HorizontalAlignment = HorizontalAlignment.Center;
		UILabels[index].PivotType = PivotType.MiddleCenter;
		UILabels[index].SetPosition(X, Y);
		AppMain.myScene.RootWidget.AddChildLast(UILabels[index]);
		TextFader.instance.FadeTo(UILabels[index], 0.9f, false);
		index++;

	}

	/// <summary>
	/// Removes the tap listener, then hands every image and label to the faders with destroy set
	/// and drops its own references.
	/// </summary>
	public override void End()
	{
		System.Console.Write("MainMenu Kill\n");
		Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTap);
		for (int i = 0; i < UIImages.Length; i++)
		{
			// With DestroyOnComplete true, the faders remove and dispose the widgets once they
			// have faded. This screen only drops its references.
			ImageFader.instance.FadeOff(UIImages[i], true);
			UIImages[i] = null;
		}

		UIImages = null;
		for (int i = 0; i < UILabels.Length; i++)
		{
			TextFader.instance.FadeOff(UILabels[i], true);
			UILabels[i] = null;
		}

		UILabels = null;
	}


	/// <summary>
	/// Each target is tested on its own, so a tap inside more than one target runs every matching
	/// action; among mode switches, the last request wins.
	/// </summary>
	private void TouchTap(TouchInformation TI)
	{
		// Example: a position of (0, 0) becomes (480, 272), the layout centre, before the same
		// XRatio and YRatio scaling used to place the widgets.
		float x = 960f * (TI.Position.X + 0.5f);
		float y = 544f * (TI.Position.Y + 0.5f);

		x *= AppMain.XRatio;
		y *= AppMain.YRatio;

		Vector2 touch = new Vector2(x, y);
		if (UIImages[MenuItemsID[0]].HitTest(touch))
		{
			StartGame(AppMain.GameModes.Relaxed);
		}
		if (UIImages[MenuItemsID[1]].HitTest(touch))
		{
			StartGame(AppMain.GameModes.TimeLimit);
		}
		if (UIImages[MenuItemsID[2]].HitTest(touch))
		{
			HighScores();
		}
		if (UIImages[MenuItemsID[3]].HitTest(touch))
		{
			Credits();
		}
		if (UIImages[volumeID].HitTest(touch))
		{
			VolumeTap();
		}
	}

	/// <summary>
	/// There is nothing to do each frame: taps drive the screen and the faders animate the widgets.
	/// </summary>
	public override void Update()
	{
	}

	private void VolumeTap()
	{
		storage.DataDirty = true;
		// XOR with true flips the flag, so true becomes false and false becomes true.
		AppMain.OptionSoundOn ^= true;
		FEControl.instance.UpdateGfx(UIImages[volumeID], AppMain.OptionSoundOn, "/Application/Resources/Frontend/MainMenu/icon_volume_on.png", "/Application/Resources/Frontend/MainMenu/icon_volume_off.png");
		Music.UpdateMusic(AppMain.OptionSoundOn);
	}

	private void StartGame(AppMain.GameModes mode)
	{
		// The chosen mode is stored before the switch to the loading mode is requested.
		AppMain.GameMode = mode;
		SFX.Play(SFX.sfx.MenuConfirm);
		FEControl.instance.SwitchFEMode(FEControl.FEModes.FadeThenLoad);
	}

	private void HighScores()
	{
		SFX.Play(SFX.sfx.MenuConfirm);
		FEControl.instance.SwitchFEMode(FEControl.FEModes.HighScores);
	}

	private void Credits()
	{
		SFX.Play(SFX.sfx.MenuConfirm);
		FEControl.instance.SwitchFEMode(FEControl.FEModes.Credits);
	}
}
