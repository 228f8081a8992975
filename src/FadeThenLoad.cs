/*
 * Shows a black background and saves any pending data at once. WaitTime starts at 1.1 and drops by
 * Time.deltaTime each Update; once it runs out, the app switches to Game mode.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Environment;

public class FadeThenLoad : FEBase
{
	float WaitTime=1.1f;
	
	public override void Start()
	{
		FEControl.instance.FadeInBackground("Resources/Frontend/Backgrounds/black.png");
		InitScreen();
	}
	
	    private void InitScreen()
    {
		Console.Write("1\n");
		storage.SaveData();
    }

    public override void End()
    {
		Console.Write("FTL Kill\n");
	}
	
	public override void Update()
    {
		WaitTime-=Time.deltaTime;
		
		if (WaitTime<=0.0f)
		{
			Console.Write("11\n");
			// A large value keeps the mode switch from repeating on later Updates.
			WaitTime=10000.0f;
			AppMain.SwitchHighLevelMode(AppMain.HighLevelModes.Game);
		}
	}
}
