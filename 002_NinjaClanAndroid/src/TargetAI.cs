/*
 * Enemies in this group get no AI behaviour. The per-enemy update is empty, so not even the base
 * enemy update runs for them.
 */
using CocosDenshion;
using Cocos2D;

namespace SyteVik
{
    public class TargetAI : EnemyAIBase
    {
        public TargetAI(CNLevel levelLayer) : base(levelLayer)
        { }

        protected override void UpdateEnemy(CNEnemySpriteBase enemy, float time, CCFastRandom random)
        { }

        #region Public Methods

        public override bool IsScrollPointIndependent()
        {
            return true;
        }

        #endregion
    }
}
