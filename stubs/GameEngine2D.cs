// Stand-in for the PlayStation Mobile SDK (Sce.PlayStation.HighLevel.GameEngine2D): a 2D scene that keeps
// its sprites in order, with their texture, size, place and colour, and draws nothing.
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace Sce.PlayStation.HighLevel.GameEngine2D.Base
{
	public class TextureInfo
	{
		public readonly Texture2D Texture;
		public readonly Vector2 TextureSizef;

		public TextureInfo(Texture2D texture)
		{
			Texture = texture;
			TextureSizef = new Vector2(texture.Width, texture.Height);
		}
	}

	public struct Bounds2
	{
		public Vector2 Min;
		public Vector2 Max;

		public Vector2 Center { get { return (Min + Max) * 0.5f; } }
	}

	public struct TRS
	{
		public Vector2 T;
		public Vector2 S;
	}
}

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
	public class Node
	{
		public Vector2 Position;
	}

	public class SpriteUV : Node
	{
		public TextureInfo TextureInfo;
		public TRS Quad;
		public Vector4 Color = new Vector4(1, 1, 1, 1);

		/// <summary>Puts the quad's middle on Position.</summary>
		public void CenterSprite()
		{
			Quad.T = Quad.S * -0.5f;
		}
	}

	public class Camera2D
	{
		Bounds2 bounds;

		public void SetViewFromViewport()
		{
			bounds.Min = Vector2.Zero;
			bounds.Max = new Vector2(Director.Instance.Graphics.Screen.Width, Director.Instance.Graphics.Screen.Height);
		}

		public Bounds2 CalcBounds()
		{
			return bounds;
		}
	}

	public class Scene : Node
	{
		public Camera2D Camera = new Camera2D();
		internal List<Node> Children = new List<Node>();

		public void AddChild(Node node)
		{
			Children.Add(node);
		}

		public void RemoveChild(Node node, bool cleanup)
		{
			// The cleanup flag is ignored in this stub, while GameEngine2D, given true, also
			// cleans up the removed node, stopping its actions and scheduled calls.
			Children.Remove(node);
		}
	}

	public class Director
	{
		public static Director Instance;
		internal GraphicsContext Graphics;
		internal Scene CurrentScene;

		/// <summary>
		/// This stub ignores both sprite and vertex limits, which GameEngine2D's Director uses to
		/// size its drawing buffers.
		/// </summary>
		public static void Initialize(uint maxSprites, uint maxVertices, GraphicsContext graphics)
		{
			Instance = new Director();
			Instance.Graphics = graphics;
		}

		public void RunWithScene(Scene scene, bool manualLoop)
		{
			CurrentScene = scene;
		}

		public void Update()
		{
		}

		/// <summary>
		/// This stub's Render is empty and draws nothing, unlike GameEngine2D's Director, which
		/// draws the running scene.
		/// </summary>
		public void Render()
		{
		}

		public void PostSwap()
		{
		}

		/// <summary>Prints each sprite with alpha above 0, in order.</summary>
		internal void Print()
		{
			foreach (Node n in CurrentScene.Children)
			{
				SpriteUV s = n as SpriteUV;
				if (s != null && s.Color.W > 0 && s.TextureInfo != null)
					Console.Write("Sprite " + s.TextureInfo.Texture.FileName + " " + s.Color.W + "\n");
			}
		}
	}
}
