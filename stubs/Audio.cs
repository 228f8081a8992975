// Stand-in for the PlayStation Mobile SDK (Sce.PlayStation.Core.Audio): sounds open their file, and the
// players print what they play and stop instead of making a sound.
using System;
using System.IO;

namespace Sce.PlayStation.Core.Audio
{
	public class Sound
	{
		internal readonly string FileName;

		public Sound(string filename)
		{
			File.OpenRead(filename).Dispose();
			FileName = filename;
		}

		public SoundPlayer CreatePlayer()
		{
			return new SoundPlayer(FileName);
		}

		public void Dispose()
		{
		}
	}

	public class SoundPlayer
	{
		readonly string FileName;

		internal SoundPlayer(string filename)
		{
			FileName = filename;
		}

		public void Play()
		{
			Console.Write("[audio] play " + FileName + "\n");
		}
	}

	public class Bgm
	{
		internal readonly string FileName;

		public Bgm(string filename)
		{
			File.OpenRead(filename).Dispose();
			FileName = filename;
		}

		public BgmPlayer CreatePlayer()
		{
			return new BgmPlayer(FileName);
		}

		public void Dispose()
		{
		}
	}

	/// <summary>Also prints the volume each time a fade settles at 0 or 1.</summary>
	public class BgmPlayer
	{
		readonly string FileName;
		bool playing;
		float volume = 1.0f;

		public bool Loop;

		internal BgmPlayer(string filename)
		{
			FileName = filename;
		}

		public float Volume
		{
			get { return volume; }
			set
			{
				if (value != volume && (value == 0.0f || value == 1.0f))
					Console.Write("[audio] volume " + FileName + " " + value + "\n");
				volume = value;
			}
		}

		public void Play()
		{
			playing = true;
			Console.Write("[audio] play " + FileName + "\n");
		}

		public void Stop()
		{
			if (playing)
				Console.Write("[audio] stop " + FileName + "\n");
			playing = false;
		}

		public void Dispose()
		{
			Stop();
		}
	}
}
