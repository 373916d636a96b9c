// Stand-in for UnityEngine.Random (Unity engine, not here): a seedable generator (default seed 0, so runs repeat); Range(int,int) excludes max.

namespace UnityEngine
{
	public sealed class Random
	{
		static System.Random s_Rng = new System.Random(0);

		public static void InitState(int seed) { s_Rng = new System.Random(seed); }

		public static float value { get { return (float)(s_Rng.Next(0, 0x1000001) / (double)0x1000000); } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (max < min) return max + 1 + (int)(s_Rng.NextInt64((long)min - max));
			return min + (int)s_Rng.NextInt64((long)max - min);
		}
	}
}
