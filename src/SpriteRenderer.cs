/*
 * Wraps one sprite for a game object and controls whether it sits in the shared scene.
 * InRenderList tracks that membership, so WillRender adds or removes the sprite only on a change,
 * and Dispose detaches it only if it is attached. InitSpriteTexture sizes the sprite to its
 * texture scaled by the screen ratios and centres it.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

public class SpriteRenderer
{
	GameObject gameobject;

	SpriteUV sprite;
	
	bool InRenderList;
	
	public SpriteRenderer(GameObject go)
	{
		gameobject = go;
		sprite = new SpriteUV();
		InRenderList = false;
	}
	
	public void Dispose()
	{
		if(InRenderList)
		{
			SpriteRendererManager.scene.RemoveChild(sprite, false);
		}
		sprite = null;
		gameobject = null;
	}
	
	public bool InitSpriteTexture(string file)
	{
		TextureInfo texture = new TextureInfo(TextureManager.Load(file));
		sprite.TextureInfo = texture;		
		if(texture == null)
		{
			Console.Write("FAILED TO LOAD TEXTURE!!!!!!!!!!!!");
			sprite.Color = new Vector4(0,0,0,1);
			return false;
		}
		
		Vector2 TextureSize = texture.TextureSizef;
		TextureSize.X *= AppMain.XRatio;
		TextureSize.Y *= AppMain.YRatio;
		
		sprite.Quad.S = TextureSize;
		
		
		
		sprite.CenterSprite();	
		sprite.Position = SpriteRendererManager.ScreenCentre;
		
		
		return true;
	}
	
	public void UpdatePosition()
	{
		// The object's X and Y are subtracted from the centre. For example, local (10, 5) with
		// centre (480, 272) gives (470, 267).
		sprite.Position = SpriteRendererManager.ScreenCentre - new Vector2(gameobject.transform.LocalPosition.X,gameobject.transform.LocalPosition.Y);
	}
	
	public void SetColor(Vector4 col)
	{
		sprite.Color = col;
	}
	
	public void WillRender(bool _render)
	{
		if(_render)
		{
			if(InRenderList)
				return;
			InRenderList = true;
	
			SpriteRendererManager.scene.AddChild(sprite);
		}
		else
		{
			if(!InRenderList)
				return;
			
			InRenderList = false;
			
			SpriteRendererManager.scene.RemoveChild(sprite, false);
		}
	}
	
}
