/*
 * Loads shared assets into static arrays when constructed: 27 cube models from one model file,
 * letter textures in normal and selected sets, and the UI images listed in ImageFiles. Other code
 * reads these static fields, so they are null until a Cache has been built, and building another
 * Cache reloads all of them.
 */
using System;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.HighLevel.Model;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

public class Cache
{

//-------------------------------------------------
	static readonly string[] ImageFiles= {
		"/Application/Resources/touch.png",
		"/Application/Resources/GameUI/button_blocked.png",
		"/Application/Resources/GameUI/button_submit.png",
		"/Application/Resources/GameUI/button_pause.png",
		
		"/Application/Resources/GameUI/quit.png",
		"/Application/Resources/GameUI/resume.png",
		"/Application/Resources/GameUI/are_u_sure.png",
		"/Application/Resources/GameUI/yes.png",
		"/Application/Resources/GameUI/no.png",
		
		
		"/Application/Resources/GameUI/icon_pause.png",
		"/Application/Resources/Panel.png",
		"/Application/Resources/PanelTT.png",
		
		"/Application/Resources/missile.png",
		"/Application/Resources/bomb.png",
		
	};
	
	/// <summary>
	/// Types matches ImageFiles by position, so Images can be indexed by a cast Types value:
	/// Types.Yes is 7, and ImageFiles[7] is yes.png. An entry added to one list needs the same
	/// place in the other.
	/// </summary>
	public enum Types		
	{
		TouchPos,
		WordBlocked,
		Submit,
		PauseButton,
		
		Quit,
		Resume,
		AreYouSure,
		Yes,
		No,
		
		Pause,
		Solutions,
		SolutionsTime,
		
		Missile,
		Bomb,
		
	};
	
	public static Texture2D[] Letters;
	public static Texture2D[] SelLetters;
	
	public static BasicModel[] CubeModels = null;
	public static ImageAsset[] Images = null;

//-------------------------------------------------
	public   Cache ()
	{
		Console.Write("Cache started\n");	
		Console.Write("Cache model data\n");
		
		// Each of the 27 models is a separate instance loaded from the same file.
		CubeModels = new BasicModel[27];
		for(int i=0;i<27;i++)
		{
			CubeModels[i] = new BasicModel("/Application/newcube.mdx",0);
		}
		
		
		Console.Write("Cache letter textues\n");
		// Letters has one more slot than SelLetters: indexes 0 to 25 hold a to z, and 26 holds
		// used.png, which has no selected form.
		Letters = new Texture2D[27];
		SelLetters = new Texture2D[26];
		string letters = "abcdefghijklmnopqrstuvwxyz";
		for(int i=0;i<26;i++)
		{
			// The path is built from the letter character; for example, i = 2 gives Letters/c.png
			// and Letters/Selected/c.png.
			Letters[i] =   new Texture2D("/Application/Resources/Letters/"+letters[i]+".png", false);
			SelLetters[i] =   new Texture2D("/Application/Resources/Letters/Selected/"+letters[i]+".png", false);
		}
		Letters[26] = new Texture2D("/Application/Resources/Letters/used.png", false);
		
		Console.Write("Cache image textues\n");
		
		Images=new ImageAsset[ImageFiles.Length];
		for(int i=0;i<ImageFiles.Length;i++)
		{
			Console.Write("Loading "+ImageFiles[i]+"\n");
			ImageAsset img = new ImageAsset(ImageFiles[i]);
			Images[i] = img;
		}
	}
}
