using Cocos2D;
using System;
using System.Linq;
using SyteVik.PathFinding;

namespace SyteVik
{
    /// <summary>
    /// Class responsible of controlling giant spider AI
    /// </summary>
    public class GiantSpiderAI : EnemyAIBase
    {

        /// <summary>
        /// Constructor for controlling giant spider AI
        /// </summary>
        /// <param name="levelLayer">Current level layer</param>
        public GiantSpiderAI (CNLevel levelLayer) : base(
            levelLayer)
        {

        }

        /// <summary>
        /// Per frame update method to control decision of giant spider's
        /// AI.
        /// </summary>
        /// <param name="enemy">Current enemy character</param>
        /// <param name="time">Game ticking time</param>
        /// <param name="random">Game wide random number
        /// generator object, which keeps the correct random number
        /// order.</param>
        protected override void UpdateEnemy (CNEnemySpriteBase enemy,
            float time, CCFastRandom random)
        {
            CNGiantSpiderSprite giantSpider =
                (CNGiantSpiderSprite)enemy;

            // Countdown shout counter
            giantSpider.ShoutCounter -= time;
            // Countdown Jump attack counter too
            giantSpider.JumpAttackCounter -= time;

            switch (giantSpider.CurrentAction) {

            case EnemyActions.None:

                // Reset jump attack counter each time, if not paused
                if (!giantSpider.Paused) {
                    // Reset counter and set idle
                    giantSpider.ResetJumpAttackCounter ();
                    giantSpider.IdleItem ();
                }
                break;
                case EnemyActions.Idle:
                case EnemyActions.Walk:

                // Get distance between enemy and it's target enemy
                    float distance =
                        CCPoint.Distance (giantSpider.TargetPlayer.RealPosition,
                        giantSpider.RealPosition);

                // If the unit is in dead zone
                    if (CheckCommonEnemyIdleAndWalkAI (enemy, time, random,
                            distance)) {
                    break;
                    }

                // If  this is the authorized or host player
                    if (Settings.IsAIDecider ()) {

                        if (giantSpider.ShoutCounter <= 0f) {
                        // Allow total of 1 + player + maybe next player to have this
                        // enemy
                            int maxSpilitedHandleCount =
                                1 +
                                    AI.Players.Count +
                                    (Settings.ExtraEnemy ? 1 : 0);
                            if (AI.GetEnemyCount (false) <
                                maxSpilitedHandleCount ||
                                random.Next (100) >
                                75f + Settings.DifficultyRatio * 10f) {
                                giantSpider.ShoutSpider (false);
                                break;
                            }

                            // Don't stay on shout state too long. Retry after a certain time.
                            giantSpider.ShoutCounter += 1f;

                        }

                        if (giantSpider.JumpAttackCounter <= 0f) {
                            // If this is the authorized player let them
                            // decide.
                            if (!Settings.IsAIDecider ()) {
                                break;
                            }

                            giantSpider.SetJumpAttackCount ();
                            giantSpider.JumpAttack ();
                            giantSpider.ResetJumpAttackCounter ();
                            break;
                        } else {
                            // Should we perform an attack
                            if (random.Next (100) >
                                95f + Settings.DifficultyRatio) {
                                giantSpider.AttackItem ();
                                break;
                            }
                        }
                    }

                    // Get distance from target ring
                    float targetRingDistance = enemy.GetTargetRingDistance (enemy.TargetRingNo);
                // Calculate current angle
                    enemy.CalculateCurrentAngle ();
                // Rotate point to an angle around target player, to reach it
                    CCPoint targetPos = RotateAroundPoint (
                        enemy.TargetPlayer.RealPosition +
                        new CCPoint (0, targetRingDistance),
                        enemy.TargetPlayer.RealPosition,
                        enemy.TargetAngle);

                // Check if it goes outside border
                    CollisionResult borderDetail =
                        MyLevelLayer.CheckBorderCollision (targetPos,
                        CCPoint.Zero, false, true);

                // No need to check for walk unit collision because we
                // check proximity above

                    if (borderDetail.Collided) {
                    // Authorized player controls events
                        if (Settings.IsAIDecider () &&
                            random.Next (100) >
                            70f - Settings.DifficultyRatio * 10f) {
                            AI.PlayerAIStates [
                                enemy.TargetPlayer].
                                    EnemiesToChangeTargetAngle.
                                        Add (giantSpider);
                            if (enemy.CurrentAction == EnemyActions.Walk) {
                                enemy.IdleItem ();
                            }
                        }
                    } else {
                        if (targetPos != enemy.TargetLastPosition) {
                            StackList<int> path =
                                AI.PathFinding.calculatePath (
                                enemy.RealPosition, targetPos,
                                MyLevelLayer.GetVisibleScreenRect ());

                            // Get next pos from path or direct pos if there is no path
                            enemy.TargetPosition =
                                path.Count > 1 ?
                                    AI.PathFinding.walkgraph.nodes [path [1]].
                                    pos : targetPos;
                            enemy.TargetLastPosition = targetPos;
                            enemy.NextTargetPaths.Clear ();

                            for (int i = 2; i < path.Count - 1; i++) {
                                enemy.NextTargetPaths.Add (AI.PathFinding.walkgraph.nodes [path [i]].pos);
                            }
                        }

                        if (CCPoint.Distance (enemy.TargetPosition,
                            enemy.RealPosition) != 0f) {
                            if (((distance > targetRingDistance &&
                            enemy.WalkDestination == WalkDestinations.Close) ||
                            (distance < targetRingDistance &&
                            enemy.WalkDestination == WalkDestinations.Away))
                        ) {
                            // Determine how is the destination point
                                float destinationDistance =
                                    CCPoint.Distance (enemy.TargetPosition,
                                    enemy.TargetPlayer.RealPosition);

                            // Update enemy in walking state
                                if (UpdateWalkAction (enemy, time,
                                    distance < destinationDistance)) {
                                    break;
                                }

                            // Assign destination.
                                enemy.WalkDestination = WalkDestinations.Rotate;
                                break;
                            }
                        }

                        switch (enemy.WalkDestination) {

                        // If destination set.
                        case WalkDestinations.Close:
                        case WalkDestinations.Away:
                                enemy.WalkDestination =
                                        WalkDestinations.Rotate;
                            break;
                        }

                        if (enemy.CurrentAction ==
                                EnemyActions.Walk) {
                            // If animals side angle does not fit movement angle
                        // try rotate to make it face towards enemy
                            if (enemy.CurrentAngle >
                                enemy.TargetAngle + 5f ||
                                enemy.CurrentAngle <
                                enemy.TargetAngle - 5f) {
                                if (enemy.WalkDestination ==
                                    WalkDestinations.Rotate &&
                                    !UpdateRotateAction (enemy, time)) {
                                    enemy.WalkDestination =
                                        WalkDestinations.Direct;
                                } else
                                    if (enemy.WalkDestination ==
                                        WalkDestinations.Direct &&
                                        !UpdateWalkAction (
                                            enemy, time, false)) {
                                        if (enemy.NextTargetPaths.Count >
                                            0) {
                                            enemy.TargetPosition =
                                                enemy.
                                                    NextTargetPaths [0];
                                            enemy.NextTargetPaths.RemoveAt
                                                        (0);
                                        } else {
                                            enemy.IdleItem ();
                                        }
                                }

                            // Only allow attack request if next enemy path is clear
                            if (enemy.NextTargetPaths.Count == 0 &&
                                Settings.IsAIDecider () &&
                                random.Next (100) >
                                95f + 2f * Settings.DifficultyRatio) {
                                    AI.PlayerAIStates [giantSpider.TargetPlayer]
                                    .EnemiesCanAttack.
                                    Add (giantSpider);
                            }
                            break;
                        }
                    }

                // Update next move timer
                    enemy.NextActionCounter -= time;

                // Never set it below 0
                    if (enemy.NextActionCounter <= 0f) {
                        enemy.NextActionCounter = 0f;
                    }

                // Set next action counter if width is full.
                    if (enemy.CurrentAction == EnemyActions.Walk &&
                        enemy.NextActionCounter == 0f) {
                        enemy.NextActionCounter = (float)random.NextDouble () *
                                                (2f +
                                                Settings.DifficultyRatio);

                        // If idle cancel action counter
                        if (enemy.CurrentAction !=
                            EnemyActions.Idle) {
                            enemy.IdleItem ();
                        }
                    }

                    // Maybe do an attack
                    if (Settings.IsAIDecider () &&
                        enemy.NextActionCounter == 0f &&
                        random.Next (100) >
                        50f + 15f *
                        Settings.DifficultyRatio) {
                        AI.PlayerAIStates [giantSpider.TargetPlayer]
                            .EnemiesCanAttack.
                                Add (enemy);

                    } else {
                        // Change target angle
                        if (Settings.IsAIDecider () &&
                            random.Next (100) >= 95f +
                            Settings.DifficultyRatio) {

                            if (distance > targetRingDistance &&
                                enemy.WalkDestination ==
                                WalkDestinations.Away) {
                                enemy.WalkDestination =
                                    WalkDestinations.Close;
                            } else if (distance < targetRingDistance &&
                                enemy.WalkDestination ==
                                WalkDestinations.Close) {
                                enemy.WalkDestination =
                                    WalkDestinations.Away;
                            }

                        } else {
                            // If not walking idle
                            if (enemy.CurrentAction !=
                                EnemyActions.Idle) {
                                enemy.IdleItem ();
                            } else {
                                ItemDirections dir =
                                    enemy.GetDirectionFromRatio (
                                        enemy.TargetPlayer.RealPosition -
                                        enemy.RealPosition, false);

                            // Check direction state.
                                if (enemy.Direction != dir) {
                                    enemy.SetDirection (dir);
                                }
                            }
                        }
                    }
                    }

                    break;
                case EnemyActions.Attack:
                    // Maybe update hit or other events of attack
                    enemy.UpdateAttackState (time);

                    AI.PlayerAIStates [giantSpider.TargetPlayer]
                        .EnemiesCurrentlyAttack.Add (enemy);
                    break;
                case EnemyActions.Jump:

                    break;
            }

            // Update thrown items if any
            if (enemy.ThrownItems.Count > 0) {
                enemy.UpdateThrownItems ();
            }

            // Register current position for determining others AI nexts step.
            if (enemy.CurrentAction != EnemyActions.Death) {
                AI.PlayerAIStates [enemy.TargetPlayer].EnemyTargetRings [enemy.TargetRingNo].Add (enemy);
            }
        }

        /// <summary>
        /// Get direction closest to passed angle, since  we don't want
        /// the indirect direction we only include the main directions
        /// such as up, down, left and right in this function.
        /// </summary>
        /// <returns>Main direction closest to passed angle</returns>
        private ItemDirections GetClosestDirectionFromAngle (float angle)
        {
            float directionAngle = 0;
            float markerDistance = float.MaxValue;
            ItemDirections closestDirection = ItemDirections.Up;

            foreach (ItemDirections dir in Enum.GetValues(typeof(ItemDirections))) {
                if (dir != ItemDirections.None) {
                    directionAngle = Math.Abs (angle - (int)dir);
                    if (directionAngle < markerDistance) {
                        closestDirection = dir;
                        markerDistance = directionAngle;
                    }
                }
            }

            return closestDirection;
        }
    }
}
