/*
 * Crossfades the game background between two sprite objects that take turns: one fades in while
 * the other fades out, and when a fade completes the hidden one is loaded with the next image in
 * the sequence bg_1 to bg_10. Start must run before Update and End, because it builds both objects
 * and loads their textures. Update advances a shared FadeTime from 0 to 1, sets both alphas from
 * it, and calls UpdateBackgrounds at 1 to swap the on and off indexes.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

public class BackgroundFader : GameObjectLink
{
	
	GameObject[] Backgrounds;
	string[] BackgroundFiles = new string[2];
	float FadeTime;
	/// <summary>
	/// on is the index fading in and off the index fading out; every assignment keeps them as 0 and
	/// 1 in some order.
	/// </summary>
	int on;
	int BackgroundNumber;
	int off = 1;
	float Speed;
	float SpeedBoost;

	public override void Start()
	{
		Backgrounds = new GameObject[2];
		// Next(9) yields 0 to 8, so slot 0 starts on bg_1 to bg_9.
		BackgroundNumber = AppMain.MyRandom.Next(9);
		if (BackgroundNumber >= 9)
			BackgroundNumber = 0;
		on = 0;
		Backgrounds[0] = new GameObject("Background1");
		Backgrounds[0].AddMeshSpriteRenderer();
		BackgroundFiles[0] = "Resources/GameBackgrounds/bg_"+(BackgroundNumber+1)+".png";
		Backgrounds[0].spriterenderer.InitSpriteTexture (BackgroundFiles[0]);
		Backgrounds[0].spriterenderer.WillRender(true);
		Backgrounds[0].transform.LocalPosition = Vector3.Zero;
		Backgrounds[0].spriterenderer.SetColor (new Vector4(1f,1f,1f,0f));
		BackgroundNumber++;
		off = 1;
		Backgrounds[1] = new GameObject("Background2");
		Backgrounds[1].AddMeshSpriteRenderer();
		BackgroundFiles[1] = "Resources/GameBackgrounds/bg_"+(BackgroundNumber+1)+".png";
		Backgrounds[1].spriterenderer.InitSpriteTexture (BackgroundFiles[1]);
		Backgrounds[1].spriterenderer.WillRender(false);
		Backgrounds[1].transform.LocalPosition = Vector3.Zero;
		Backgrounds[1].spriterenderer.SetColor (new Vector4(1f,1f,1f,0f));
		FadeTime = 0f;
		Speed = 0.1f;
		// Speed plus SpeedBoost is the fade rate per real second: the first fade runs at 0.6 and
		// takes about 1.7 s, and later ones run at 0.1 and take 10 s.
		SpeedBoost = 0.5f;
	}

	public override void End()
	{
		if (BackgroundFiles[0] != null)
			TextureManager.Unload (BackgroundFiles[0]);
		if (BackgroundFiles[1] != null)
			TextureManager.Unload (BackgroundFiles[1]);
		BackgroundFiles[0] = null;
		BackgroundFiles[1] = null;
		Backgrounds[0].Dispose();
		Backgrounds[1].Dispose();
	}

	void UpdateBackgrounds()
	{
		// The outgoing texture is released first, because this slot becomes on after the swap and
		// is reloaded below.
		TextureManager.Unload (BackgroundFiles [off]);
		if (on == 0)
		{
			on = 1;
			off = 0;
		}
		else
		{
			on = 0;
			off = 1;
		}
		BackgroundNumber++;
		if (BackgroundNumber >= 10)
			BackgroundNumber = 0;
		BackgroundFiles[on] = "Resources/GameBackgrounds/bg_"+(BackgroundNumber+1)+".png";
		Backgrounds[on].spriterenderer.InitSpriteTexture (BackgroundFiles[on]);
		Backgrounds[on].spriterenderer.WillRender(true);
		Backgrounds[off].spriterenderer.WillRender(true);
		Backgrounds[on].spriterenderer.SetColor (new Vector4(1f,1f,1f,0f));
		FadeTime = 0;
		if (AppMain.GameMode == AppMain.GameModes.TimeLimit)
			Speed+=0.01f;
		SpeedBoost = 0;
	}

	public override void Update()
	{
		FadeTime += Time.RealdeltaTime*(Speed+SpeedBoost);
		if (FadeTime >= 1.0f)
		{
			FadeTime = 1.0f;
			UpdateBackgrounds();
		}
		Backgrounds[off].spriterenderer.SetColor (new Vector4(1f,1f,1f,(1.0f-FadeTime)));
		Backgrounds[on].spriterenderer.SetColor (new Vector4(1f,1f,1f,FadeTime));
	}

}
