/*
 * Drives animal sprites: each frame, an idle animal moves on with its animation, and any animal
 * not already running runs away when a living player, a living enemy, or a thrown item that can
 * hurt comes within an eighth of the game area's width. An animal that shows the Hit animation is
 * dropped from the group. The group counts as finished when every animal left in it shows Hit.
 */
using Microsoft.Xna.Framework.Input.Touch;
using Cocos2D;
using Microsoft.Xna.Framework;

namespace SyteVik
{
    public class AnimalAI : NonEnemyAIBase
    {
        public AnimalAI(CNLevel levelLayer) : base(levelLayer)
        {
        }

        public override void Update(float time)
        {
            for (int i = 0; i < Members.Count; i++)
            {
                var animal = (CNAnimalSprite)Members[i];

                // A hit animal is removed only from this group's list, not from the scene; i--
                // keeps the next animal from being skipped after the shift.
                if (animal.CurrentAnimation == ItemAnimations.Hit)
                {
                    Members.RemoveAt(i);
                    i--;
                    continue;
                }

                if (animal.CurrentAnimation == ItemAnimations.Idle)
                {
                    animal.ProceedWithAnimation();
                }

                // Running animals are not checked again, though RunAway can be called several
                // times in one frame when more than one threat is in range.
                if (animal.CurrentAnimation != ItemAnimations.Run)
                {
                    foreach (var player in AI.Players)
					{
						// The threshold is GameAreaSize.Width / 8, so a width of 1280 gives 160.
						if (player.CurrentPlayerAction != PlayerActions.Death && CCPoint.Distance(animal.Position, player.RealPosition) < General.GameAreaSize.Width / 8)
                        {
                            animal.RunAway();
                        }
                        else
						{
							foreach (CNThrowItem t in player.ThrownItems)
							{
								if (t.CanHurt && CCPoint.Distance(animal.Position, t.Position) < General.GameAreaSize.Width / 8)
								{
									animal.RunAway();
								}
							}
						}                        
                    }

                    foreach (var aiBase in AI.Members)
                    {
                        if ((aiBase is EnemyAIBase) == false)
                        {
                            continue;
                        }

                        foreach (CNEnemySpriteBase enemy in aiBase.Members)
                        {
                            if (enemy.CurrentAction != EnemyActions.Death && CCPoint.Distance(animal.Position, enemy.RealPosition) < General.GameAreaSize.Width / 8)
                            {
                                animal.RunAway();
                            }
                            else
							{
								foreach (CNThrowItem t in enemy.ThrownItems)
								{
									if (t.CanHurt && CCPoint.Distance(animal.Position, t.Position) < General.GameAreaSize.Width / 8)
									{
										animal.RunAway();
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
                // Hit animals are removed in Update, so this reads whatever is left; an empty
                // group counts as finished.
                hasFinished = ((CNAnimalSprite)item).CurrentAnimation == ItemAnimations.Hit;

                if (hasFinished == false)
                {
                    break;
                }
            }

            return hasFinished;
        }
    }
}
