/*
 * A stationary tutorial target drawn from one frame and anchored at its bottom centre, which does
 * no thrown-hit animation and cannot be moved, knocked up or bleed.
 */
using Microsoft.Xna.Framework;
using Cocos2D;

namespace SyteVik
{
	public class CNTargetSprite : CNEnemySpriteBase
	{
		public CNTargetSprite(CNLevel levelLayer)
			: base(levelLayer)
		{
			InitTarget();
		}

		private void InitTarget()
		{
			InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("TutorialTarget_0.png"));
			IsAntialiased = false;
			AnchorPoint = new CCPoint(0.5f, 0);
		}

		public override void AnimateThrownItemHit(CNThrowItem item, EnemyActions enemyAction, int energy)
		{
		}

		public override bool CanMoveByHit()
		{
			return false;
		}

		public override bool CanJumpByHit()
		{
			return false;
		}

		public override bool CanBleed()
		{
			return false;
		}
	}
}
