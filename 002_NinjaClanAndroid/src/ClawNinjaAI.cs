/*
 * Makes claw ninjas circle their target player. While idle or walking, unless the shared idle/walk
 * check takes over, the ninja computes a point on its target ring at its target angle and
 * path-finds there within the visible screen rect. It then walks toward that point or around the
 * player, and randomly registers itself in the player's AI.PlayerAIStates lists to attack or to
 * change angle. Enemy fields such as TargetLastPosition, NextTargetPaths, WalkDestination and
 * NextActionCounter carry this state between frames. All other actions fall through to base
 * UpdateEnemy.
 */
using System;
using Cocos2D;

namespace SyteVik
{
    public class ClawNinjaAI : EnemyAIBase
    {
        public ClawNinjaAI(CNLevel levelLayer) : base(levelLayer)
        {
        }

        #region Private

        #endregion

        #region "Base Overrides"

        protected override void UpdateEnemy(CNEnemySpriteBase enemy, float time, CCFastRandom random)
        {
            switch (enemy.CurrentAction)
            {
                case EnemyActions.Idle:
                case EnemyActions.Walk:
                    var TargetDistance = CCPoint.Distance(enemy.TargetPlayer.RealPosition, enemy.RealPosition);
                    // When the common check returns true, the rest of this frame's ninja logic is
                    // skipped, and base UpdateEnemy is not called.
                    if (!CheckCommonEnemyIdleAndWalkAI(enemy, time, random, TargetDistance))
                    {
                        var MyTargetRingDistance = enemy.GetTargetRingDistance(enemy.TargetRingNo);
                        // Before rotation, the point sits the ring distance straight above the
                        // player; RotateAroundPoint then turns it about the player by TargetAngle.
                        var targetPoint = RotateAroundPoint(
                            enemy.TargetPlayer.RealPosition + new CCPoint(0f, MyTargetRingDistance),
                            enemy.TargetPlayer.RealPosition, enemy.TargetAngle);

                        // The path is recomputed only when the ring point has moved since the last
                        // search.
                        if (targetPoint != enemy.TargetLastPosition)
                        {
                            var paths = AI.PathFinding.calculatePath(enemy.RealPosition, targetPoint,MyLevelLayer.GetVisibleScreenRect());
                            // Paths holds node indices. Entry 1 becomes the next target, and
                            // entries 2 to Count-2 are queued, so a five-entry path targets node 1
                            // and queues nodes 2 and 3. With one entry or none, the ninja heads
                            // straight for the ring point.
                            enemy.TargetPosition = paths.Count > 1 ? AI.PathFinding.walkgraph.nodes[paths[1]].pos : targetPoint;
                            enemy.TargetLastPosition = targetPoint;
                            enemy.NextTargetPaths.Clear();
                            for (int i = 2; i < paths.Count - 1; i++)
                            {
                                enemy.NextTargetPaths.Add(AI.PathFinding.walkgraph.nodes[paths[i]].pos);
                            }
                        }

                        if (CCPoint.Distance(enemy.TargetPosition, enemy.RealPosition) != 0f && (enemy.CurrentAction == EnemyActions.Idle || enemy.CurrentAction ==EnemyActions.Walk))
                        {
                            // The ninja walks in toward the ring when it is outside and has no
                            // destination, or out when it is inside and heading Away. The third
                            // argument is true when the target position lies farther from the
                            // player than the ninja does.
                            if ((TargetDistance > MyTargetRingDistance && enemy.WalkDestination == WalkDestinations.None) ||
                                (TargetDistance < MyTargetRingDistance && enemy.WalkDestination == WalkDestinations.Away))
                            {
                                var newTargetDistance = CCPoint.Distance(enemy.TargetPosition, enemy.TargetPlayer.RealPosition);
                                if (!UpdateWalkAction(enemy, time, TargetDistance < newTargetDistance))
                                {
                                    // If the walk step fails, the ninja switches to circling
                                    // around the player instead.
                                    enemy.WalkDestination = WalkDestinations.Rotate;
                                }

                                // With a ratio of 1, the roll must beat 70 before the attack
                                // checks run.
                                if (random.Next(100) > 60f + 10f * Settings.DifficultyRatio)
                                {
                                    AddToEnemiesCanAttack(enemy, TargetDistance, random, MyTargetRingDistance);
                                }
                                // Leaving the switch here skips the angle, counter and retargeting
                                // steps for this frame.
                                break;
                            }
                        }
                        enemy.CalculateCurrentAngle();
                        if (enemy.CurrentAction == EnemyActions.Walk)
                        {
                            // The ninja keeps walking only while its angle is more than 5 away
                            // from the target angle.
                            if (enemy.CurrentAngle > enemy.TargetAngle + 5f || enemy.CurrentAngle < enemy.TargetAngle - 5f)
                            {
                                if (!UpdateWalkAction(enemy, time, false))
                                {
                                    // When a step fails, the ninja moves on to the next queued
                                    // waypoint, or idles once the queue is empty.
                                    if(enemy.NextTargetPaths.Count > 0)
                                    {
                                        enemy.TargetPosition = enemy.NextTargetPaths[0];
                                        enemy.NextTargetPaths.RemoveAt(0);
                                    }
                                    else
                                        enemy.IdleItem();                                    
                                }
                                if (enemy.NextTargetPaths.Count == 0 && Settings.IsAIDecider() &&
                                    random.Next(100) > 60f + 10f*Settings.DifficultyRatio)
                                {
                                    AddToEnemiesCanAttack(enemy, TargetDistance, random, MyTargetRingDistance);
                                }
                                break;
                            }
                        }
                        // The counter stops at zero, so the exact check for 0f below can match.
                        enemy.NextActionCounter -= time;
                        if (enemy.NextActionCounter <= 0)
                        {
                            enemy.NextActionCounter = 0f;
                        }

                        AddToEnemiesCanAttack(enemy, TargetDistance, random, MyTargetRingDistance);


                        // A walking ninja whose counter has run out gets a new wait between 0 and
                        // 1 and goes idle.
                        if (Settings.IsAIDecider() && enemy.CurrentAction == EnemyActions.Walk && enemy.NextActionCounter == 0f)
                        {
                            enemy.NextActionCounter = (float)random.NextDouble();                                                        
                            if (enemy.CurrentAction != EnemyActions.Idle)
                                enemy.IdleItem();
                        }
                        // With a ratio of 1, a roll above 85 queues a new target angle.
                        // WalkDestination also changes: Away becomes Close outside the ring, and
                        // None becomes Away inside it.
                        if (Settings.IsAIDecider() && random.Next(100) > 75f + (10f * Settings.DifficultyRatio))
                        {
                            AI.PlayerAIStates[enemy.TargetPlayer].EnemiesToChangeTargetAngle.Add(enemy);

                            if (TargetDistance > MyTargetRingDistance && enemy.WalkDestination == WalkDestinations.Away)
                                enemy.WalkDestination = WalkDestinations.Close;
                            else if (TargetDistance < MyTargetRingDistance && enemy.WalkDestination == WalkDestinations.None)
                                enemy.WalkDestination = WalkDestinations.Away;

                        }else if(enemy.CurrentAction != EnemyActions.Idle)
                        {
                            enemy.IdleItem();
                        }
                    }
                    break;
                default:
                    base.UpdateEnemy(enemy, time, random);
                    break;
            }
        }

        #endregion

        #region "Private Methods"

        #region "Attack Timer"

        private void AddToEnemiesCanAttack(CNEnemySpriteBase enemy, float enemyDistance,
            CCFastRandom random, float MyTargetRingDistance)
        {
            // All four conditions must hold: this side decides AI, the distance is within 2.5 ring
            // distances (250 for a ring of 100), a roll beats 90 plus three times the ratio, and
            // the jump offsets differ by less than a quarter of General.SizeConstant.
            if (Settings.IsAIDecider() && enemyDistance <= MyTargetRingDistance * 2.5f &&
                random.Next(100) > 90f + (3f * Settings.DifficultyRatio) &&
                Math.Abs(enemy.JumpOffset - enemy.TargetPlayer.JumpOffset) < General.SizeConstant / 4f)
            {
                AI.PlayerAIStates[enemy.TargetPlayer].EnemiesCanAttack.Add(enemy);
            }
        }
        #endregion

        #endregion
    }
}
