/*
 * Archer enemies get the shared enemy update first and then move their thrown items, but only
 * while the archer has any in flight.
 */
using Microsoft.Xna.Framework.Input.Touch;
using Cocos2D;
using Microsoft.Xna.Framework;

namespace SyteVik
{
    public class ArcherAI : EnemyAIBase
    {
        public ArcherAI(CNLevel levelLayer) : base(levelLayer)
        {
        }

        protected override void UpdateEnemy(CNEnemySpriteBase enemy, float time, CCFastRandom random)
        {
            base.UpdateEnemy(enemy, time, random);

			if (enemy.ThrownItems.Count > 0)
			{
				enemy.UpdateThrownItems();
			}
		}
	}
}
