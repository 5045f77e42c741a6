/*
 * Plain holder for one ground-spike run: owning player, start and current point, angle, spike
 * number, and sound id (-1 when none).
 */
using Cocos2D;
using CocosDenshion;

namespace SyteVik
{
    public class SamuraiGroundSpikeState
    {
        public CNPlayerSprite Player;
        public CCPoint StartPoint = CCPoint.Zero;
        public CCPoint CurrentPoint = CCPoint.Zero;
        public float DirectionAngle;
        public int SpikeNo;
        public int SoundId = -1;
    }
}
