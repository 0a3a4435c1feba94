// Stand-in for UnityEngine's Mathf and Random (engine not available here).
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : (v > max ? max : v); }
		public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		// Unity rounds halves to even, as Math.Round does.
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();

		/// <summary>Seeds the generator (tests use it for repeatable runs).</summary>
		public static void InitState(int seed) { rng = new System.Random(seed); }

		/// <summary>min inclusive, max exclusive; returns min when max &lt;= min.</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		/// <summary>Both ends inclusive.</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }
	}
}
