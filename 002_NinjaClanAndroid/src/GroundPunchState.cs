/*
 * Holds the points, target enemy, direction angle and sound id of a ground punch; SoundId starts
 * at -1.
 */
using Cocos2D;

namespace SyteVik
{
	public class GroundPunchState
	{
		public CCPoint StartPoint = CCPoint.Zero;
		public CCPoint CurrentPoint = CCPoint.Zero;
		public CNEnemySpriteBase Enemy;
		public float DirectionAngle;
		public int SoundId = -1;
	}
}
