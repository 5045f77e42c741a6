/*
 * Drives every enemy sprite in Members each frame. Update removes dead enemies, gives enemies
 * without a target a player through SetEnemyTarget, and hands the rest to UpdateEnemy, which
 * subclasses override. UpdateEnemy places each enemy on a ring around its target player and routes
 * it there with the path finder. It then circles toward its target angle with UpdateRotateAction
 * or walks waypoints with UpdateWalkAction, and both end in DoItemWalk's border check. Choices
 * such as attacking or changing angle are only queued into the target player's entry in
 * AI.PlayerAIStates, and most are made only when Settings.IsAIDecider() is true.
 */
using Cocos2D;
using SyteVik.PathFinding;
using System;
using System.Collections.Generic;

namespace SyteVik
{
    public class EnemyAIBase : AIBase
    {
        /// <summary>
        /// Tolerance in degrees. A walking enemy keeps turning toward its target angle only while
        /// CurrentAngle is more than this far from TargetAngle, so an enemy at 87 with target 90
        /// counts as arrived.
        /// </summary>
        protected const float MyRotationAngleMargin = 5f;

        public EnemyAIBase(CNLevel levelLayer) : base(levelLayer)
        {
        }

        /// <summary>
        /// Reports whether every member is in the Death action. An empty Members list returns true,
        /// and the first member that is not dead stops the scan.
        /// </summary>
        public override bool HasFinished()
        {
            var result = true;

            for (var i = 0; i < this.Members.Count; i++)
            {
                if (((CNEnemySpriteBase)this.Members[i]).CurrentAction != EnemyActions.Death)
                {
                    result = false;

                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true when no member is still in play. Members that are paused with action None
        /// are skipped, and any other member not in Death makes the result false; an empty list
        /// returns true.
        /// </summary>
        public bool HasActiveEnemies()
        {
            var result = true;

            for (var i = 0; i < this.Members.Count; i++)
            {
                var enemy = (CNEnemySpriteBase)this.Members[i];

                if (enemy.Paused && enemy.CurrentAction == EnemyActions.None)
                {
                    continue;
                }

                if (enemy.CurrentAction != EnemyActions.Death)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// With active true, counts only members that are neither dead nor paused with action None;
        /// with active false, counts every member, dead ones included. Example: three members, one
        /// dead and one paused with None, give 1 or 3.
        /// </summary>
        public int GetEnemyCount(bool active = true)
        {
            var result = 0;

            for (var i = 0; i < this.Members.Count; i++)
            {
                var enemy = (CNEnemySpriteBase)this.Members[i];

                if (active && ((enemy.Paused && enemy.CurrentAction == EnemyActions.None) || enemy.CurrentAction == EnemyActions.Death))
                {
                    continue;
                }

                result++;
            }

            return result;
        }

        /// <summary>
        /// A fresh CCFastRandom is seeded from General.GetRandomSeed each frame and passed down, so
        /// every random choice in this frame draws from that one sequence.
        /// </summary>
        public override void Update(float time)
        {
            var random = new CCFastRandom((int)General.GetRandomSeed());

            for (var i = 0; i < this.Members.Count; i++)
            {
                var item = (CNEnemySpriteBase)this.Members[i];

                if (!item.Paused)
                {
                    // A dead enemy gives back its place in the target player's CurrentEnemyCount
                    // before it leaves Members.
                    if (item.CurrentAction == EnemyActions.Death)
                    {
                        if (item.TargetPlayer != null)
                        {
                            AI.PlayerAIStates[item.TargetPlayer].CurrentEnemyCount--;
                        }

                        if (Settings.IsAIDecider())
                        {
                            AI.CheckPlayerEnemies();
                        }

                        // Removing shifts later members down one index, and stepping i back keeps
                        // the next member from being skipped. The rest of this iteration still
                        // uses the removed item.
                        this.Members.Remove(item);
                        i--;
                    }
                    else
                    {
                        // Only the deciding peer picks a target. On other peers an enemy without a
                        // target is left untouched here.
                        if (item.TargetPlayer == null && Settings.IsAIDecider())
                        {
                            SetEnemyTarget(item, random);
                        }

                        if (item.TargetPlayer != null)
                        {
                            UpdateEnemy(item, time, random);
                        }
                        else if (Settings.IsAIDecider() && item.CurrentAction != EnemyActions.Idle)
                        {
                            item.IdleItem();
                        }
                    }

                    // The boss border state is updated on every unpaused frame, including the
                    // frame in which a dead boss is removed.
                    if (item is CNLevelEndBossBase)
                    {
                        ((CNLevelEndBossBase)item).UpdateBorderState();
                    }
                }

                // Outside local play, at most one queued multiplayer event is handled per enemy
                // per frame, whether or not the enemy is paused. The event is removed and disposed
                // only when PreProcessMultiPlayerCommand returns true; a refused event stays at
                // the head, is retried next frame and holds back the events behind it.
                if (!Settings.IsLocalPlay())
                {
                    if (item.MultiPlayerEventDatas.Count > 0)
                    {
                        var multiplayerEventData = item.MultiPlayerEventDatas[0];

                        if (item.PreProcessMultiPlayerCommand(multiplayerEventData))
                        {
                            item.MultiPlayerEventDatas.RemoveAt(0);
                            multiplayerEventData.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Per-frame behaviour for one enemy that has a target. Idle and Walk run the movement and
        /// decision logic, and Attack advances the attack. At the end, any enemy that is not dead
        /// is listed in its ring on the target player's AI state; other actions only get that ring
        /// entry.
        /// </summary>
        protected virtual void UpdateEnemy(CNEnemySpriteBase enemy, float time, Cocos2D.CCFastRandom random)
        {
            if (enemy.TargetPlayer == null)
            {
                return;
            }

            switch (enemy.CurrentAction)
            {
                case EnemyActions.Idle:
                case EnemyActions.Walk:
                    {
                        var playerDistance = CCPoint.Distance(enemy.TargetPlayer.RealPosition, enemy.RealPosition);

                        // While a short reaction pause from CheckCommonEnemyIdleAndWalkAI is
                        // running, the enemy neither moves nor decides anything this frame.
                        if (this.CheckCommonEnemyIdleAndWalkAI(enemy, time, random, playerDistance))
                        {
                            break;
                        }

                        // The ring spot starts straight above the player at the ring radius and is
                        // turned by TargetAngle degrees. With radius 100, angle 90 puts it 100 to
                        // the right of the player and angle 180 puts it 100 below.
                        var distanceToTarget = enemy.GetTargetRingDistance(enemy.TargetRingNo);
                        var newPosition = this.RotateAroundPoint(enemy.TargetPlayer.RealPosition + new CCPoint(0, distanceToTarget), enemy.TargetPlayer.RealPosition, enemy.TargetAngle);
                        // A ring spot inside a border cannot be reached. The decider asks the
                        // player state for a new angle, and a walking enemy stops for this frame.
                        var collisionResult = this.MyLevelLayer.CheckBorderCollision(newPosition, CCPoint.Zero, false, enemy is CNLevelEndBossBase);

                        if (collisionResult.Collided)
                        {
                            if (Settings.IsAIDecider())
                            {
                                AI.PlayerAIStates[enemy.TargetPlayer].EnemiesToChangeTargetAngle.Add(enemy);
                            }

                            if (enemy.CurrentAction == EnemyActions.Walk)
                            {
                                enemy.IdleItem();
                            }

                            break;
                        }

                        // The path is recomputed only when the ring spot has moved. Node path[1]
                        // becomes TargetPosition, or the ring spot itself if the path has fewer
                        // than two nodes, and nodes 2 to Count-2 are queued. For a five-node path,
                        // node 1 is used now and nodes 2 and 3 are queued; path[0] and the final
                        // node are never used.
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

                        // Close and Away mean the enemy must first change its distance to the
                        // player. It walks toward TargetPosition while still on the wrong side of
                        // the ring radius. The walk is reversed when the player is nearer than the
                        // target, and UpdateWalkAction then passes a direction taken from the
                        // player's position. Once a step reaches the target or hits a border, the
                        // enemy switches to Rotate.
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

                        // Reaching the ring radius ends a Close or Away move, and circling takes
                        // over.
                        if (enemy.WalkDestination == WalkDestinations.Close || enemy.WalkDestination == WalkDestinations.Away)
                        {
                            enemy.WalkDestination = WalkDestinations.Rotate;
                        }

                        // CurrentAngle must be fresh here because the margin check below and
                        // UpdateRotateAction both compare it with TargetAngle.
                        enemy.CalculateCurrentAngle();

                        if (General.GameType == GameType.Main)
                        {
                            // In the main game, only a walking enemy outside the angle margin
                            // moves this frame. Rotate circles around the player until a step is
                            // blocked by a border. Direct then walks TargetPosition and each
                            // queued waypoint in turn, and idles when none is left. Either way the
                            // frame ends here, before the idle logic below.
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

                                // Random.Next(100) yields 0 to 99. With DifficultyRatio 0 this
                                // passes for 96 to 99, a 4 percent chance per frame; with ratio 1
                                // only 98 and 99 pass. Only ring 1 enemies within 2.5 ring radii
                                // and with no waypoints left can be offered for an attack.
                                if (enemy.NextTargetPaths.Count == 0 && Settings.IsAIDecider() && enemy.TargetRingNo == 1 && playerDistance <= distanceToTarget * 2.5f && random.Next(100) > 95f + 2f * Settings.DifficultyRatio)
                                {
                                    AI.PlayerAIStates[enemy.TargetPlayer].EnemiesCanAttack.Add(enemy);
                                }

                                break;
                            }
                        }
                        else if (General.GameType == GameType.DojoFight)
                        {

                            // Dojo fights skip circling. Each frame the enemy is offered for an
                            // attack with a 39 percent chance at DifficultyRatio 0 (61 to 99) and
                            // otherwise idles, so the idle logic below is never reached. Game
                            // types other than Main and DojoFight fall through to it.
                            if (random.Next(100) > 60f + Settings.DifficultyRatio * 15f)
                            {
                                AI.PlayerAIStates[enemy.TargetPlayer].EnemiesCanAttack.Add(enemy);
                                break;
                            }
                            else if (enemy.CurrentAction != EnemyActions.Idle)
                            {
                                enemy.IdleItem();
                            }

                            break;
                        }

                        // NextActionCounter counts down by frame time and stops at 0. On the
                        // deciding peer, a walking enemy whose counter has run out halts and gets
                        // a new wait below 4, in the same units as time.
                        enemy.NextActionCounter = enemy.NextActionCounter - time;

                        if (enemy.NextActionCounter <= 0)
                        {
                            enemy.NextActionCounter = 0;
                        }

                        if (Settings.IsAIDecider() && enemy.CurrentAction == EnemyActions.Walk && enemy.NextActionCounter == 0)
                        {
                            enemy.NextActionCounter = (float)random.NextDouble() * 4;

                            if (enemy.CurrentAction != EnemyActions.Idle)
                            {
                                enemy.IdleItem();
                            }
                        }

                        // Decision chain for an enemy that is not moving. A ring 1 enemy with no
                        // wait left and within 2.5 ring radii is offered for an attack with a 59
                        // percent chance at DifficultyRatio 0 (41 to 99). Otherwise a 4 percent
                        // roll asks for a new angle, and otherwise the enemy idles. A walker whose
                        // counter was just reset fails the first test unless the new wait drawn
                        // was 0.
                        if (Settings.IsAIDecider() && enemy.NextActionCounter == 0 && enemy.TargetRingNo == 1 && playerDistance <= distanceToTarget * 2.5f && random.Next(100) > 40f + 20f * Settings.DifficultyRatio)
                        {
                            AI.PlayerAIStates[enemy.TargetPlayer].EnemiesCanAttack.Add(enemy);
                        }
                        else if (Settings.IsAIDecider() && random.Next(100) > 95)
                        {
                            AI.PlayerAIStates[enemy.TargetPlayer].EnemiesToChangeTargetAngle.Add(enemy);

                            // Along with the new angle, a pending Away while outside the ring
                            // becomes Close, and a pending Close while inside becomes Away.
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
                            // An enemy still in another action is idled first and handled again
                            // next frame. An idle enemy whose direction no longer matches the
                            // player's side is idled again.
                            if (enemy.CurrentAction != EnemyActions.Idle)
                            {
                                enemy.IdleItem();
                                break;
                            }

                            var newPlayerDirection = enemy.GetDirectionFromRatio(enemy.TargetPlayer.RealPosition - enemy.RealPosition, false);

                            if (enemy.Direction != newPlayerDirection)
                            {
                                enemy.IdleItem();
                            }
                        }
                    }

                    break;

                case EnemyActions.Attack:
                    // An attacking enemy only advances its attack state, and the decider lists it
                    // as a current attacker on the player state.
                    enemy.UpdateAttackState(time);

                    if (Settings.IsAIDecider())
                    {
                        AI.PlayerAIStates[enemy.TargetPlayer].EnemiesCurrentlyAttack.Add(enemy);
                    }

                    break;
            }

            // Every enemy that reaches here and is not dead is recorded in the ring list for its
            // TargetRingNo, including enemies that left the switch early.
            if (enemy.CurrentAction != EnemyActions.Death)
            {
                AI.PlayerAIStates[enemy.TargetPlayer].EnemyTargetRings[enemy.TargetRingNo].Add(enemy);
            }
        }

        /// <summary>
        /// Returns true when the enemy must skip its idle and walk logic this frame. A running
        /// ActionPauseTimer is counted down and clamped to 0 when it expires, and a new pause may
        /// start in that same frame.
        /// </summary>
        protected bool CheckCommonEnemyIdleAndWalkAI(CNEnemySpriteBase enemy, float time, CCFastRandom random, float enemyDistance)
        {
            if (enemy.ActionPauseTimer > 0f)
            {
                enemy.ActionPauseTimer -= time;

                if (enemy.ActionPauseTimer > 0f)
                {
                    return true;
                }

                enemy.ActionPauseTimer = 0f;
            }

            // On the deciding peer, an enemy within three SizeConstant of its target, whose
            // player's MoveAngleDiff exceeds 30, pauses with a 9 percent chance (91 to 99) for a
            // random time below 0.5. Outside local play the duration is sent as an MPN.Hit
            // message, and the enemy idles.
            if (Settings.IsAIDecider() && enemyDistance < General.SizeConstant * 3f && enemy.TargetPlayer.MoveAngleDiff > 30f && random.Next(100) > 90)
            {
                enemy.ActionPauseTimer = (float)random.NextDouble() / 2f;

                if (!Settings.IsLocalPlay())
                {
                    enemy.MultiplayerData.Add(MPN.Duration, enemy.ActionPauseTimer);
                    enemy.SendMultiPlayerData(MPN.Hit, false, false);
                }

                if (enemy.CurrentAction != EnemyActions.Idle)
                {
                    enemy.IdleItem();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Moves the item one frame toward TargetPosition and returns true only while distance
        /// remains and no border stopped it. The step is the unit direction times MoveSpeed times
        /// time. With speed 200 and time 0.1, an item 30 away moves 20 and returns true; next frame
        /// the 20 step exceeds the 10 left, so it moves exactly 10 and returns false. A zero
        /// distance returns false without moving.
        /// </summary>
        protected bool UpdateWalkAction(CNEnemySpriteBase item, float time, bool reverse = false)
        {
            var isDistanceCompleted = false;
            var result = false;
            var longDistance = CCPoint.Distance(item.TargetPosition, item.RealPosition);

            if (longDistance == 0f)
            {
                return false;
            }

            var speedRatio = 1f;
            var moveVector = (item.TargetPosition - item.RealPosition) / longDistance * item.MoveSpeed * time * speedRatio;

            if (moveVector.Length >= longDistance)
            {
                moveVector = item.TargetPosition - item.RealPosition;
                isDistanceCompleted = true;
            }

            var relativeTargetPosition = item.TargetPlayer.RealPosition - item.RealPosition;
            var realDirection = item.GetFacingDirection(item.GetDirectionFromRatio(relativeTargetPosition.X, relativeTargetPosition.Y, false));

            result = this.DoItemWalk(item, moveVector, reverse ? realDirection : ItemDirections.None, reverse);

            if (isDistanceCompleted)
            {
                return false;
            }

            return result;
        }

        /// <summary>
        /// Circles the item around its target player for one frame. The step in degrees is
        /// MoveSpeed divided by the arc length of one degree at the current radius, times time, so
        /// the arc walked equals MoveSpeed times time. Speed 100 at radius 200 gives 100 / 3.49,
        /// about 28.6 degrees per unit of time, or about 2.9 for time 0.1. The step is negative
        /// when TargetAngle is below CurrentAngle and is not clamped to the angle left, so the
        /// caller's margin test ends the rotation. Returns false when DoItemWalk reports a border.
        /// </summary>
        protected bool UpdateRotateAction(CNEnemySpriteBase item, float time)
        {
            var playerDistance = CCPoint.Distance(item.TargetPlayer.RealPosition, item.RealPosition);
            var maxDistance = item.MoveSpeed / ((float)Math.PI * playerDistance * 2f / 360f) * time;
            var rotateAngle = maxDistance;

            if (item.TargetAngle < item.CurrentAngle)
            {
                rotateAngle = rotateAngle * -1f;
            }

            var moveVector = this.RotateAroundPoint(item.RealPosition, item.TargetPlayer.RealPosition, rotateAngle) - item.RealPosition;
            var relativeTargetPosition = item.TargetPlayer.RealPosition - item.RealPosition;
            var realDirection = item.GetDirectionFromRatio(relativeTargetPosition.X, relativeTargetPosition.Y, false);

            if (!this.DoItemWalk(item, moveVector, realDirection))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Applies a move after checking it against the level borders, and returns false whenever
        /// the full move could not be made. If the move would cross a border, the item walks only
        /// by the collision's minimum translation vector. A clear move is walked in full. An item
        /// already in collision does not move; if its position lies inside a Border polygon, it is
        /// placed on the nearest main walk graph node within the visible screen rect.
        /// </summary>
        private bool DoItemWalk(CNEnemySpriteBase item, CCPoint moveVector, ItemDirections direction = ItemDirections.None, bool reverse = false)
        {
            var result = true;
            var collisionResult = this.MyLevelLayer.CheckBorderCollision(item.RealPosition, moveVector, false, item is CNLevelEndBossBase);

            if (collisionResult.WillCollide)
            {
                item.WalkItem(collisionResult.MinimumTranslationVector.X, collisionResult.MinimumTranslationVector.Y, 1f, direction, reverse, true);
                result = false;
            }
            else if (!collisionResult.Collided)
            {
                item.WalkItem(moveVector.X, moveVector.Y, 1f, direction, reverse, true);
            }
            else
            {
                result = false;
                var outSideBorder = false;
                var itemPos = item.RealPosition;

                foreach (var poly in this.MyLevelLayer.Polygons[PolygonTypes.Border])
                {
                    if (poly.IsPointInPolygon(itemPos, poly.CalculatedPoints.ToArray()))
                    {
                        outSideBorder = true;
                        break;
                    }
                }

                if (outSideBorder)
                {
                    var screenRect = this.MyLevelLayer.GetVisibleScreenRect();
                    var minDistance = float.MaxValue;
                    var findPos = CCPoint.Zero;

                    // If no mainwalkgraph node lies inside the visible rect, findPos keeps
                    // CCPoint.Zero and the item is placed there.
                    for (var i = 0; i < AI.PathFinding.mainwalkgraph.nodes.Count; i++)
                    {
                        var node = AI.PathFinding.mainwalkgraph.nodes[i];

                        if (screenRect.ContainsPoint(node.pos))
                        {
                            var distance = CCPoint.Distance(itemPos, node.pos);

                            if (minDistance > distance)
                            {
                                findPos = node.pos;
                                minDistance = distance;
                            }
                        }
                    }

                    item.RealPosition = findPos;
                    item.WalkItem(0, 0, 1f, ItemDirections.None, false, false);
                }
            }

            return result;
        }

        /// <summary>
        /// Rotates rotatePoint about rotateAround by angle degrees with the standard 2D rotation
        /// matrix, using -angle. Example: point (0, 100) turned around the origin by 90 gives (100,
        /// 0).
        /// </summary>
        protected CCPoint RotateAroundPoint(CCPoint rotatePoint, CCPoint rotateAround, float angle)
        {
            var newX = Math.Cos(Cocos2D.CCMathHelper.ToRadians(-angle)) * (rotatePoint.X - rotateAround.X) - Math.Sin(Cocos2D.CCMathHelper.ToRadians(-angle)) * (rotatePoint.Y - rotateAround.Y) + rotateAround.X;
            var newY = Math.Sin(Cocos2D.CCMathHelper.ToRadians(-angle)) * (rotatePoint.X - rotateAround.X) + Math.Cos(Cocos2D.CCMathHelper.ToRadians(-angle)) * (rotatePoint.Y - rotateAround.Y) + rotateAround.Y;

            return new CCPoint((float)newX, (float)newY);
        }

        /// <summary>
        /// Signed difference from firstAngle to secondAngle in degrees, folded into -180 to 180 by
        /// adding or subtracting 360. Example: 350 to 10 gives -340, then 20.
        /// </summary>
        protected float GetDeltaAngle(float firstAngle, float secondAngle)
        {
            var result = secondAngle - firstAngle;

            while (result < -180)
            {
                result += 360;
            }

            while (result > 180)
            {
                result -= 360;
            }

            return result;
        }

        /// <summary>
        /// Chooses a target player for an enemy. With no players nothing is set, and with one
        /// player that player is used whatever its state. Otherwise each player gets a quota of
        /// ceil(enemies / players), so 5 enemies and 2 players give 3. The nearest living player
        /// below quota gets the enemy. If all are at quota, the living player with the fewest
        /// enemies gets it, with ties going to the nearer one. If every player is dead, the enemy
        /// stays without a target.
        /// </summary>
        public void SetEnemyTarget(CNEnemySpriteBase enemy, CCFastRandom random)
        {
            if (AI.Players.Count == 0)
            {
                return;
            }
            else if (AI.Players.Count <= 1)
            {
                this.AddTargetToEnemy(enemy, AI.Players[0], random);

                return;
            }

            var enemyPerPlayer = (int)Math.Ceiling(AI.GetEnemyCount(false) / (double)AI.Players.Count);
            var players = new List<CNPlayerSprite>();
            var distances = new List<float>();

            // Living players are insertion-sorted by distance to the enemy, nearest first. A
            // player at the same distance as one already listed is placed after it.
            for (var i = 0; i < AI.Players.Count; i++)
            {
                var player = AI.Players[i];

                if (player.CurrentPlayerAction != PlayerActions.Death)
                {
                    var added = false;
                    var distance = CCPoint.Distance(enemy.RealPosition, player.RealPosition);

                    for (var j = 0; j < distances.Count; j++)
                    {
                        var d = distances[j];

                        if (d > distance)
                        {
                            players.Insert(j, player);
                            distances.Insert(j, distance);
                            added = true;
                            break;
                        }
                    }

                    if (!added)
                    {
                        players.Add(player);
                        distances.Add(distance);
                    }
                }
            }

            CNPlayerSprite leastEnemyPlayer = null;

            for (var i = 0; i < players.Count; i++)
            {
                var player = players[i];

                if (player.CurrentPlayerAction != PlayerActions.Death)
                {
                    if (AI.PlayerAIStates[player].CurrentEnemyCount < enemyPerPlayer)
                    {
                        this.AddTargetToEnemy(enemy, player, random);
                        return;
                    }
                    else if ((leastEnemyPlayer == null) || (AI.PlayerAIStates[player].CurrentEnemyCount < AI.PlayerAIStates[leastEnemyPlayer].CurrentEnemyCount))
                    {
                        leastEnemyPlayer = player;
                    }
                }
            }

            if (leastEnemyPlayer != null)
            {
                this.AddTargetToEnemy(enemy, leastEnemyPlayer, random);
            }
        }

        /// <summary>
        /// Binds the enemy to a player. TargetAngle becomes the current angle plus an offset from
        /// -30 to 29 degrees, since Next(60) gives 0 to 59. The enemy uses ring 2 when this AI has
        /// more than three members, and ring 1 otherwise. Outside local play, the enemy is then
        /// passed to AI.SendWalkMoveDataToEnemy.
        /// </summary>
        private void AddTargetToEnemy(CNEnemySpriteBase enemy, CNPlayerSprite player, CCFastRandom random)
        {
            enemy.TargetPlayer = player;

            // CurrentAngle must be fresh because the new target angle is built from it.
            enemy.CalculateCurrentAngle();

            enemy.TargetAngle = enemy.CurrentAngle + random.Next(60) - 30;
            enemy.TargetRingNo = (byte)(this.Members.Count > 3 ? 2 : 1);

            if (!Settings.IsLocalPlay())
            {
                AI.SendWalkMoveDataToEnemy(enemy);
            }
        }
    }
}
