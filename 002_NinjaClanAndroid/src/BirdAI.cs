/*
 * Drives bird sprites: each frame an idle bird moves on with its animation, and a bird that is not
 * already flying flies away when a visible living player, a living enemy, or a thrown item that
 * can hurt comes near. A bird that shows the Hit animation is dropped from the group, and the
 * group counts as finished when every bird left in it shows Hit. The group does not depend on
 * scroll points.
 */
using Microsoft.Xna.Framework.Input.Touch;
using Cocos2D;
using Microsoft.Xna.Framework;

namespace SyteVik
{
    public class BirdAI : NonEnemyAIBase
    {
        public BirdAI(CNLevel levelLayer) : base(levelLayer)
        {
        }

        public override void Update(float time)
        {
			for (int i = 0; i < Members.Count; i++)
            {
                var bird = (CNBirdSprite)Members[i];

                // The hit bird is taken out of this list only, not the scene; i-- keeps the next
                // bird from being skipped.
                if (bird.CurrentAnimation == ItemAnimations.Hit)
                {
                    Members.RemoveAt(i);
                    i--;
                    continue;
                }

                if (bird.CurrentAnimation == ItemAnimations.Idle)
                {
                    bird.ProceedWithAnimation();
                }

                // Flying birds are not checked again; FlyAway can still be called more than once
                // in one frame when several threats are in range.
                if (bird.CurrentAnimation != ItemAnimations.Fly)
                {
                    for (int playerIndex= 0; playerIndex< AI.Players.Count; playerIndex++)
					{
						CNPlayerSprite player = AI.Players[playerIndex];

                        // Only the player check changes axis: with horizontal black bars it uses
                        // GameAreaSize.Height / 8, otherwise Width / 8, so a 720-high area gives
                        // 90; thrown items and enemies always use Width / 8.
                        if ((player.Visible == true && player.CurrentPlayerAction != PlayerActions.Death && CCPoint.Distance(bird.Position, player.RealPosition) < (General.BlackBarDirection == BlackBarDirections.Horizontal ? General.GameAreaSize.Height : General.GameAreaSize.Width) / 8) == true)
                        {
                            bird.FlyAway();
                        }
                        else
						{
							foreach (CNThrowItem t in player.ThrownItems)
							{
                                if (t.CanHurt && CCPoint.Distance(bird.Position, t.Position) < General.GameAreaSize.Width / 8)
								{
									bird.FlyAway();
								}
							}
						}
                    }

                    for (int aiBaseIndex = 0; aiBaseIndex< AI.Members.Count; aiBaseIndex++)
                    {
						AIBase aiBase = AI.Members[aiBaseIndex];

                        if ((aiBase is EnemyAIBase) == false)
                        {
                            continue;
                        }

                        for (int enemyIndex = 0; enemyIndex < aiBase.Members.Count; enemyIndex++)
                        {
							// A direct cast, so every sprite in an enemy controller must be a
							// CNEnemySpriteBase or this throws InvalidCastException.
							CNEnemySpriteBase enemy = (CNEnemySpriteBase)aiBase.Members[enemyIndex];

                            if (enemy.CurrentAction != EnemyActions.Death && CCPoint.Distance(bird.Position, enemy.RealPosition) < General.GameAreaSize.Width / 8)
                            {
                                bird.FlyAway();
                            }
                            else
							{
								foreach (CNThrowItem t in enemy.ThrownItems)
								{
									if (t.CanHurt && CCPoint.Distance(bird.Position, t.Position) < General.GameAreaSize.Width / 8)
									{
										bird.FlyAway();
									}
								}
							}
                        }
                    }
                }
            }

            base.Update(time);
        }

        public override bool IsScrollPointIndependent()
        {
            return true;
        }

        public override bool HasFinished()
        {
            bool hasFinished = true;
            foreach (CNItemSpriteBase item in Members)
            {
                // Hit birds are removed in Update, so this reads the remaining ones; an empty
                // group counts as finished.
                hasFinished = ((CNBirdSprite)item).CurrentAnimation == ItemAnimations.Hit;

                if (hasFinished == false)
                {
                    break;
                }
            }

            return hasFinished;
        }
    }
}
