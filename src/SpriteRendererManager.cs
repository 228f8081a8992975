/*
 * Sets up the 2D Director with a single scene whose camera matches the viewport. It publishes that
 * scene and its centre as statics for sprite renderers, so it must be constructed before any
 * sprite is added. Each frame, PreRender updates the Director, and Render draws and then swaps.
 */
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using  Sce.PlayStation.Core;
using  Sce.PlayStation.Core.Graphics; 
using System;

public class SpriteRendererManager
{
	public static Scene scene;
	public static Vector2 ScreenCentre;
	
	public SpriteRendererManager(GraphicsContext graphics)
	{
		uint nmaxnodes = 100;
        // Initialize the Director and tell it our max number of nodes.
		
		Director.Initialize(nmaxnodes,nmaxnodes, graphics);		
		
		Console.Write(graphics.Screen.Width + "X" + graphics.Screen.Height + "\n");
		
		
		
        // Make a scene
        scene = new Scene();
		
		
		scene.Camera.SetViewFromViewport();
		
        // The centre is taken from the camera bounds after the view is set from the viewport.
        ScreenCentre = scene.Camera.CalcBounds().Center;
		
		
        Director.Instance.RunWithScene(scene, true);
		Console.Write(this.ToString() + " started!\n");
	}
	
	public void Dispose()
	{
	}

	public static void PreRender()
	{
		 Director.Instance.Update();
	}
	
	public static void Render()
	{
		Director.Instance.Render();
        Director.Instance.PostSwap();
	}
	

}
