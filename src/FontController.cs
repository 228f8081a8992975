/*
 * Loads one TrueType font at five base sizes into static fields that labels elsewhere read
 * directly; each field stays null until an instance of this class is constructed.
 */
using Sce.PlayStation.HighLevel.UI;

public class FontController
{
	public static UIFont Font20;
	public static UIFont Font22;
	public static UIFont Font24;
	public static UIFont Font30;
	public static UIFont Font50;
	
	public FontController ()
	{
		// Each size is the base size times AppMain.BestRatio, truncated to int, so with a ratio of
		// 1.5 this gives 30 and Font22 gives 33.
		Font20 = new UIFont ("/Application/Resources/XXFont.ttf", (int)(20 * AppMain.BestRatio), Sce.PlayStation.Core.Imaging.FontStyle.Regular);
		Font22 = new UIFont ("/Application/Resources/XXFont.ttf", (int)(22 * AppMain.BestRatio), Sce.PlayStation.Core.Imaging.FontStyle.Regular);
		Font24 = new UIFont ("/Application/Resources/XXFont.ttf", (int)(24 * AppMain.BestRatio), Sce.PlayStation.Core.Imaging.FontStyle.Regular);
		Font30 = new UIFont ("/Application/Resources/XXFont.ttf", (int)(30 * AppMain.BestRatio), Sce.PlayStation.Core.Imaging.FontStyle.Regular);
		Font50 = new UIFont ("/Application/Resources/XXFont.ttf", (int)(50 * AppMain.BestRatio), Sce.PlayStation.Core.Imaging.FontStyle.Regular);
	}
	
	~FontController ()
	{
	}
}
