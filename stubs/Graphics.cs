// Stand-in for the PlayStation Mobile SDK (Sce.PlayStation.Core.Graphics): a 960x544 screen that draws
// nothing, paced at 60 frames a second, and textures that open their PNG file and read its size.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Sce.PlayStation.Core.Graphics
{
	public class FrameBuffer
	{
		public int Width = 960;
		public int Height = 544;
	}

	public class GraphicsContext
	{
		public FrameBuffer Screen = new FrameBuffer();
		Stopwatch clock = Stopwatch.StartNew();
		double nextFrame;

		public void SetClearColor(float r, float g, float b, float a)
		{
		}

		public void Clear()
		{
		}

		/// <summary>Waits for the next 1/60 s tick.</summary>
		public void SwapBuffers()
		{
			nextFrame += 1.0 / 60.0;
			double wait = nextFrame - clock.Elapsed.TotalSeconds;
			if (wait > 0)
				Thread.Sleep(TimeSpan.FromSeconds(wait));
			else
				nextFrame = clock.Elapsed.TotalSeconds;
		}
	}

	public class Texture2D
	{
		internal readonly string FileName;
		public readonly int Width;
		public readonly int Height;

		public Texture2D(string filename, bool mipmap)
		{
			FileName = filename;
			Png.ReadSize(filename, out Width, out Height);
		}

		public void Dispose()
		{
		}
	}

	/// <summary>Reads width and height from a PNG header; a missing file throws FileNotFoundException.</summary>
	public static class Png
	{
		public static void ReadSize(string filename, out int width, out int height)
		{
			byte[] head = new byte[24];
			using (FileStream fs = File.OpenRead(filename))
			{
				if (fs.Read(head, 0, 24) < 24 || head[1] != 'P' || head[2] != 'N' || head[3] != 'G')
					throw new InvalidDataException(filename + " is not a PNG file");
			}
			width = (head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19];
			height = (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23];
		}
	}
}
