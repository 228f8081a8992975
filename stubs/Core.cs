// Stand-in for the PlayStation Mobile SDK (Sce.PlayStation.Core): the math the game calls, done for real.
using System;
using N = System.Numerics;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Game.Tests")]

namespace Sce.PlayStation.Core
{
	public struct Vector2
	{
		public float X;
		public float Y;

		public Vector2(float x, float y)
		{
			X = x;
			Y = y;
		}

		public static Vector2 Zero { get { return new Vector2(0, 0); } }

		public float LengthSquared()
		{
			return X * X + Y * Y;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.X - b.X, a.Y - b.Y); }
		public static Vector2 operator *(Vector2 a, float s) { return new Vector2(a.X * s, a.Y * s); }

		public override string ToString()
		{
			return "(" + X + "," + Y + ")";
		}
	}

	public struct Vector3
	{
		public float X;
		public float Y;
		public float Z;

		public Vector3(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public static Vector3 Zero { get { return new Vector3(0, 0, 0); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
		public static Vector3 operator *(Vector3 a, float s) { return new Vector3(a.X * s, a.Y * s, a.Z * s); }
	}

	public struct Vector4
	{
		public float X;
		public float Y;
		public float Z;
		public float W;

		public Vector4(float x, float y, float z, float w)
		{
			X = x;
			Y = y;
			Z = z;
			W = w;
		}
	}

	public struct Quaternion
	{
		public float X;
		public float Y;
		public float Z;
		public float W;

		public Quaternion(float x, float y, float z, float w)
		{
			X = x;
			Y = y;
			Z = z;
			W = w;
		}

		public static Quaternion Identity { get { return new Quaternion(0, 0, 0, 1); } }

		internal N.Quaternion ToNumerics() { return new N.Quaternion(X, Y, Z, W); }
		static Quaternion From(N.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }

		public static Quaternion RotationX(float angle) { return From(N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitX, angle)); }
		public static Quaternion RotationY(float angle) { return From(N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitY, angle)); }
		public static Quaternion RotationZ(float angle) { return From(N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitZ, angle)); }

		/// <summary>Turns about X, then Y, then Z.</summary>
		public static Quaternion RotationXyz(float x, float y, float z)
		{
			return RotationZ(z) * RotationY(y) * RotationX(x);
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			return From(N.Quaternion.Slerp(a.ToNumerics(), b.ToNumerics(), t));
		}

		/// <summary>a * b turns by b first, then by a.</summary>
		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return From(N.Quaternion.Concatenate(b.ToNumerics(), a.ToNumerics()));
		}

		public void Normalize()
		{
			this = From(N.Quaternion.Normalize(ToNumerics()));
		}
	}

	public struct Matrix4
	{
		internal N.Matrix4x4 M;

		public static Matrix4 Identity { get { return new Matrix4 { M = N.Matrix4x4.Identity }; } }

		public static Matrix4 Translation(Vector3 v)
		{
			return new Matrix4 { M = N.Matrix4x4.CreateTranslation(v.X, v.Y, v.Z) };
		}

		public static Matrix4 FromQuaternion(Quaternion q)
		{
			return new Matrix4 { M = N.Matrix4x4.CreateFromQuaternion(q.ToNumerics()) };
		}

		/// <summary>a * b applies b first, then a.</summary>
		public static Matrix4 operator *(Matrix4 a, Matrix4 b)
		{
			return new Matrix4 { M = b.M * a.M };
		}
	}

	public static class FMath
	{
		public static float Abs(float x) { return Math.Abs(x); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
	}
}

namespace Sce.PlayStation.Core.Imaging
{
	public enum FontStyle { Regular, Bold, Italic }

	public struct ImageColor
	{
		public int R;
		public int G;
		public int B;
		public int A;

		public ImageColor(int r, int g, int b, int a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}
	}
}
