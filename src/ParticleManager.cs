using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

/// <summary>
/// Particles that drift, shrink as they age and die; each live one shows as a tinted white sprite.
/// Positions are in cube units on the X/Z plane, drawn 50 pixels a unit from the screen centre.
/// </summary>
public class ParticleManager
{
	const float PixelsPerUnit = 50.0f;

	List<sParticle> Particles = new List<sParticle>();
	List<SpriteUV> Sprites = new List<SpriteUV>();

	public void Spawn(Vector3 position, Vector3 velocity, float scale, float age, ImageColor color)
	{
		sParticle p = new sParticle();
		p.position = position;
		p.velocity = velocity;
		p.scale = p.scaleStart = scale;
		p.age = p.ageStart = age;
		p.color = color;
		Particles.Add(p);

		SpriteUV sprite = new SpriteUV();
		sprite.TextureInfo = new TextureInfo(TextureManager.Load("Resources/GameUI/white.png"));
		SpriteRendererManager.scene.AddChild(sprite);
		Sprites.Add(sprite);
	}

	public void Update()
	{
		for (int i = Particles.Count - 1; i >= 0; i--)
		{
			sParticle p = Particles[i];
			p.age -= Time.deltaTime;
			if (p.age <= 0.0f)
			{
				Particles.RemoveAt(i);
				SpriteRendererManager.scene.RemoveChild(Sprites[i], true);
				Sprites.RemoveAt(i);
				continue;
			}
			p.position = p.position + p.velocity * Time.deltaTime;
			p.scale = p.scaleStart * p.age / p.ageStart;
		}
	}

	public void Render()
	{
		for (int i = 0; i < Particles.Count; i++)
		{
			sParticle p = Particles[i];
			SpriteUV sprite = Sprites[i];
			sprite.Quad.S = sprite.TextureInfo.TextureSizef * (p.scale * AppMain.BestRatio);
			sprite.CenterSprite();
			sprite.Position = SpriteRendererManager.ScreenCentre + new Vector2(p.position.X, p.position.Z) * (PixelsPerUnit * AppMain.BestRatio);
			sprite.Color = new Vector4(p.color.R / 255.0f, p.color.G / 255.0f, p.color.B / 255.0f, p.color.A / 255.0f);
		}
	}
}
