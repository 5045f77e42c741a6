/*
 * Holds plain data records for a snake. SnakeMove describes one step with its type, burrow
 * position and direction, a time and a target angle, which starts at 180.
 * SnakeUndergroundSpikeState tracks an underground spike run through its points, spike counters,
 * sound id and player.
 */
using CocosDenshion;
using Cocos2D;

namespace SyteVik
{
	#region Snake Sprite
	//------------------------------------------------------------------------------

	public class SnakeMove
	{
		public SnakeMoveType MoveType;
		public CCPoint BurrowPosition = CCPoint.Zero;
		public float Time;
		public float TargetAngle = 180f;
		public ItemDirections BurrowDirection = ItemDirections.Down;
	}

	//------------------------------------------------------------------------------

	public class SnakeUndergroundSpikeState
	{
		public CCPoint StartPoint = CCPoint.Zero;
		public CCPoint CurrentPoint = CCPoint.Zero;
		public float DirectionAngle;
		public int SpikeNo;
		public int EndSpikeNo = 0;
		public int SoundId = -1;
		public CNPlayerSprite Player;
	}

	#endregion
}
