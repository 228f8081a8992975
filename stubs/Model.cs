// Stand-in for the PlayStation Mobile SDK (Sce.PlayStation.HighLevel.Model): a model opens its file and
// takes what it is drawn with, but draws nothing.
using System;
using System.IO;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace Sce.PlayStation.HighLevel.Model
{
	public class BasicModel
	{
		public Matrix4 WorldMatrix;
		public Matrix4 ViewMatrix;
		public Texture2D[] Textures;

		public BasicModel(string filename, int index)
		{
			File.OpenRead(filename).Dispose();
		}

		public void Draw(GraphicsContext graphics, Matrix4 world, Matrix4 view, Texture2D[] textures)
		{
			WorldMatrix = world;
			ViewMatrix = view;
			Textures = textures;
		}
	}
}
