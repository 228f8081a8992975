/*
 * Sets the textures on a cube object's six faces from a CubeData. Each face shows its letter from
 * Cache.Letters, or from Cache.SelLetters when that face is selected. HideLetters can blank every
 * face, or just one, to Cache.Letters[26].
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

public class CubeScript : GameObjectLink
{	
	public void RotateX(Boolean Direction)
	{
	}
		
	public void RotateY(Boolean Direction)
	{
	}
	
	
	public void RotateZ(Boolean Direction)
	{
	}
	
	public override void Start ()
	{
		
	}
		
	public override void End ()
	{
		
	}		
	
	public override void Update ()
	{
	
	}
	
	public void HideLetters(CubeData cubedata)
	{
		// Sets all six renderer slots, 0 to 5, to the same texture, Cache.Letters[26].
		for (int i = 0; i < 6; i++)
		{
			gameobject.renderer.SetTexture(i,Cache.Letters[26]);
		}
	}
	
	public void HideLetters(CubeData cubedata, Surfaces sur)
	{
		// Only the slot whose number equals the Surfaces value is blanked, so Surfaces values must
		// follow the renderer's slot order.
		gameobject.renderer.SetTexture((int)sur, Cache.Letters[26]);
	}
	
	public void UpdateLetters(CubeData cubedata)
	{
		// The loop index i is both the renderer slot and, once cast, the Surfaces face, so face 3
		// gets slot 3's texture.
		for (int i = 0; i < 6; i++)
		{
			int index = cubedata.GetLetterIndex((Surfaces)i);	
			
			bool selected = cubedata.IsSurfaceSelected((Surfaces)i);
			
			// Both arrays are read with the same letter index, so they must stay parallel.
			if (selected == false)
			{
				gameobject.renderer.SetTexture(i,Cache.Letters[index]);
			}
			else
			{
				gameobject.renderer.SetTexture(i,Cache.SelLetters[index]);
			}
		}
	}
}
