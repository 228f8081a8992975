/*
 * Fades Labels in the same way as the image fader. A singleton list holds at most one pending fade
 * per label, which is stepped toward its target alpha by Time.deltaTime on each Update and then
 * removed. A finished label can also be detached from the scene root and disposed. This class has
 * no real-time option and disposes only the label itself.
 */
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;
using System.Collections.Generic;

public class TextFaderData
{
	public Label uiitem;
	public bool Destroy;
	public bool DestroyOnComplete;
	public float AlphaTo;
	public float Speed;
}

public class TextFader
{
	public static TextFader instance;
	private List<TextFaderData> FadeList = new List<TextFaderData>();
	
	public TextFader ()
	{
		instance = this;
	}
	
	~TextFader ()
	{
		FadeList.Clear ();
		FadeList = null;
	}

	/// <summary>
	/// Called before every registration, so a new request replaces an older fade on the same label
	/// instead of two entries pulling its alpha both ways.
	/// </summary>
	private void DestroyOldFaders (Label uiitem)
	{
		for (int i = FadeList.Count - 1; i >= 0; i--)
		{
			if (FadeList[i].uiitem == uiitem)
			{
				FadeList.RemoveAt (i);
			} 
		}
	}
	
	public void FadeOff(Label uiitem, bool DestroyOnComplete = false)
	{
		DestroyOldFaders (uiitem);
		
		TextFaderData fadeData = new TextFaderData ();
		fadeData.uiitem = uiitem;
		fadeData.Destroy = false;
		fadeData.DestroyOnComplete = DestroyOnComplete;
		fadeData.AlphaTo = 0;
		fadeData.Speed = 1.5f;
		FadeList.Add (fadeData);
	}
	
	/// <summary>
	/// Uses the default speed of 1.5 alpha per second.
	/// </summary>
	public void FadeTo(Label uiitem, float AlphaTo, bool DestroyOnComplete = false)
	{
		DestroyOldFaders (uiitem);
		
		TextFaderData fadeData = new TextFaderData ();
		fadeData.uiitem = uiitem;
		fadeData.Destroy = false;
		fadeData.DestroyOnComplete = DestroyOnComplete;
		fadeData.AlphaTo = AlphaTo;
		fadeData.Speed = 1.5f;
		FadeList.Add (fadeData);
	}
	
	public void FadeTo(Label uiitem, float AlphaTo, float speed,bool DestroyOnComplete = false)
	{
		DestroyOldFaders (uiitem);
		
		TextFaderData fadeData = new TextFaderData ();
		fadeData.uiitem = uiitem;
		fadeData.Destroy = false;
		fadeData.DestroyOnComplete = DestroyOnComplete;
		fadeData.AlphaTo = AlphaTo;
		fadeData.Speed = speed;
		FadeList.Add (fadeData);
	}
	
	public void Update()
	{
		for (int i = 0; i < FadeList.Count; i++)
		{
			float alpha = FadeList[i].uiitem.Alpha;
			
			// Equality lands here, so a label already at its target is clamped and finished on the
			// first Update.
			if (alpha <= FadeList[i].AlphaTo)
			{
				alpha += FadeList[i].Speed * Time.deltaTime;
				if (alpha >= FadeList[i].AlphaTo)
				{
					alpha = FadeList[i].AlphaTo;
					FadeList[i].Destroy = true;
				}
			} else
			if (alpha > FadeList[i].AlphaTo)
			{
				alpha -= FadeList[i].Speed * Time.deltaTime;
				if (alpha <= FadeList[i].AlphaTo)
				{
					alpha = FadeList[i].AlphaTo;
					FadeList[i].Destroy = true;
				}
			}
			
			FadeList[i].uiitem.Alpha = alpha;
		}
		
		// Goes backward so RemoveAt leaves the indices still to be visited intact; entries are
		// removed only after all alphas have been written.
		for (int i = FadeList.Count - 1; i >= 0; i--)
		{
			if (FadeList[i].Destroy)
			{
				if (FadeList[i].DestroyOnComplete)
				{

                    AppMain.myScene.RootWidget.RemoveChild(FadeList[i].uiitem);
                    FadeList[i].uiitem.Dispose();

                }
				FadeList.RemoveAt (i);
			} 
		}
	}
}
