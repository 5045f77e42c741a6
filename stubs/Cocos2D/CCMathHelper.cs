// Stand-in for Cocos2D-XNA's CCMathHelper: degree/radian conversion.
using System;

namespace Cocos2D
{
	public static class CCMathHelper
	{
		public static float ToDegrees(float radians) { return (float)(radians * 180.0 / Math.PI); }
		public static float ToRadians(float degrees) { return (float)(degrees * Math.PI / 180.0); }
	}
}
