/*
 * Gives ninja enemies their own Idle, Walk and Block handling on top of the shared enemy AI. A
 * ninja on the ground or underground first runs the base movement and may switch walk state. Only
 * a ninja on the ground then watches for nearby attacks and thrown items, and answers with a block
 * or a sideways tumble. All other actions go to the base logic, and thrown items are advanced
 * every frame.
 */
using Cocos2D;
using System;

namespace SyteVik
{
    public class EnemyNinjaAI : EnemyAIBase
    {
        public EnemyNinjaAI(CNLevel levelLayer) : base(levelLayer)
        {
        }

        protected override void UpdateEnemy(CNEnemySpriteBase enemy, float time, CCFastRandom random)
        {
            switch (enemy.CurrentAction)
            {
                case EnemyActions.Idle:
                case EnemyActions.Walk:
                case EnemyActions.Block:
                    {
                        // A blocking ninja skips movement and only re-evaluates its block below.
                        var isBlocking = enemy.CurrentAction == EnemyActions.Block;

                        if (!isBlocking)
                        {
                            var enemyNinja = (CNEnemyNinjaSprite)enemy;

                            if (enemyNinja.WalkState == EnemyNinjaWalkStates.Ground || enemyNinja.WalkState == EnemyNinjaWalkStates.Underground)
                            {
                                base.UpdateEnemy(enemy, time, random);

                                if (Settings.IsAIDecider())
                                {
                                    // This distance is to the current waypoint, not to the player.
                                    // At DifficultyRatio 0, a ninja more than 2.5 SizeConstant
                                    // from it changes walk state with a 6 percent chance (94 to
                                    // 99). An underground ninja within one SizeConstant changes
                                    // state with a 5 percent chance (95 to 99).
                                    var distance = (enemy.TargetPosition - enemy.RealPosition).Length;

                                    if ((distance > General.SizeConstant * 2.5f && random.Next(100) > 93f + 2f * Settings.DifficultyRatio) || (enemyNinja.WalkState == EnemyNinjaWalkStates.Underground && distance < General.SizeConstant && random.Next(100) > 94f - 2f * Settings.DifficultyRatio))
                                    {
                                        enemyNinja.ChangeWalkState();
                                    }
                                }
                            }

                            // Any state other than Ground, Underground included, ends the frame
                            // before the threat check.
                            if (enemyNinja.WalkState != EnemyNinjaWalkStates.Ground)
                            {
                                break;
                            }
                        }

                        if (Settings.IsAIDecider())
                        {
                            var isThereOpponent = false;
                            var opponentPosition = CCPoint.Zero;

                            // Looks for the first threat within the ninja's height in the
                            // direction it faces: an attacking or jump-attacking player, or any
                            // thrown item of a player.
                            foreach (var player in AI.Players)
                            {
                                if ((player.CurrentPlayerAction == PlayerActions.Attack || player.CurrentPlayerAction == PlayerActions.JumpAttack) && CCPoint.Distance(player.RealPosition, enemy.RealPosition) < enemy.ContentSize.Height && enemy.CheckOpponentInFacingDirection(enemy.RealPosition, player.RealPosition))
                                {
                                    opponentPosition = player.RealPosition;
                                    isThereOpponent = true;
                                    break;
                                }

                                foreach (var thrownItem in player.ThrownItems)
                                {
                                    if (CCPoint.Distance(thrownItem.Position, enemy.RealPosition) < enemy.ContentSize.Height && enemy.CheckOpponentInFacingDirection(enemy.RealPosition, thrownItem.Position))
                                    {
                                        opponentPosition = thrownItem.Position;
                                        isThereOpponent = true;
                                        break;
                                    }
                                }

                                if (isThereOpponent)
                                {
                                    break;
                                }
                            }

                            // A threat starts a reaction with a 14 percent chance at
                            // DifficultyRatio 0, and a block with no threat left is always
                            // re-evaluated. Of the reactions to a threat, 39 percent are tumbles.
                            // The rest, and the case with no threat, call BlockItem with the
                            // threat flag.
                            if ((isThereOpponent && enemy.CurrentAction != EnemyActions.Block && random.Next(100) > 85f + Settings.DifficultyRatio * 5f) || (!isThereOpponent && enemy.CurrentAction == EnemyActions.Block))
                            {
                                if (isThereOpponent && random.Next(100) > 60f + Settings.DifficultyRatio * 5f)
                                {
                                    // The angle to the threat is converted so that 0 points up and
                                    // angles grow clockwise, then kept at or above 0. The tumble
                                    // direction adds an offset of 80 to 99 with a random sign.
                                    var angle = -1 * CCMathHelper.ToDegrees((float)Math.Atan2(opponentPosition.Y - enemy.RealPosition.Y, opponentPosition.X - enemy.RealPosition.X)) + 90;

                                    if (angle < 0)
                                    {
                                        angle += 360;
                                    }

                                    var vectorAngleRandom = (random.Next(100) > 50 ? 1 : -1) * (80 + random.Next(20));
                                    var tumbleVector = CCPoint.RotateByAngle(new CCPoint(1f, 0), CCPoint.Zero, angle + vectorAngleRandom);

                                    ((CNEnemyNinjaSprite)enemy).TumbleNinja(tumbleVector.X, tumbleVector.Y, true);
                                }
                                else
                                {
                                    enemy.BlockItem(isThereOpponent);
                                }
                            }
                        }
                    }

                    break;

                default:
                    base.UpdateEnemy(enemy, time, random);
                    break;
            }

            // Thrown items are updated whatever the action, Death included.
            if (enemy.ThrownItems.Count > 0)
            {
                enemy.UpdateThrownItems();
            }
        }
    }
}
