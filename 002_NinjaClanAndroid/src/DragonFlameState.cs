/*
 * Holds the start, current and end points, direction and destination length of a dragon flame.
 */
using Cocos2D;

namespace SyteVik
{
	public class DragonFlameState
	{
		public CCPoint StartPoint = CCPoint.Zero;
		public CCPoint CurrentPoint = CCPoint.Zero;
		public CCPoint EndPoint = CCPoint.Zero;

		public CCPoint Direction = CCPoint.Zero;
		public float DestinationLength=0;
	}
}
