// Stands in for Unity's engine: float math helpers and Perlin noise.
namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = 3.14159274f;
		public const float Deg2Rad = PI * 2f / 360f;
		public const float Rad2Deg = 1f / Deg2Rad;

		public static float Abs(float f) { return System.Math.Abs(f); }
		public static float Sin(float f) { return (float)System.Math.Sin(f); }
		public static float Cos(float f) { return (float)System.Math.Cos(f); }
		public static float Tan(float f) { return (float)System.Math.Tan(f); }
		public static float Acos(float f) { return (float)System.Math.Acos(f); }
		public static float Atan2(float y, float x) { return (float)System.Math.Atan2(y, x); }
		public static float Sqrt(float f) { return (float)System.Math.Sqrt(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Floor(float f) { return (float)System.Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)System.Math.Floor(f); }
		public static float Round(float f) { return (float)System.Math.Round(f); }

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
				return min;
			if (value > max)
				return max;
			return value;
		}

		public static float Clamp01(float value)
		{
			return Clamp(value, 0f, 1f);
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}

		static readonly int[] perm = BuildPermutation();

		static int[] BuildPermutation()
		{
			int[] p = new int[256];
			for (int i = 0; i < 256; i++)
				p[i] = i;
			System.Random rng = new System.Random(0);
			for (int i = 255; i > 0; i--)
			{
				int j = rng.Next(i + 1);
				int t = p[i];
				p[i] = p[j];
				p[j] = t;
			}
			int[] doubled = new int[512];
			for (int i = 0; i < 512; i++)
				doubled[i] = p[i & 255];
			return doubled;
		}

		static float Fade(float t)
		{
			return t * t * t * (t * (t * 6f - 15f) + 10f);
		}

		static float Grad(int hash, float x, float y)
		{
			switch (hash & 7)
			{
				case 0: return x + y;
				case 1: return -x + y;
				case 2: return x - y;
				case 3: return -x - y;
				case 4: return x;
				case 5: return -x;
				case 6: return y;
				default: return -y;
			}
		}

		public static float PerlinNoise(float x, float y)
		{
			float fx = Floor(x);
			float fy = Floor(y);
			int xi = (int)((long)fx & 255);
			int yi = (int)((long)fy & 255);
			float dx = x - fx;
			float dy = y - fy;
			float u = Fade(dx);
			float v = Fade(dy);
			int aa = perm[perm[xi] + yi];
			int ab = perm[perm[xi] + yi + 1];
			int ba = perm[perm[xi + 1] + yi];
			int bb = perm[perm[xi + 1] + yi + 1];
			float x1 = Grad(aa, dx, dy) + (Grad(ba, dx - 1f, dy) - Grad(aa, dx, dy)) * u;
			float x2 = Grad(ab, dx, dy - 1f) + (Grad(bb, dx - 1f, dy - 1f) - Grad(ab, dx, dy - 1f)) * u;
			float n = x1 + (x2 - x1) * v;
			// The result is clamped to 0..1 here; Unity's noise may come out slightly below 0 or
			// slightly above 1.
			return Clamp01(0.5f + 0.5f * n);
		}
	}
}
