// Stand-in for the Unity engine's math types: Vector2, Vector3, Color, Mathf and Random.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator /(Vector2 v, float d) {
			return new Vector2(v.x / d, v.y / d);
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0f);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

		public static Vector3 operator *(Vector3 v, float d) {
			return new Vector3(v.x * d, v.y * d, v.z * d);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b) : this(r, g, b, 1f) {
		}

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1f, 1f, 1f); } }

		public static Color black { get { return new Color(0f, 0f, 0f); } }

		/// <summary>
		/// Colours must match exactly here. Unity compares them as Vector4 values, which lets very
		/// small differences count as equal.
		/// </summary>
		public static bool operator ==(Color c, Color d) {
			return c.r == d.r && c.g == d.g && c.b == d.b && c.a == d.a;
		}

		public static bool operator !=(Color c, Color d) {
			return !(c == d);
		}
	}

	public static class Mathf {
		public static float Floor(float f) { return (float)Math.Floor(f); }

		public static int FloorToInt(float f) { return (int)Math.Floor(f); }

		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

		public static int RoundToInt(float f) { return (int)Math.Round(f); }

		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }

		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }

		public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }

		public static float Max(float a, float b) { return a > b ? a : b; }

		public static int Max(int a, int b) { return a > b ? a : b; }

		public static float Min(float a, float b) { return a < b ? a : b; }

		public static int Min(int a, int b) { return a < b ? a : b; }

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		public static float Abs(float f) { return Math.Abs(f); }

		public static int Abs(int i) { return Math.Abs(i); }
	}

	public static class Random {
		static System.Random rng = new System.Random();

		public static int Range(int min, int max) {
			return max > min ? rng.Next(min, max) : min;
		}

		/// <summary>
		/// NextDouble stays below 1, so max itself never comes out here. Unity's float Range can
		/// return max.
		/// </summary>
		public static float Range(float min, float max) {
			return min + (float)rng.NextDouble() * (max - min);
		}
	}
}
