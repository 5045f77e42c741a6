/*
 * Drives horse enemies while they idle or walk, and hands every other action to the base enemy AI.
 * Each frame the horse aims at a point on its ring around the target player, turned by its target
 * angle. If that point touches the border it asks for a new angle; otherwise it plans a path,
 * walks in or out to the ring, then follows waypoints. Random rolls, made only by the AI decider,
 * add the horse to the target player's shared attack and angle-change lists. Nothing runs after
 * the switch, so each break ends the horse's work for the frame.
 */
using System.Linq;
using Cocos2D;
using SyteVik;
using SyteVik.PathFinding;

namespace SyteVik
{
    /// <summary>
    /// Class responsible of controlling horse AI
    /// </summary>
    public class HorseAI : EnemyAIBase
    {
        /// <summary>
        /// Constructor for controlling horse AI
        /// </summary>
        /// <param name="levelLayer">Current level layer</param>
        public HorseAI (CNLevel levelLayer)
            : base (levelLayer)
        {

        }

        /// <summary>
        /// Per frame update method to control decision of horse's
        /// AI.
        /// </summary>
        /// <param name="enemy">Current enemy character</param>
        /// <param name="time">Game ticking time</param>
        /// <param name="random">Game wide random number
        /// generator object, which keeps the correct random number
        /// order.</param>
        protected override void UpdateEnemy (
            CNEnemySpriteBase enemy, float time, CCFastRandom random)
        {
            // Idle and Walk get the horse logic below; all other actions fall to the default case.
            switch (enemy.CurrentAction) {
                case EnemyActions.Idle:
                case EnemyActions.Walk:
                    // Get distance between enemy and it's target enemy
                    float distance = CCPoint.Distance (
                        enemy.TargetPlayer.RealPosition, enemy.RealPosition);

                    // If the unit is in dead zone
                    if (CheckCommonEnemyIdleAndWalkAI (enemy, time, random,
                            distance)) {
                    // When the shared idle/walk check returns true, the rest of the horse logic is
                    // skipped this frame.
                    break;
                    }

                    // Get distance from target ring
                    float targetRingDistance = enemy.GetTargetRingDistance (
                        enemy.TargetRingNo);
                    // Rotate point to an angle around target player, to reach it
                    CCPoint targetPos = RotateAroundPoint (
                        enemy.TargetPlayer.RealPosition +
                        new CCPoint (0, targetRingDistance),
                        enemy.TargetPlayer.RealPosition,
                        enemy.TargetAngle);

                    // Check if it goes outside border
                    CollisionResult borderDetail =
                        MyLevelLayer.CheckBorderCollision (targetPos,
                        CCPoint.Zero, false,
                        enemy is CNLevelEndBossBase);

                    // The target point is the player position moved up by the ring distance and
                    // rotated by TargetAngle around the player. The border check's last argument
                    // is true only for end bosses.
                    if (borderDetail.Collided) {
                        // Authorized player controls events
                        if (Settings.IsAIDecider ()) {
                            // Only the decider queues the angle change, which the shared player
                            // state applies later.
                            AI.PlayerAIStates [
                                enemy.TargetPlayer].
                                    EnemiesToChangeTargetAngle.
                                        Add (enemy);
                        }

                        // Unlike the queueing, this idle step runs on every client, so a walking
                        // horse stops at a border point even without a new angle.
                        if (enemy.CurrentAction == EnemyActions.Walk) {
                            enemy.IdleItem ();
                        }
                    } else {
                        // The path is rebuilt only when the target point has moved since the last
                        // plan, so a fixed target is not re-planned each frame.
                        if (targetPos != enemy.TargetLastPosition) {
                            // Node 1 becomes the immediate target and nodes 2 to Count-2 are
                            // queued. For a five-node path a..e, TargetPosition is b,
                            // NextTargetPaths holds c and d, and e is not queued; with one node or
                            // none the horse heads straight for targetPos.
                            StackList<int> path =
                                AI.PathFinding.calculatePath (
                                enemy.RealPosition, targetPos,
                                MyLevelLayer.GetVisibleScreenRect ());

                            // Get next pos from path or direct pos if there is no path
                            enemy.TargetPosition =
                                path.Count > 1 ?
                                AI.PathFinding.walkgraph.nodes [path [1]].pos :
                                    targetPos;
                            enemy.TargetLastPosition = targetPos;
                            enemy.NextTargetPaths.Clear ();

                            for (int i = 2; i < path.Count - 1; i++) {
                                enemy.NextTargetPaths.Add (AI.PathFinding.walkgraph.nodes [path [i]].pos);
                            }
                        }

                        // Radial walk: the horse moves in while farther than the ring with
                        // destination Close, or out while nearer with destination Away.
                        if (CCPoint.Distance (enemy.TargetPosition,
                            enemy.RealPosition) != 0f &&
                        (enemy.CurrentAction == EnemyActions.Idle ||
                        enemy.CurrentAction == EnemyActions.Walk) &&
                        ((distance > targetRingDistance &&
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
                                // The third argument is true when the destination point lies
                                // farther from the player than the horse does now. A true result
                                // means the walk goes on next frame.
                                break;
                            }

                            // Assign destination.
                            enemy.WalkDestination = WalkDestinations.Rotate;
                            // Once the walk step reports done, the destination becomes Rotate and
                            // the horse waits for the next frame.
                            break;
                        }
                        // Calculate current angle
                        enemy.CalculateCurrentAngle ();

                        // Don't do the following if attacking
                        if (enemy.CurrentAction == EnemyActions.Walk) {
                            // If animals side angle does not fit movement angle
                            // try rotate to make it face towards enemy
                            if (enemy.CurrentAngle >
                                enemy.TargetAngle + 5f ||
                                enemy.CurrentAngle <
                                enemy.TargetAngle - 5f) {
                                // The heading is treated as off when CurrentAngle is more than 5
                                // degrees from TargetAngle; with TargetAngle 90, an angle of 96
                                // counts but 94 does not.
                                if (!UpdateWalkAction (
                                    enemy, time, false)) {
                                    // Finishing a walk step pops the next waypoint, and the horse
                                    // goes idle once the queue is empty.
                                    if (enemy.NextTargetPaths.Count >
                                        0) {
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
                                    60f + 10f *
                                    Settings.DifficultyRatio) {
                                    // random.Next(100) returns 0 to 99, so with DifficultyRatio 0
                                    // the roll passes for 61 to 99, a 39% chance; with ratio 1 it
                                    // falls to 29%.
                                    AI.PlayerAIStates [enemy.TargetPlayer].EnemiesCanAttack.Add (enemy);
                                }
                                // The attack-request step and the rest of the frame are skipped
                                // while the horse walks with its angle off.
                                break;
                            }
                        }
                        // Update next move timer
                        enemy.NextActionCounter -= time;

                        // Never set it below 0
                        if (enemy.NextActionCounter <= 0f) {
                            // Clamping to exactly zero lets the checks below test the counter with
                            // == 0f.
                            enemy.NextActionCounter = 0f;
                        }

                        // Maybe do an attack
                        if (Settings.IsAIDecider () &&
                            enemy.NextActionCounter == 0f &&
                            enemy.TargetRingNo == 1 &&
                            distance <= targetRingDistance * 2.5f &&
                            random.Next (100) >
                            60f + 10f *
                            Settings.DifficultyRatio) {
                            // An attack also needs ring 1 and a distance within 2.5 ring
                            // distances; with a ring distance of 40 the horse must be within 100.
                            AI.PlayerAIStates [enemy.TargetPlayer].EnemiesCanAttack.Add (enemy);
                        }

                        // Set next action counter if width is full.
                        if (Settings.IsAIDecider () &&
                            enemy.CurrentAction == EnemyActions.Walk &&
                            enemy.NextActionCounter == 0f) {
                            // The new wait is drawn from 0 up to 4 seconds. The horse was just
                            // checked to be walking, so the idle call below follows.
                            enemy.NextActionCounter = (float)random.NextDouble () *
                                4f;

                            // If idle cancel action counter
                            if (enemy.CurrentAction !=
                                EnemyActions.Idle) {
                                enemy.IdleItem ();
                            }
                        }

                        // Change target angle
                        if (Settings.IsAIDecider () &&
                            random.Next (100) >
                            85f + 5f *
                            Settings.DifficultyRatio) {
                            // With DifficultyRatio 0 the roll passes for 86 to 99, a 14% chance
                            // per frame.
                            AI.PlayerAIStates [enemy.TargetPlayer].EnemiesToChangeTargetAngle.Add (enemy);

                            // A horse beyond the ring that was heading Away is turned Close, and
                            // one inside the ring heading Close is turned Away, so the next radial
                            // walk goes back toward the ring.
                            if (distance > targetRingDistance &&
                                enemy.WalkDestination ==
                                WalkDestinations.Away) {
                                enemy.WalkDestination =
                                    WalkDestinations.Close;
                                break;
                            } else
                                if (distance < targetRingDistance &&
                                    enemy.WalkDestination ==
                                    WalkDestinations.Close) {
                                enemy.WalkDestination =
                                    WalkDestinations.Away;
                                break;
                            }
                        } else {
                            // If not walking idle
                            if (enemy.CurrentAction !=
                                EnemyActions.Idle) {
                                enemy.IdleItem ();
                                break;
                            }

                            // The facing direction is taken from the vector from horse to player.
                            ItemDirections dir =
                                enemy.GetDirectionFromRatio (
                                    enemy.TargetPlayer.RealPosition -
                                    enemy.RealPosition, false);

                            // Check direction state.
                            if (enemy.Direction != dir) {
                                // A facing mismatch calls IdleItem, not SetDirection.
                                enemy.IdleItem ();
                                break;
                            }
                        }
                    }
                    break;
                default:
                    // Attack, jump and other actions use the base enemy behaviour unchanged.
                    base.UpdateEnemy (enemy, time, random);
                    break;
            }
        }
    }
}
