using Cocos2D;
using System.Linq;
using SyteVik.PathFinding;

namespace SyteVik
{
    /// <summary>
    /// Class responsible of controlling giant dragon AI
    /// </summary>
    class GiantDragonAI : EnemyAIBase
    {

        /// <summary>
        /// Constructor for controlling giant dragon AI
        /// </summary>
        /// <param name="levelLayer">Current level layer</param>
        public GiantDragonAI (CNLevel levelLayer)
            : base (levelLayer)
        {

        }

        /// <summary>
        /// Per frame update method to control decision of giant dragon
        /// AI.
        /// </summary>
        /// <param name="enemy">Current enemy character</param>
        /// <param name="time">Game ticking time</param>
        /// <param name="random">Game wide random number
        /// generator object, which keeps the correct random number
        /// order.</param>
        protected override void UpdateEnemy (CNEnemySpriteBase enemy, float time, CCFastRandom random)
        {
            CNGiantDragonSprite giantDragon = (CNGiantDragonSprite)enemy;
            // Count down hover counters, do not countdown while jumping
            if (giantDragon.CurrentAction != EnemyActions.Jump) {
                giantDragon.HoverStateCounter -= time;
                if (giantDragon.HoverState == GiantDragonHoverStates.None) {
                    giantDragon.FlyByAttackCounter -= time;
                }
            }

            switch (giantDragon.CurrentAction) {
            // If on idle or walk they perform assignment of actions
            case EnemyActions.Idle:
            case EnemyActions.Walk:

                // Get distance between enemy and it's target enemy
                float distance = CCPoint.Distance (
                        giantDragon.TargetPlayer.RealPosition,
                        giantDragon.RealPosition);

                // If the unit is not in a dead zone
                if (!CheckCommonEnemyIdleAndWalkAI (enemy, time, random, distance)) {
                    // If  this is the authorized or host player
                    if (Settings.IsAIDecider ()) {
                        // Check if the giant dragon is hovering, and if
                        // it needs to unhover
                        if (giantDragon.HoverStateCounter <= 0f &&
                            (giantDragon.HoverState == GiantDragonHoverStates.None ||
                                giantDragon.HoverState == GiantDragonHoverStates.Hover)) {
                            giantDragon.ResetHoverStateCounter ();
                            giantDragon.ChangeHoverState ();
                            break;
                        } else {
                            // Fly by attack if needed
                            if (giantDragon.HoverState == GiantDragonHoverStates.None &&
                                giantDragon.FlyByAttackCounter <= 0f &&
                                giantDragon.HoverState == GiantDragonHoverStates.None) {
                                giantDragon.SetFlyByAttackCount ();
                                giantDragon.FlyByAttack ();
                                giantDragon.ResetFlyByAttackCounter ();
                                break;
                            } else {
                                // Should we perform an attack
                                if (random.Next (100) >
                                    95f + Settings.DifficultyRatio) {
                                    giantDragon.AttackItem ();
                                    break;
                                }
                            }
                        }
                    }
                    // Get distance from target ring
                    float targetRingDistance = giantDragon.GetTargetRingDistance (giantDragon.TargetRingNo);
                    // Calculate current angle
                    giantDragon.CalculateCurrentAngle ();
                    // Rotate point to an angle around target player,
                    // to reach it
                    CCPoint targetPos = RotateAroundPoint (
                        giantDragon.TargetPlayer.RealPosition + new CCPoint (0, targetRingDistance),
                        giantDragon.TargetPlayer.RealPosition,
                        giantDragon.TargetAngle);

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
                            AI.PlayerAIStates [giantDragon.TargetPlayer].EnemiesToChangeTargetAngle.Add (enemy);
                            if (giantDragon.CurrentAction == EnemyActions.Walk) {
                                giantDragon.IdleItem ();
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
                                    AI.PathFinding.walkgraph.nodes [path [1]].pos : targetPos;
                            enemy.TargetLastPosition = targetPos;
                            enemy.NextTargetPaths.Clear ();

                            for (int i = 2; i < path.Count - 1; i++) {
                                enemy.NextTargetPaths.Add (AI.PathFinding.walkgraph.nodes [path [i]].pos);
                            }
                        }

                        if (CCPoint.Distance (giantDragon.TargetPosition, giantDragon.RealPosition) !=
                            0f &&
                            ((distance > targetRingDistance &&
                                giantDragon.WalkDestination ==
                                    WalkDestinations.Close) ||
                                (distance < targetRingDistance &&
                                giantDragon.WalkDestination ==
                                WalkDestinations.Away))) {

                            // Determine how is the destination point
                            float destinationDistance =
                                CCPoint.Distance (giantDragon.TargetPosition,
                                giantDragon.TargetPlayer.RealPosition);

                            // Update enemy in walking state
                            if (UpdateWalkAction (enemy, time, distance < destinationDistance)) {
                                break;
                            }

                            // Assign destination.
                            giantDragon.WalkDestination = WalkDestinations.Rotate;
                            break;
                        }

                        switch (giantDragon.WalkDestination) {

                            case WalkDestinations.Close:
                            case WalkDestinations.Away:
                                    giantDragon.WalkDestination =
                                                    WalkDestinations.Rotate;
                            break;
                        }

                        if (giantDragon.CurrentAction == EnemyActions.Walk) {
                            // If animals side angle does not fit movement angle
                            // try rotate to make it face towards enemy
                            if (giantDragon.CurrentAngle >
                                giantDragon.TargetAngle + 5f ||
                                giantDragon.CurrentAngle <
                                giantDragon.TargetAngle - 5f) {
                                if (giantDragon.WalkDestination ==
                                    WalkDestinations.Rotate &&
                                    !UpdateRotateAction (enemy, time)) {
                                    giantDragon.WalkDestination =
                                        WalkDestinations.Direct;
                                } else
                                    if (giantDragon.WalkDestination ==
                                        WalkDestinations.Direct &&
                                        !UpdateWalkAction (
                                            enemy, time, false)) {
                                        if (enemy.NextTargetPaths.Count > 0) {
                                            enemy.TargetPosition =
                                                enemy.NextTargetPaths [0];
                                            enemy.NextTargetPaths.RemoveAt (0);
                                        } else {
                                            enemy.IdleItem ();
                                        }
                                }

                                // Only allow attack request if next enemy path is clear
                                if (enemy.NextTargetPaths.Count == 0 &&
                                    Settings.IsAIDecider () &&
                                        random.Next (100) >
                                        (giantDragon.HoverState ==
                                        GiantDragonHoverStates.Hover ?
                                         50 :
                                         95) + 2f * Settings.DifficultyRatio) {
                                    AI.PlayerAIStates [giantDragon.TargetPlayer].EnemiesCanAttack.Add (giantDragon);
                                }

                                break;
                            }
                        }

                        // Update next move timer
                        giantDragon.NextActionCounter -= time;

                        // Never set it below 0
                        if (giantDragon.NextActionCounter <= 0f) {
                            giantDragon.NextActionCounter = 0f;
                        }

                    // Set next action counter if width is full.
                    if (giantDragon.CurrentAction == EnemyActions.Walk &&
                        giantDragon.NextActionCounter == 0f) {
                        giantDragon.NextActionCounter = (float)random.NextDouble () *
                            (2f + Settings.DifficultyRatio);
                    }

                        // Maybe do an attack
                        if (Settings.IsAIDecider () &&
                            giantDragon.NextActionCounter == 0f &&
                            random.Next (100) >
                            (giantDragon.HoverState ==
                                GiantDragonHoverStates.Hover ? 25 : 50) +
                            15f * Settings.DifficultyRatio) {
                            AI.PlayerAIStates [giantDragon.TargetPlayer].EnemiesCanAttack.Add (enemy);
                            break;
                        }

                        // Change target angle
                        if (Settings.IsAIDecider () &&
                            random.Next (100) > 95f +
                            Settings.DifficultyRatio) {
                            AI.PlayerAIStates [giantDragon.TargetPlayer].EnemiesToChangeTargetAngle.Add (enemy);

                            if (distance > targetRingDistance &&
                                giantDragon.WalkDestination ==
                                    WalkDestinations.Away) {
                                giantDragon.WalkDestination =
                                    WalkDestinations.Close;
                                break;
                            } else
                                if (distance < targetRingDistance &&
                                giantDragon.WalkDestination ==
                                    WalkDestinations.Close) {
                                    giantDragon.WalkDestination =
                                    WalkDestinations.Away;
                            }
                            break;
                        }

                        // If not walking idle
                        if (giantDragon.CurrentAction != EnemyActions.Idle) {
                            giantDragon.IdleItem ();
                            break;
                        }

                        ItemDirections dir = giantDragon.GetDirectionFromRatio (
                            giantDragon.TargetPlayer.RealPosition -
                            giantDragon.RealPosition, false);

                    // Check direction state.
                    if (giantDragon.Direction != dir) {
                            giantDragon.SetDirection (dir);
                        }

                    }
                }
                    break;
                case EnemyActions.Attack:
                case EnemyActions.Jump:
                    // Count down hover state counter
                    if (giantDragon.HoverState == GiantDragonHoverStates.Hover) {
                        giantDragon.HoverStateCounter -= time;
                    }

                    // Maybe update hit or other events of attack
                    giantDragon.UpdateAttackState (time);
                    AI.PlayerAIStates [giantDragon.TargetPlayer].EnemiesCurrentlyAttack.Add (enemy);
                        break;
                    }

            // Update thrown items if any
            if (giantDragon.ThrownItems.Count > 0) {
                giantDragon.UpdateThrownItems ();
            }

            // Register current position for determining others AI nexts step.
            if (giantDragon.CurrentAction != EnemyActions.Death) {
                    AI.PlayerAIStates [giantDragon.TargetPlayer].EnemyTargetRings[giantDragon.TargetRingNo].Add (enemy);
                }
            }
        }
}
