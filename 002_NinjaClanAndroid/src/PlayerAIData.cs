/*
 * Plain holder of per-player AI state: an ally and its distances, a targeted enemy with its
 * counter, and timers for pausing actions and for air attacks.
 */
using Cocos2D;

namespace SyteVik
{
    public class PlayerAIData
    {
        public CCPoint TargetLastPosition = CCPoint.Zero;
        public CNPlayerSprite AllyPlayer;
        public float AllyPlayerDistance;
        public float AllyPlayerDistanceBuffer;
        public CNEnemySpriteBase TargetEnemy;
        public float TargetEnemyCounter;
        public float ActionPauseTimer;
        public float AirAttackTimer;

        public PlayerAIData()
        {
        }
    }
}
