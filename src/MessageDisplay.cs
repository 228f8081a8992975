/*
 * Shows an image, optionally with a score beneath it, fading in on the scene's root widget. init
 * must be called before Update has any effect and before End, which removes and disposes what init
 * added.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.HighLevel.Model;
using Sce.PlayStation.HighLevel.GameEngine2D;


public class MessageDisplay : GameObjectLink
{
	float time;
	float Duration;
	ImageBox Image;
	Label ScoreText;
	bool Active;

	public override void Start()
	{

	}

	public override void End()
	{
		Image.Image.Dispose();
		AppMain.myScene.RootWidget.RemoveChild(Image);
		Image.Dispose();
		Image = null;
		if (ScoreText != null)
		{
			AppMain.myScene.RootWidget.RemoveChild(ScoreText);
			ScoreText.Dispose();
		}
	}

	public override void Update()
	{
		if (Active)
		{
			// Duration works as a rate, not a length: with duration 2, time reaches 1 after half a
			// second of deltaTime.
			time += Time.deltaTime*Duration;
			Image.Alpha = FMath.Lerp(0f,1f,time);
		}
	}

	public void init(string imagefile,float duration,float x,float y,int score)
	{
		Duration = duration;
		time = 0;
		Image = new ImageBox();
		ImageAsset image = new ImageAsset(imagefile);
		Image.Image = image;
		Image.Anchors = Anchors.None;
		Image.Alpha = 0.0f;
		Image.Visible = true;
		Image.PivotType=PivotType.MiddleCenter;
		Image.SetPosition(x, y);
		Image.SetSize(Image.Image.Width*AppMain.BestRatio, Image.Image.Height*AppMain.BestRatio);
		AppMain.myScene.RootWidget.AddChildLast(Image);
		// -1 means no score; otherwise the label sits 110 scaled units below the image and
		// TextFader fades it in.
		if (score != -1)
		{
			ScoreText = new Label();
			ScoreText.TextColor = new UIColor(1.0f,1.0f,1.0f,0.9f);
			ScoreText.Font = FontController.Font30;
			ScoreText.Text = score.ToString();
			ScoreText.HorizontalAlignment = HorizontalAlignment.Center;
			ScoreText.PivotType=PivotType.MiddleCenter;
			ScoreText.SetPosition(x, y+110*AppMain.BestRatio);
			AppMain.myScene.RootWidget.AddChildLast(ScoreText);
			ScoreText.Alpha = 0.0f;
			TextFader.instance.FadeTo(ScoreText, 1.0f, false);
		}
		Active = true;
	}
}
