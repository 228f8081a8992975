// Stand-in for the PlayStation Mobile SDK (Sce.PlayStation.Core.Input and .Environment): touches and
// motion come from lines on standard input, one line a frame:
//   down X Y | move X Y | up X Y   a touch (ID 0) at screen pixel X Y this frame
//   motion AX AY AZ                 this frame's acceleration (otherwise 0 -1 0)
//   screen                          prints the 2D sprites and UI widgets that show
// The end of input ends the program.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.UI;

namespace Sce.PlayStation.Core.Input
{
	public enum TouchStatus { None, Down, Up, Move, Canceled }

	public struct TouchData
	{
		public int ID;
		public TouchStatus Status;
		/// <summary>-0.5 at the left or top edge, 0.5 at the right or bottom.</summary>
		public float X;
		public float Y;
	}

	public static class Touch
	{
		internal static List<TouchData> Frame = new List<TouchData>();

		public static List<TouchData> GetData(int deviceIndex)
		{
			return Frame;
		}
	}

	public struct MotionData
	{
		public Vector3 Acceleration;
	}

	public static class Motion
	{
		internal static MotionData Frame;

		public static MotionData GetData(int deviceIndex)
		{
			return Frame;
		}
	}
}

namespace Sce.PlayStation.Core.Environment
{
	public static class SystemEvents
	{
		static BlockingCollection<string> lines;

		public static void CheckEvents()
		{
			if (lines == null)
			{
				lines = new BlockingCollection<string>();
				Thread reader = new Thread(ReadInput);
				reader.IsBackground = true;
				reader.Start();
			}
			Touch.Frame = new List<TouchData>();
			Motion.Frame.Acceleration = new Vector3(0, -1, 0);
			string line;
			if (lines.TryTake(out line))
				Take(line);
			else if (lines.IsCompleted)
				System.Environment.Exit(0);
		}

		static void ReadInput()
		{
			string line;
			while ((line = Console.In.ReadLine()) != null)
				lines.Add(line);
			lines.CompleteAdding();
		}

		static void Take(string line)
		{
			string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				return;
			try
			{
				switch (w[0])
				{
					case "down":
					case "move":
					case "up":
						TouchData t = new TouchData();
						t.Status = w[0] == "down" ? TouchStatus.Down : w[0] == "move" ? TouchStatus.Move : TouchStatus.Up;
						t.X = Number(w[1]) / 960.0f - 0.5f;
						t.Y = Number(w[2]) / 544.0f - 0.5f;
						Touch.Frame.Add(t);
						return;
					case "motion":
						Motion.Frame.Acceleration = new Vector3(Number(w[1]), Number(w[2]), Number(w[3]));
						return;
					case "screen":
						if (Director.Instance != null)
							Director.Instance.Print();
						UISystem.Print();
						Console.Write("end screen\n");
						return;
				}
			}
			catch (Exception e)
			{
				if (!(e is FormatException || e is IndexOutOfRangeException))
					throw;
			}
			Console.Write("[input] not understood: " + line + "\n");
		}

		static float Number(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}
	}
}
