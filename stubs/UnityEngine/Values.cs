// Plain stand-in of Unity's value types and attributes (Vector2, Vector3, Quaternion, Color, Rect,
// SerializeField, Space, Tooltip): only what the game's scripts use.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator *(Vector3 v, float d) { return new Vector3(v.x * d, v.y * d, v.z * d); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		/// <summary>
		/// The comparison is exact here, unlike Unity's Vector3 ==, which also counts as equal two
		/// vectors whose difference is below a small tolerance.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && v == this; }
		public override int GetHashCode() { return (x, y, z).GetHashCode(); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=(Color x, Color y) { return !(x == y); }
		public override bool Equals(object o) { return o is Color c && c == this; }
		public override int GetHashCode() { return (r, g, b, a).GetHashCode(); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}
