// Stand-in for the Unity engine: Random, Unity's random numbers drawn from one System.Random.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random generator = new System.Random();

		// 0..1 with both ends included, in steps of 2^-24.
		public static float value { get { return generator.Next(0x1000001) / (float)0x1000000; } }

		// min..max with both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// min..max-1; min when the two are equal, max+1..min when max is below min.
		public static int Range(int min, int max)
		{
			if (max >= min)
				return max > min ? generator.Next(min, max) : min;
			return generator.Next(max + 1, min + 1);
		}

		// A random rotation that favours no direction.
		public static Quaternion rotationUniform
		{
			get
			{
				double u1 = generator.NextDouble(), u2 = generator.NextDouble() * Math.PI * 2.0, u3 = generator.NextDouble() * Math.PI * 2.0;
				double s1 = Math.Sqrt(1.0 - u1), s2 = Math.Sqrt(u1);
				return new Quaternion((float)(s1 * Math.Sin(u2)), (float)(s1 * Math.Cos(u2)), (float)(s2 * Math.Sin(u3)), (float)(s2 * Math.Cos(u3)));
			}
		}

		// A random rotation from four random components normalized; cheaper and not uniform.
		public static Quaternion rotation
		{
			get
			{
				float x, y, z, w, m;
				do
				{
					x = Range(-1f, 1f); y = Range(-1f, 1f); z = Range(-1f, 1f); w = Range(-1f, 1f);
					m = x * x + y * y + z * z + w * w;
				}
				while (m < 1E-06f);
				m = (float)Math.Sqrt(m);
				return new Quaternion(x / m, y / m, z / m, w / m);
			}
		}
	}
}
