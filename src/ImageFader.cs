/*
 * Animates the alpha of image boxes toward target values across repeated Update calls. Callers
 * register a fade through FadeOff or a FadeTo overload, and each call first drops any pending fade
 * for the same widget, so the newest request wins. Update steps every entry at a fixed rate per
 * second and clamps it at the target. It then removes finished entries, optionally detaching the
 * widget from the scene root and disposing it and its image. The constructor stores the one static
 * instance that screens call through.
 */
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;
using System.Collections.Generic;

/// <summary>
/// Destroy marks a finished fade for the removal pass, and UseRealTime picks Time.RealdeltaTime
/// over Time.deltaTime.
/// </summary>
public class ImageFaderData
{
	public ImageBox uiitem;
	public bool Destroy;
	public bool DestroyOnComplete;
	public float AlphaTo;
	public float Speed;
	public bool UseRealTime;
}

public class ImageFader
{
	public static ImageFader instance;
	private List<ImageFaderData> FadeList = new List<ImageFaderData>();
	
	public ImageFader ()
	{
		instance = this;
	}
	
	~ImageFader ()
	{
		FadeList.Clear ();
		FadeList = null;
	}

	private void DestroyOldFaders (ImageBox uiitem)
	{
		// Walks backward so RemoveAt does not shift entries not yet checked.
		for (int i = FadeList.Count - 1; i >= 0; i--)
		{
			if (FadeList[i].uiitem == uiitem)
			{
				FadeList.RemoveAt (i);
			} 
		}
	}
	
	public void FadeOff(ImageBox uiitem, bool DestroyOnComplete = false)
	{
		DestroyOldFaders (uiitem);
		
		ImageFaderData fadeData = new ImageFaderData ();
		fadeData.uiitem = uiitem;
		fadeData.Destroy = false;
		fadeData.DestroyOnComplete = DestroyOnComplete;
		fadeData.AlphaTo = 0;
		// At 1.5 alpha per second, a fade from 1 to 0 takes about 0.67 seconds.
		fadeData.Speed = 1.5f;
		fadeData.UseRealTime = false;
		FadeList.Add (fadeData);
	}
	
	public void FadeTo(ImageBox uiitem, float AlphaTo, bool DestroyOnComplete = false)
	{
		DestroyOldFaders (uiitem);
		
		ImageFaderData fadeData = new ImageFaderData ();
		fadeData.uiitem = uiitem;
		fadeData.Destroy = false;
		fadeData.DestroyOnComplete = DestroyOnComplete;
		fadeData.AlphaTo = AlphaTo;
		fadeData.Speed = 1.5f;
		fadeData.UseRealTime = false;
		FadeList.Add (fadeData);
	}
	
	public void FadeTo(ImageBox uiitem, float AlphaTo, float speed, bool DestroyOnComplete = false)
	{
		DestroyOldFaders (uiitem);
		
		ImageFaderData fadeData = new ImageFaderData ();
		fadeData.uiitem = uiitem;
		fadeData.Destroy = false;
		fadeData.DestroyOnComplete = DestroyOnComplete;
		fadeData.AlphaTo = AlphaTo;
		fadeData.Speed = speed;
		fadeData.UseRealTime = false;
		FadeList.Add (fadeData);
	}
	
	public void FadeTo(ImageBox uiitem, float AlphaTo, float speed, bool DestroyOnComplete, bool RealTime)
	{
		DestroyOldFaders (uiitem);
		
		ImageFaderData fadeData = new ImageFaderData ();
		fadeData.uiitem = uiitem;
		fadeData.Destroy = false;
		fadeData.DestroyOnComplete = DestroyOnComplete;
		fadeData.AlphaTo = AlphaTo;
		fadeData.Speed = speed;
		fadeData.UseRealTime = RealTime;
		FadeList.Add (fadeData);
	}
	
	public void Update()
	{
		for (int i = 0; i < FadeList.Count; i++)
		{
			float alpha = FadeList[i].uiitem.Alpha;
			float delta = FadeList[i].UseRealTime ? Time.RealdeltaTime : Time.deltaTime;
			
			// An entry already at its target takes this branch, overshoots, and is clamped and
			// finished on the first call. For example, from 0 toward 1 at speed 1.5 with delta
			// 1/60, alpha rises 0.025 per call and completes after 40 calls.
			if (alpha <= FadeList[i].AlphaTo)
			{
				alpha += FadeList[i].Speed * delta;
				if (alpha >= FadeList[i].AlphaTo)
				{
					alpha = FadeList[i].AlphaTo;
					FadeList[i].Destroy = true;
				}
			} else
			if (alpha > FadeList[i].AlphaTo)
			{
				alpha -= FadeList[i].Speed * delta;
				if (alpha <= FadeList[i].AlphaTo)
				{
					alpha = FadeList[i].AlphaTo;
					FadeList[i].Destroy = true;
				}
			}
			
			FadeList[i].uiitem.Alpha = alpha;
		}
		
		// Removal is a separate backward pass, so the loop above steps every entry first and each
		// widget's final alpha is written before disposal.
		for (int i = FadeList.Count - 1; i >= 0; i--)
		{
			if (FadeList[i].Destroy)
			{
				if (FadeList[i].DestroyOnComplete)
				{
                    
                    AppMain.myScene.RootWidget.RemoveChild(FadeList[i].uiitem);
					if (FadeList[i].uiitem.Image != null) FadeList[i].uiitem.Image.Dispose ();
                    FadeList[i].uiitem.Dispose();
				}
				FadeList.RemoveAt (i);
			} 
		}
	}
}
