// Stand-in for Cocos2D-XNA's CCRandom: a shared random source.
using System;

namespace Cocos2D
{
	public static class CCRandom
	{
		private static Random MyRandom = new Random();

		// Restarts the source from a seed (a test's own call, for numbers that repeat).
		public static void Seed(int seed) { MyRandom = new Random(seed); }

		// 0 <= result < max.
		public static int Next(int max) { return MyRandom.Next(max); }
		public static double NextDouble() { return MyRandom.NextDouble(); }
	}
}
