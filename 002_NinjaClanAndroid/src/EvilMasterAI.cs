/*
 * Drives the boss enemy's behaviour. While idle or walking, the deciding peer checks for nearby
 * threats and runs two countdowns held on the sprite, one for enemy waves and one for lightning
 * attacks; it may also start the master's transport. The master then circles its target player
 * like other enemies, but starts attacks itself instead of only being offered for one. In the
 * Custom1 action, the total enemy count is compared between frames and the next wave is called
 * when it drops to one.
 */
using Cocos2D;

namespace SyteVik
{
    internal class EvilMasterAI : EnemyAIBase
    {
        /// <summary>
        /// Total enemy count seen in the previous Custom1 frame. It starts at 0, so the first such
        /// frame cannot call a wave.
        /// </summary>
        private int MyLastEnemyCount;

        public EvilMasterAI(CNLevel levelLayer) : base(levelLayer)
        {
        }

        /// <summary>
        /// Unlike the base version, this does not check TargetPlayer; it relies on the base Update
        /// calling it only for enemies that have one. It adds the master to EnemyTargetRings only
        /// through the default branch.
        /// </summary>
        protected override void UpdateEnemy(CNEnemySpriteBase enemy, float time, CCFastRandom random)
        {
            var evilMaster = (CNEvilMasterSprite)enemy;

            switch (enemy.CurrentAction)
            {
                case EnemyActions.Idle:
                case EnemyActions.Walk:
                    {
                        var playerDistance = CCPoint.Distance(evilMaster.TargetPlayer.RealPosition, evilMaster.RealPosition);

                        if (this.CheckCommonEnemyIdleAndWalkAI(enemy, time, random, playerDistance))
                        {
                            break;
                        }

                        if (Settings.IsAIDecider())
                        {
                            // The threat scan matches the ninja AI: an attacking or jump-attacking
                            // player, or a thrown item, within the master's height in its facing
                            // direction.
                            var isThereOpponent = false;

                            foreach (var player in AI.Players)
                            {
                                if ((player.CurrentPlayerAction == PlayerActions.Attack || player.CurrentPlayerAction == PlayerActions.JumpAttack) && CCPoint.Distance(player.RealPosition, enemy.RealPosition) < enemy.ContentSize.Height && enemy.CheckOpponentInFacingDirection(enemy.RealPosition, player.RealPosition))
                                {
                                    isThereOpponent = true;
                                    break;
                                }

                                foreach (var thrownItem in player.ThrownItems)
                                {
                                    if (CCPoint.Distance(thrownItem.Position, enemy.RealPosition) < enemy.ContentSize.Height && enemy.CheckOpponentInFacingDirection(enemy.RealPosition, thrownItem.Position))
                                    {
                                        isThereOpponent = true;
                                        break;
                                    }
                                }

                                if (isThereOpponent)
                                {
                                    break;
                                }
                            }

                            // When the wave countdown runs out it is always reset. A wave is
                            // prepared either when few enemies are active, or by a 14 percent roll
                            // at DifficultyRatio 0. Few means at most 1 plus the player count,
                            // plus 1 more with ExtraEnemy, so 3 for two players without it.
                            evilMaster.EnemyWaveCounter = evilMaster.EnemyWaveCounter - time;

                            if (evilMaster.EnemyWaveCounter <= 0f)
                            {
                                if ((AI.GetEnemyCount(true) <= (1 + AI.Players.Count + (Settings.ExtraEnemy ? 1 : 0))) || (random.Next(100) > (85f + Settings.DifficultyRatio * 5)))
                                {
                                    evilMaster.PrepareEnemyWave();
                                }

                                evilMaster.ResetEnemyWaveCounter();
                            }

                            // A threat starts a transport with a 19 percent chance at
                            // DifficultyRatio 0, which ends the frame. Otherwise the lightning
                            // countdown runs, also while a threat is present, and the lightning
                            // attack fired when it expires ends the frame.
                            if (isThereOpponent && (random.Next(100) > 80f + Settings.DifficultyRatio * 7))
                            {
                                evilMaster.BeginTransportEvilMaster();

                                break;
                            }
                            else
                            {
                                evilMaster.LightningAttackCounter = evilMaster.LightningAttackCounter - time;

                                if (evilMaster.LightningAttackCounter <= 0f)
                                {
                                    evilMaster.LightningAttack();
                                    evilMaster.ResetLightningAttackCounter();

                                    break;
                                }
                            }
                        }

                        var distanceToTarget = enemy.GetTargetRingDistance(enemy.TargetRingNo);

                        // Unlike the base, CurrentAngle is refreshed before the ring spot is
                        // computed. A spot inside a border just ends the frame, with no request
                        // for a new angle and no idling.
                        enemy.CalculateCurrentAngle();

                        var newPosition = this.RotateAroundPoint(enemy.TargetPlayer.RealPosition + new CCPoint(0, distanceToTarget), enemy.TargetPlayer.RealPosition, enemy.TargetAngle);

                        if (this.MyLevelLayer.CheckBorderCollision(newPosition, CCPoint.Zero, false, true).Collided)
                        {
                            break;
                        }

                        // Path handling matches the base: node 1 becomes the current target and
                        // nodes 2 to Count-2 are queued.
                        if (newPosition != enemy.TargetLastPosition)
                        {
                            var path = AI.PathFinding.calculatePath(enemy.RealPosition, newPosition, this.MyLevelLayer.GetVisibleScreenRect());

                            enemy.TargetPosition = path.Count > 1 ? AI.PathFinding.walkgraph.nodes[path[1]].pos : newPosition;
                            enemy.TargetLastPosition = newPosition;
                            enemy.NextTargetPaths.Clear();

                            for (var i = 2; i < path.Count - 1; i++)
                            {
                                enemy.NextTargetPaths.Add(AI.PathFinding.walkgraph.nodes[path[i]].pos);
                            }
                        }

                        // Close and Away moves work as in the base. The master walks to the
                        // waypoint until it crosses the ring radius, reversed when the player is
                        // nearer than the waypoint.
                        if (CCPoint.Distance(enemy.TargetPosition, enemy.RealPosition) != 0f)
                        {
                            if ((playerDistance > distanceToTarget && enemy.WalkDestination == WalkDestinations.Close) || (playerDistance < distanceToTarget && enemy.WalkDestination == WalkDestinations.Away))
                            {
                                var targetDistance = CCPoint.Distance(enemy.TargetPosition, enemy.TargetPlayer.RealPosition);

                                if (!this.UpdateWalkAction(enemy, time, playerDistance < targetDistance))
                                {
                                    enemy.WalkDestination = WalkDestinations.Rotate;
                                }

                                break;
                            }
                        }

                        if (enemy.WalkDestination == WalkDestinations.Close || enemy.WalkDestination == WalkDestinations.Away)
                        {
                            enemy.WalkDestination = WalkDestinations.Rotate;
                        }

                        // Outside the angle margin, a walking master circles or walks waypoints.
                        // Afterwards, with no waypoints left and on ring 1, it starts its own
                        // attack with a 4 percent chance at DifficultyRatio 0 and is listed as a
                        // current attacker. There is no distance limit here.
                        if (enemy.CurrentAction == EnemyActions.Walk && (enemy.CurrentAngle > enemy.TargetAngle + MyRotationAngleMargin || enemy.CurrentAngle < enemy.TargetAngle - MyRotationAngleMargin))
                        {
                            if (enemy.WalkDestination == WalkDestinations.Rotate)
                            {
                                if (!this.UpdateRotateAction(enemy, time))
                                {
                                    enemy.WalkDestination = WalkDestinations.Direct;
                                }
                            }
                            else if (enemy.WalkDestination == WalkDestinations.Direct)
                            {
                                if (!this.UpdateWalkAction(enemy, time))
                                {
                                    if (enemy.NextTargetPaths.Count > 0)
                                    {
                                        enemy.TargetPosition = enemy.NextTargetPaths[0];
                                        enemy.NextTargetPaths.RemoveAt(0);
                                    }
                                    else
                                    {
                                        enemy.IdleItem();
                                    }
                                }
                            }

                            if (enemy.NextTargetPaths.Count == 0 && Settings.IsAIDecider() && enemy.TargetRingNo == 1 && random.Next(100) > 95f + 2f * Settings.DifficultyRatio)
                            {
                                evilMaster.AttackItem();
                                AI.PlayerAIStates[evilMaster.TargetPlayer].EnemiesCurrentlyAttack.Add(evilMaster);
                            }
                        }
                        else
                        {
                            // This countdown runs only within the margin or when the master is not
                            // walking. Unlike the base, the reset of a walking master is not
                            // limited to the deciding peer.
                            enemy.NextActionCounter = enemy.NextActionCounter - time;

                            if (enemy.NextActionCounter <= 0)
                            {
                                enemy.NextActionCounter = 0;
                            }

                            if (enemy.CurrentAction == EnemyActions.Walk && enemy.NextActionCounter == 0)
                            {
                                enemy.NextActionCounter = (float)random.NextDouble() * 4;

                                if (enemy.CurrentAction != EnemyActions.Idle)
                                {
                                    enemy.IdleItem();
                                }
                            }

                            // A ring 1 master with no wait left is offered for an attack with a 39
                            // percent chance at DifficultyRatio 0, without the base's distance
                            // limit. Otherwise a 2 percent roll (98 or 99) asks for a new angle
                            // and corrects a pending Close or Away to the side of the ring the
                            // master is on.
                            if (Settings.IsAIDecider() && enemy.NextActionCounter == 0 && enemy.TargetRingNo == 1 && random.Next(100) > 60f + 15f * Settings.DifficultyRatio)
                            {
                                AI.PlayerAIStates[enemy.TargetPlayer].EnemiesCanAttack.Add(enemy);
                            }
                            else if (Settings.IsAIDecider() && random.Next(100) > 97)
                            {
                                AI.PlayerAIStates[enemy.TargetPlayer].EnemiesToChangeTargetAngle.Add(enemy);

                                if (playerDistance > distanceToTarget && enemy.WalkDestination == WalkDestinations.Away)
                                {
                                    enemy.WalkDestination = WalkDestinations.Close;
                                }
                                else if (playerDistance < distanceToTarget && enemy.WalkDestination == WalkDestinations.Close)
                                {
                                    enemy.WalkDestination = WalkDestinations.Away;
                                }
                            }
                            else
                            {
                                if (enemy.CurrentAction != EnemyActions.Idle)
                                {
                                    enemy.IdleItem();
                                    break;
                                }

                                // An idle master turns to face the player with SetDirection,
                                // instead of being idled again.
                                var newPlayerDirection = enemy.GetDirectionFromRatio(enemy.TargetPlayer.RealPosition - enemy.RealPosition, false);

                                if (enemy.Direction != newPlayerDirection)
                                {
                                    enemy.SetDirection(newPlayerDirection);
                                }
                            }
                        }
                    }

                    break;

                case EnemyActions.Attack:
                    enemy.UpdateAttackState(time);
                    // The attacking master is listed as a current attacker on every peer, not only
                    // on the decider.
                    AI.PlayerAIStates[evilMaster.TargetPlayer].EnemiesCurrentlyAttack.Add(evilMaster);

                    break;

                // Action None gets no handling.
                case EnemyActions.None:
                    break;

                case EnemyActions.Custom1:
                    if (Settings.IsAIDecider())
                    {
                        // playerCount holds AI.GetEnemyCount(false), the count of all enemies.
                        // With scrolling not paused, a wave is called when the count fell since
                        // the previous Custom1 frame and is now exactly 1: 2 then 1 calls it, and
                        // 1 then 1 does not.
                        var playerCount = AI.GetEnemyCount(false);

                        if (!this.MyLevelLayer.PauseScroll && this.MyLastEnemyCount > playerCount && playerCount == 1)
                        {
                            evilMaster.CallNextEnemyWave();
                        }

                        this.MyLastEnemyCount = playerCount;
                    }

                    break;

                default:
                    base.UpdateEnemy(enemy, time, random);

                    break;
            }
        }
    }
}
