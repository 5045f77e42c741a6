// Stand-in for Cocos2D-XNA's CCRandom: a shared random source.
using System;

namespace Cocos2D
{
	public static class CCRandom
	{
		private static readonly Random MyRandom = new Random();

		// 0 <= result < max.
		public static int Next(int max) { return MyRandom.Next(max); }
		public static double NextDouble() { return MyRandom.NextDouble(); }
	}
}
