// Stand-in for the PlayStation Mobile SDK (Sce.PlayStation.HighLevel.UI): widgets that keep their place,
// size, alpha and order and answer hit tests, but draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;

namespace Sce.PlayStation.HighLevel.UI
{
	[Flags]
	public enum Anchors { None = 0, Top = 1, Bottom = 2, Height = 4, Left = 8, Right = 16, Width = 32 }

	public enum PivotType { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

	public enum HorizontalAlignment { Left, Center, Right }

	public struct UIColor
	{
		public float R;
		public float G;
		public float B;
		public float A;

		public UIColor(float r, float g, float b, float a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}
	}

	public class UIFont
	{
		public UIFont(string filename, int size, FontStyle style)
		{
			File.OpenRead(filename).Dispose();
		}
	}

	/// <summary>Width and Height come from the PNG and stay after Dispose; a disposed asset draws nothing.</summary>
	public class ImageAsset
	{
		internal readonly string FileName;
		public readonly int Width;
		public readonly int Height;
		internal bool Disposed;

		public ImageAsset(string filename)
		{
			FileName = filename;
			Png.ReadSize(filename, out Width, out Height);
		}

		public void Dispose()
		{
			Disposed = true;
		}
	}

	public class Widget
	{
		/// <summary>X and Y place the pivot point; the rectangle lies around it by PivotType.</summary>
		public float X;
		public float Y;
		public float Width;
		public float Height;
		public float Alpha = 1.0f;
		public bool Visible = true;
		public PivotType PivotType;
		public Anchors Anchors;
		internal Widget Parent;
		internal List<Widget> Children = new List<Widget>();

		public void SetPosition(float x, float y)
		{
			X = x;
			Y = y;
		}

		public void SetSize(float width, float height)
		{
			Width = width;
			Height = height;
		}

		internal float Left { get { return X - Width * ((int)PivotType % 3) / 2.0f; } }
		internal float Top { get { return Y - Height * ((int)PivotType / 3) / 2.0f; } }

		public bool HitTest(Vector2 p)
		{
			return p.X >= Left && p.X <= Left + Width && p.Y >= Top && p.Y <= Top + Height;
		}

		public void AddChildLast(Widget child)
		{
			if (child.Parent != null)
				child.Parent.RemoveChild(child);
			child.Parent = this;
			Children.Add(child);
		}

		public void RemoveChild(Widget child)
		{
			if (Children.Remove(child))
				child.Parent = null;
		}

		public void Dispose()
		{
			if (Parent != null)
				Parent.RemoveChild(this);
		}

		internal virtual string Describe()
		{
			return null;
		}
	}

	public class ImageBox : Widget
	{
		public ImageAsset Image;

		internal override string Describe()
		{
			return "ImageBox " + (Image == null || Image.Disposed ? "-" : Image.FileName) + " " + X + "," + Y + " " + Width + "x" + Height;
		}
	}

	public class Label : Widget
	{
		public string Text = "";
		public UIColor TextColor;
		public UIFont Font;
		public HorizontalAlignment HorizontalAlignment;

		internal override string Describe()
		{
			return "Label \"" + Text + "\" " + X + "," + Y;
		}
	}

	public class RootWidget : Widget
	{
	}

	public class Scene
	{
		public RootWidget RootWidget = new RootWidget();
	}

	public static class UISystem
	{
		internal static Scene CurrentScene;

		/// <summary>
		/// This stub's Initialize is empty, while the UI toolkit's sets up its rendering with the
		/// given graphics context.
		/// </summary>
		public static void Initialize(GraphicsContext graphics)
		{
		}

		public static void SetScene(Scene scene)
		{
			CurrentScene = scene;
		}

		/// <summary>
		/// This stub draws nothing here, unlike the UI toolkit, whose Render draws the current
		/// scene's widget tree.
		/// </summary>
		public static void Render()
		{
		}

		/// <summary>Prints each visible widget with Alpha above 0, in order.</summary>
		internal static void Print()
		{
			if (CurrentScene == null)
				return;
			foreach (Widget w in CurrentScene.RootWidget.Children)
			{
				if (w.Visible && w.Alpha > 0 && w.Describe() != null)
					Console.Write(w.Describe() + "\n");
			}
		}
	}
}

namespace Sce.PlayStation.HighLevel.UI.Resource
{
	// The game names this namespace; it uses nothing from it.
	static class Styles
	{
	}
}
