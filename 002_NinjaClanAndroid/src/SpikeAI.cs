/*
 * On the side that makes AI decisions, advances the attack state of every spike whose CanHurt is
 * set, then always runs the base update. On other sides, only the base update runs, so spikes that
 * cannot hurt are never advanced here.
 */
using CocosDenshion;
using Cocos2D;

namespace SyteVik
{
    public class SpikeAI : NonEnemyAIBase
    {
        public SpikeAI(CNLevel levelLayer) : base(levelLayer)
        { }

        #region Public Methods

        public override void Update(float time)
        {
            if (Settings.IsAIDecider())
            {
                CCRect Rect = MyLevelLayer.GetVisibleScreenRect();
                for (int i = 0; i < Members.Count; i++)
                {
                    CNSpikeSprite spike = (CNSpikeSprite)Members[i];
                    if (spike.CanHurt)
                    {
                        spike.UpdateAttackState(time, true);
                    }
                }
            }
            base.Update(time);
        }

        public override bool IsScrollPointIndependent()
        {
            return true;
        }
        #endregion
    }
}
