// Stand-in for Cocos2D-XNA's CCFastRandom: a seeded random source (the same seed gives the same numbers).
using System;

namespace Cocos2D
{
	public class CCFastRandom
	{
		private readonly Random MyRandom;

		public CCFastRandom(int seed) { MyRandom = new Random(seed); }

		// 0 <= result < max.
		public int Next(int max) { return MyRandom.Next(max); }
		public double NextDouble() { return MyRandom.NextDouble(); }
	}
}
