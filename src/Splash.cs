/*
 * Fades in the splash image. After WaitTime (1.0, reduced by Time.deltaTime each Update) runs out,
 * it runs AppMain.Initialize2 and moves the front end to the title screen.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Environment;

public class Splash : FEBase
{
	float WaitTime=1.0f;
	
	public override void Start()
	{
		FEControl.instance.FadeInBackground("Resources/Frontend/Backgrounds/splash.png");
		InitScreen();
	}
	
	    private void InitScreen()
    {
    }

    public override void End()
    {
		Console.Write("Splash Kill\n");
	}
	
	public override void Update()
    {
		WaitTime-=Time.deltaTime;
		
		if (WaitTime<=0.0f)
		{
			AppMain.Initialize2();
			// A large value keeps Initialize2 and the switch from running again on later Updates.
			WaitTime=10000.0f;
			FEControl.instance.SwitchFEMode(FEControl.FEModes.TitleScreen);
		}
	}
}
