/*
 * Drives the computer-controlled characters that are not enemies: AI-run player ninjas, rats and
 * rocks. PlayerAI picks the players it controls at construction and keeps one PlayerAIData per
 * player, holding its pause timers, ally, enemy target and last waypoint. Each Update feeds those
 * players synthetic stick and button input, the same calls a gamepad would make. While enemies
 * remain, each AI player chases and attacks an enemy; once none remain, it follows a
 * human-controlled ally. RatAI starts idle rat animations once. RockAI handles queued multiplayer
 * events for rocks and advances their attack state.
 */
using Cocos2D;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using SyteVik.PathFinding;

namespace SyteVik
{
    public class PlayerAI : NonEnemyAIBase
    {
        /// <summary>
        /// One entry per AI-controlled player, keyed by PlayerIndex. Being a key here is what marks
        /// a player as AI-driven: AssignPlayer only picks allies that are not keys, and AssignEnemy
        /// only checks keyed players for targets that are already taken.
        /// </summary>
        Dictionary<int, PlayerAIData> MyPlayerDatas = new Dictionary<int, PlayerAIData>();

        /// <summary>
        /// Shared random source for every chance roll and random duration or distance below, seeded
        /// once per PlayerAI instance.
        /// </summary>
        CCFastRandom MyRandom = new CCFastRandom((int)General.GetRandomSeed());

        /// <summary>
        /// A player becomes AI-controlled if its index is above VirtualGamePadPlayerIndex. It also
        /// becomes AI-controlled if the secondary-player test flag is set, its index is below
        /// VirtualGamePadPlayerIndex and no gamepad is connected for it. The remove-then-add keeps
        /// the dictionary from throwing when two sprites share an index; the later sprite's fresh
        /// data wins.
        /// </summary>
        public PlayerAI(CNLevel levelLayer)
            : base(levelLayer)
        {
            foreach (CNPlayerSprite member in AI.Players)
            {
                if (member.PlayerIndex > General.VirtualGamePadPlayerIndex ||
                    (MultiPlayerTest.ControlSecondaryPlayerByAI && member.PlayerIndex < General.VirtualGamePadPlayerIndex && 
                    !General.IsGamePadConnected((PlayerIndex)member.PlayerIndex)))
                {
                    if (MyPlayerDatas.ContainsKey(member.PlayerIndex))
                    {
                        MyPlayerDatas.Remove(member.PlayerIndex);
                    }

                    MyPlayerDatas.Add(member.PlayerIndex, new PlayerAIData());
                }
            }
        }

        /// <summary>
        /// Runs once per frame for every AI player that is not paused. Main and DojoFight games use
        /// the built-in follow/fight logic; any other game type hands the player to the mini-game
        /// AI if one exists. The enemy count and visible rect are read once, before the loop, and
        /// shared by all players.
        /// </summary>
        public override void Update(float time)
        {
            bool allEnemyDefeated = AI.GetEnemyCount(true) == 0;
            CCRect screenRect = MyLevelLayer.GetVisibleScreenRect();

            foreach (CNPlayerSprite member in AI.Players)
            {
                if (MyPlayerDatas.ContainsKey(member.PlayerIndex) && !member.Paused)
                {
                    GameType gameType = General.GameType;

                    if (gameType == GameType.Main || gameType == GameType.DojoFight)
                    {
                        PlayerAIData data = MyPlayerDatas[member.PlayerIndex];

                        // A positive ActionPauseTimer freezes this player's decisions. It counts
                        // down by the frame time and, once it reaches or passes zero, is clamped
                        // to 0 so the player acts again in the same frame. Example: 0.3 left and
                        // time 0.5 gives -0.2, which is clamped to 0 and the player proceeds.
                        if (data.ActionPauseTimer > 0.0f)
                        {
                            data.ActionPauseTimer -= time;

                            if (data.ActionPauseTimer > 0.0f)
                            {
                                continue;
                            }
                            else
                            {
                                data.ActionPauseTimer = 0.0f;
                            }
                        }

                        // Follow mode applies only while the player is walking or idle; in any
                        // other action, such as a running attack, it is left alone until it
                        // returns to one of those.
                        if (allEnemyDefeated)
                        {
                            if (member.CurrentPlayerAction == PlayerActions.Walk || member.CurrentPlayerAction == PlayerActions.Idle)
                            {
                                // Dropping a leftover enemy target also sends an all-released
                                // button update, so no button stays held from the fight.
                                if (data.TargetEnemy != null)
                                {
                                    data.TargetEnemy = null;
                                    member.ProcessGamePadButtonUpdate(
                                        CCGamePadButtonStatus.Released,
                                        CCGamePadButtonStatus.Released,
                                        CCGamePadButtonStatus.Released,
                                        CCGamePadButtonStatus.Released,
                                        CCGamePadButtonStatus.Released,
                                        CCGamePadButtonStatus.Released,
                                        CCGamePadButtonStatus.Released,
                                        CCGamePadButtonStatus.Released,
                                        CCGamePadButtonStatus.Released);
                                }

                                // An ally that is waiting for revival is replaced. If no eligible
                                // human player exists, this player does nothing this frame.
                                if (data.AllyPlayer == null || data.AllyPlayer.IsWaitingRevival)
                                {
                                    AssignPlayer(member, data);

                                    if (data.AllyPlayer == null)
                                        continue;
                                }

                                float distanceToPlayer = CCPoint.Distance(member.RealPosition, data.AllyPlayer.RealPosition);

                                // A true result means the common check has already chosen a pause
                                // or idle for this frame, so no following move is made.
                                if (!CheckCommonPlayerIdleAndWalkAI(member, data, time, distanceToPlayer))
                                {
                                    CCPoint target = data.AllyPlayer.RealPosition;

                                    // TargetLastPosition holds the waypoint chosen last time, not
                                    // the ally's position. A new path is calculated whenever the
                                    // ally's position differs from that stored waypoint.
                                    if (target != data.TargetLastPosition)
                                    {
                                        StackList<int> path = AI.PathFinding.calculatePath(member.RealPosition, data.AllyPlayer.RealPosition, screenRect);

                                        // path[1] is used as the next waypoint. With one node or
                                        // none, the player heads straight for the ally.
                                        target = path.Count > 1 ? AI.PathFinding.walkgraph.nodes[path[1]].pos : target;
                                        data.TargetLastPosition = target;
                                    }
                                    
                                    // Hysteresis: an idle player only starts moving once the
                                    // distance exceeds AllyPlayerDistance plus the buffer, while a
                                    // walking player keeps going until it is within
                                    // AllyPlayerDistance alone. Example with SizeConstant 100:
                                    // distance 70 and buffer 20 means an idle player waits until
                                    // it is more than 90 away, then walks until it is within 70.
                                    if (CCPoint.Distance(data.AllyPlayer.RealPosition, member.RealPosition) > data.AllyPlayerDistance +
                                        (member.CurrentPlayerAction == PlayerActions.Idle ? data.AllyPlayerDistanceBuffer : 0))
                                    {
                                        // The buffer is re-rolled in [0, SizeConstant/4) each time
                                        // the player leaves idle, so the start distance varies
                                        // from run to run.
                                        if (member.CurrentPlayerAction == PlayerActions.Idle)
                                        {
                                            data.AllyPlayerDistanceBuffer = (float)MyRandom.NextDouble() * General.SizeConstant / 4;
                                        }

                                        // Unit vector from the player to the waypoint. The stick
                                        // status carries only this direction, with Magnitude 0 and
                                        // IsDown false.
                                        CCPoint direction = (target - member.RealPosition);
                                        direction /= direction.Length;

                                        CCGameStickStatus rightstick = new CCGameStickStatus();
                                        rightstick.IsDown = false;
                                        rightstick.Magnitude = 0.0f;

                                        CCGameStickStatus leftstick = new CCGameStickStatus();
                                        leftstick.IsDown = false;
                                        leftstick.Magnitude = 0.0f;

                                        // In the Main game, a roll of Next(100) above 98 sends the
                                        // direction on the right stick instead of the left. If
                                        // Next(100) returns 0 to 99, only 99 passes, about once in
                                        // 100 frames.
                                        if (General.GameType == GameType.Main && MyRandom.Next(100) > 98)
                                            rightstick.Direction = direction;
                                        else
                                            leftstick.Direction = direction;

                                        member.ProcessGamePadStickUpdate(leftstick, rightstick);
                                        // Overshoot snap: these checks compare the position after
                                        // the stick update against the direction computed before
                                        // it. Being past the target or level with it on an axis
                                        // counts as reached. Example: from (0,0) toward (10,5), a
                                        // position of (12,6) is beyond on both axes, so the player
                                        // is placed exactly on (10,5).
                                        bool validX = false;
                                        bool validY = false;

                                        if (direction.X > 0 && target.X < member.RealPosition.X)
                                            validX = true;
                                        else if (direction.X < 0 && target.X > member.RealPosition.X)
                                            validX = true;
                                        else if (target.X == member.RealPosition.X)
                                            validX = true;

                                        if (direction.Y > 0 && target.Y < member.RealPosition.Y)
                                            validY = true;
                                        else if (direction.Y < 0 && target.Y > member.RealPosition.Y)
                                            validY = true;
                                        else if (target.Y == member.RealPosition.Y)
                                            validY = true;

                                        if (validX && validY)
                                            member.RealPosition = target;
                                    }
                                    else if (member.CurrentPlayerAction == PlayerActions.Walk)
                                    {
                                        // Within range while walking, the movement ratio is zeroed
                                        // so the player stops.
                                        member.MoveRatio = CCPoint.Zero;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Fight mode: any ally from follow mode is dropped so a fresh one is
                            // assigned the next time enemies are cleared.
                            if (data.AllyPlayer != null)
                            {
                                data.AllyPlayer = null;
                            }

                            // The target is re-chosen when it is missing, in its death action,
                            // outside the visible rect, or a CNEvilMasterSprite. For that last
                            // type the check runs again every frame, so such a target is dropped
                            // each time it is found here.
                            if (data.TargetEnemy == null ||
                                data.TargetEnemy.CurrentAction == EnemyActions.Death ||
                                !screenRect.ContainsPoint(data.TargetEnemy.Position) ||
                                data.TargetEnemy is CNEvilMasterSprite)
                            {
                                data.TargetEnemy = null;
                                AssignEnemy(member, data);
                            }

                            // No enemy is left to pick: a walking player is stopped and set idle,
                            // every button is released, and this player is done for the frame.
                            if (data.TargetEnemy == null)
                            {
                                if (member.CurrentPlayerAction == PlayerActions.Walk)
                                {
                                    member.MoveRatio = CCPoint.Zero;
                                    member.IdlePlayer(ItemDirections.None);
                                }

                                member.ProcessGamePadButtonUpdate(
                                    CCGamePadButtonStatus.Released,
                                    CCGamePadButtonStatus.Released,
                                    CCGamePadButtonStatus.Released,
                                    CCGamePadButtonStatus.Released,
                                    CCGamePadButtonStatus.Released,
                                    CCGamePadButtonStatus.Released,
                                    CCGamePadButtonStatus.Released,
                                    CCGamePadButtonStatus.Released,
                                    CCGamePadButtonStatus.Released);

                                continue;
                            }
                            else if (data.TargetEnemy.Paused)
                            {
                                if (member.CurrentPlayerAction == PlayerActions.Walk)
                                {
                                    member.IdlePlayer(ItemDirections.None);
                                }

                                continue;
                            }

                            switch (member.CurrentPlayerAction)
                            {
                                case PlayerActions.Walk:
                                case PlayerActions.Idle:
                                    {
                                        // Farther than half of SizeConstant from the enemy, the
                                        // player approaches it using the same path, stick and snap
                                        // steps as follow mode. Within that range it stops and
                                        // fights.
                                        if (CCPoint.Distance(member.RealPosition, data.TargetEnemy.RealPosition) > General.SizeConstant / 2)
                                        {
                                            CCPoint target = data.TargetEnemy.RealPosition;

                                            // As in follow mode, the enemy's current position is
                                            // compared with the stored waypoint, so the path is
                                            // recalculated whenever the two differ.
                                            if (data.TargetEnemy.RealPosition != data.TargetLastPosition)
                                            {
                                                StackList<int> path = AI.PathFinding.calculatePath(member.RealPosition, data.TargetEnemy.RealPosition, screenRect);

                                                target = path.Count > 1 ? AI.PathFinding.walkgraph.nodes[path[1]].pos : data.TargetEnemy.RealPosition;
                                                data.TargetLastPosition = target;
                                            }

                                            CCPoint direction = (target - member.RealPosition);
                                            direction /= direction.Length;

                                            CCGameStickStatus rightstick = new CCGameStickStatus();
                                            rightstick.IsDown = false;
                                            rightstick.Magnitude = 0.0f;

                                            CCGameStickStatus leftstick = new CCGameStickStatus();
                                            leftstick.IsDown = false;
                                            leftstick.Magnitude = 0.0f;

                                            if (General.GameType == GameType.Main && MyRandom.Next(100) > 98)
                                                rightstick.Direction = direction;
                                            else
                                                leftstick.Direction = direction;

                                            member.ProcessGamePadStickUpdate(leftstick, rightstick);
                                            bool validX = false;
                                            bool validY = false;

                                            if (direction.X > 0 && target.X < member.RealPosition.X)
                                                validX = true;
                                            else if (direction.X < 0 && target.X > member.RealPosition.X)
                                                validX = true;
                                            else if (target.X == member.RealPosition.X)
                                                validX = true;

                                            if (direction.Y > 0 && target.Y < member.RealPosition.Y)
                                                validY = true;
                                            else if (direction.Y < 0 && target.Y > member.RealPosition.Y)
                                                validY = true;
                                            else if (target.Y == member.RealPosition.Y)
                                                validY = true;

                                            if (validX && validY)
                                                member.RealPosition = target;

                                            // Only in the Main game, and only on a Next(100) roll
                                            // above 98, does the approach go on to press the fifth
                                            // button argument. Every other case moves on to the
                                            // next player here.
                                            if (General.GameType != GameType.Main || MyRandom.Next(100) <= 98)
                                                continue;

                                            member.ProcessGamePadButtonUpdate(
                                                CCGamePadButtonStatus.Released,
                                                CCGamePadButtonStatus.Released,
                                                CCGamePadButtonStatus.Released,
                                                CCGamePadButtonStatus.Released,
                                                CCGamePadButtonStatus.Pressed,
                                                CCGamePadButtonStatus.Released,
                                                CCGamePadButtonStatus.Released,
                                                CCGamePadButtonStatus.Released,
                                                CCGamePadButtonStatus.Released);
                                        }
                                        else
                                        {
                                            // In range: a walking player is halted and turned
                                            // toward the enemy before it decides whether to
                                            // attack.
                                            if (member.CurrentPlayerAction == PlayerActions.Walk)
                                            {
                                                member.MoveRatio = CCPoint.Zero;
                                            }

                                            CCPoint move = data.TargetEnemy.RealPosition - member.RealPosition;
                                            ItemDirections directionFromEnemy = member.GetDirectionFromRatio(move);

                                            if (member.Direction != directionFromEnemy)
                                            {
                                                member.SetDirection(directionFromEnemy);
                                            }

                                            // Attack chance rises with difficulty. With
                                            // DifficultyRatio 1 the threshold is 40, so rolls from
                                            // 41 to 99 attack (59 of 100); with ratio 3 the
                                            // threshold is 60 and 39 of 100 attack. Otherwise all
                                            // buttons are released for this frame.
                                            if (MyRandom.Next(100) > 30 + Settings.DifficultyRatio * 10)
                                            {
                                                // About nine rolls in ten (above 10) press the
                                                // seventh argument, the one named vertical attack;
                                                // the rest press the sixth.
                                                bool verticalAttack = MyRandom.Next(100) > 10;

                                                member.ProcessGamePadButtonUpdate(
                                                    CCGamePadButtonStatus.Released,
                                                    CCGamePadButtonStatus.Released,
                                                    CCGamePadButtonStatus.Released,
                                                    CCGamePadButtonStatus.Released,
                                                    CCGamePadButtonStatus.Released,
                                                    verticalAttack ? CCGamePadButtonStatus.Released : CCGamePadButtonStatus.Pressed,
                                                    verticalAttack ? CCGamePadButtonStatus.Pressed : CCGamePadButtonStatus.Released,
                                                    CCGamePadButtonStatus.Released,
                                                    CCGamePadButtonStatus.Released);

                                                // If the press produced an UpperCut animation right
                                                // away, a follow-up timer of half the jump time
                                                // starts. The Attack case below counts it down.
                                                if (member.PlayerAnimation == ItemAnimations.UpperCut)
                                                {
                                                    data.AirAttackTimer = General.JumpTimer / 2;
                                                }
                                            }
                                            else
                                            {
                                                member.ProcessGamePadButtonUpdate(
                                                    CCGamePadButtonStatus.Released,
                                                    CCGamePadButtonStatus.Released,
                                                    CCGamePadButtonStatus.Released,
                                                    CCGamePadButtonStatus.Released,
                                                    CCGamePadButtonStatus.Released,
                                                    CCGamePadButtonStatus.Released,
                                                    CCGamePadButtonStatus.Released,
                                                    CCGamePadButtonStatus.Released,
                                                    CCGamePadButtonStatus.Released);
                                            }

                                            // After each close-range decision the player may pause
                                            // for a random time in [0, 1 + DifficultyRatio). The
                                            // chance falls with difficulty: ratio 2 gives a
                                            // threshold of 90, so 9 of 100 rolls pause.
                                            if (MyRandom.Next(100) > 95 - Settings.DifficultyRatio * 2.5f)
                                            {
                                                data.ActionPauseTimer = (float)MyRandom.NextDouble() * (1.0f + Settings.DifficultyRatio);
                                            }
                                        }

                                        break;
                                    }
                                // AirAttackTimer runs a small cycle. A positive value during an
                                // UpperCut counts down, and on expiry becomes -1 while the
                                // vertical-attack argument is pressed again. On the next Attack
                                // frame, -1 resets it to 0 and releases every button. A value of 0
                                // does nothing.
                                case PlayerActions.Attack:
                                    {
                                        if (data.AirAttackTimer == -1)
                                        {
                                            data.AirAttackTimer = 0;

                                            member.ProcessGamePadButtonUpdate(
                                                CCGamePadButtonStatus.Released,
                                                CCGamePadButtonStatus.Released,
                                                CCGamePadButtonStatus.Released,
                                                CCGamePadButtonStatus.Released,
                                                CCGamePadButtonStatus.Released,
                                                CCGamePadButtonStatus.Released,
                                                CCGamePadButtonStatus.Released,
                                                CCGamePadButtonStatus.Released,
                                                CCGamePadButtonStatus.Released);
                                            break;
                                        }
                                        else if (member.PlayerAnimation == ItemAnimations.UpperCut && data.AirAttackTimer > 0)
                                        {
                                            data.AirAttackTimer -= time;

                                            if (data.AirAttackTimer <= 0)
                                            {
                                                data.AirAttackTimer = -1;
                                                member.ProcessGamePadButtonUpdate(
                                                    CCGamePadButtonStatus.Released,
                                                    CCGamePadButtonStatus.Released,
                                                    CCGamePadButtonStatus.Released,
                                                    CCGamePadButtonStatus.Released,
                                                    CCGamePadButtonStatus.Released,
                                                    CCGamePadButtonStatus.Released,
                                                    CCGamePadButtonStatus.Pressed,
                                                    CCGamePadButtonStatus.Released,
                                                    CCGamePadButtonStatus.Released);
                                            }
                                        }

                                        break;
                                    }
                            }
                        }
                    }
                    else
                    {
                        // For other game types this class makes no decisions of its own; with no
                        // mini-game AI present the player gets no input from here.
                        MiniGameAIBase miniGameAI = AI.GetMiniGameAI();
                        if (miniGameAI != null)
                        {
                            miniGameAI.UpdatePlayerAI(member);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks the first player in AI.Players that is not AI-controlled and not waiting for
        /// revival, and leaves the ally null if none qualifies. The follow distance is drawn from
        /// [SizeConstant/2, SizeConstant): with SizeConstant 100 it lies between 50 and 100. Move
        /// and tumble ratios are zeroed so the player starts from rest.
        /// </summary>
        private void AssignPlayer(CNPlayerSprite player, PlayerAIData data)
        {
            foreach (CNPlayerSprite allyPlayerSprite in AI.Players)
            {
                if (!MyPlayerDatas.ContainsKey(allyPlayerSprite.PlayerIndex) && !allyPlayerSprite.IsWaitingRevival)
                {
                    data.AllyPlayer = allyPlayerSprite;
                    data.AllyPlayerDistance = General.SizeConstant / 2 + General.SizeConstant * (float)MyRandom.NextDouble() / 2;

                    player.MoveRatio =
                    player.TumbleRatio = CCPoint.Zero;

                    break;
                }
            }
        }

        /// <summary>
        /// Chooses the nearest eligible enemy that no other AI player is already targeting. If
        /// every candidate is taken, it falls back to the player's closest enemy, even if that one
        /// is shared.
        /// </summary>
        private void AssignEnemy(CNPlayerSprite player, PlayerAIData data)
        {
            CCRect screenRect = MyLevelLayer.GetVisibleScreenRect();
            // The eligible area starts at the visible rect's min corner plus 1/16 of the game area
            // and spans 7/8 of the game area on each axis. Example: a width of 800 gives an inset
            // of 50 and a width of 700, leaving a 50-unit margin on each side.
            CCRect movableScreenRect = new CCRect(screenRect.MinX + General.GameAreaSize.Width / 16, screenRect.MinY + General.GameAreaSize.Height / 16,
                General.GameAreaSize.Width * 7.0f / 8, General.GameAreaSize.Height * 7.0f / 8);

            data.TargetEnemy = null;

            // Candidates are keyed by exact distance. An enemy at the same distance as one already
            // added is not kept, and sorting the keys gives nearest-first order.
            Dictionary<float, CNEnemySpriteBase> enemyCandidates = new Dictionary<float, CNEnemySpriteBase>();
            
            for(int i = 0; i < AI.Members.Count; ++i)
            {
                AIBase memberAI = AI.Members[i];
                if (memberAI is EnemyAIBase)
                {
                    foreach (CNEnemySpriteBase enemy in memberAI.Members)
                    {
                        // Paused enemies, enemies in the Death or Null action, and enemies outside
                        // the inset area are never candidates.
                        if (enemy.Paused || enemy.CurrentAction == EnemyActions.Death || enemy.CurrentAction == EnemyActions.Null
                            || !movableScreenRect.ContainsPoint(enemy.RealPosition))
                            continue;

                        float distance = (player.RealPosition - enemy.RealPosition).Length;

                        if (!enemyCandidates.ContainsKey(distance))
                        {
                            enemyCandidates.Add(distance, enemy);
                        }
                    }
                }
            }

            List<float> enemyDistances = new List<float>(enemyCandidates.Keys);
            enemyDistances.Sort();

            for (int i = 0; i < enemyDistances.Count; ++i)
            {
                bool assigned = false;
                CNEnemySpriteBase enemy = enemyCandidates[enemyDistances[i]];

                // A candidate counts as taken only when another AI player, not this one, holds it
                // as its TargetEnemy.
                foreach (CNPlayerSprite otherPlayer in AI.Players)
                {
                    if (MyPlayerDatas.ContainsKey(otherPlayer.PlayerIndex) && otherPlayer != player &&
                        MyPlayerDatas[otherPlayer.PlayerIndex].TargetEnemy == enemy)
                    {
                        assigned = true;
                        break;
                    }
                }

                if (!assigned)
                {
                    data.TargetEnemy = enemy;
                    break;
                }
            }

            // The fallback runs only when candidates existed but were all taken. With no
            // candidates the target stays null and Update idles the player.
            if(data.TargetEnemy == null)
            {
                if (enemyCandidates.Count > 0)
                {
                    data.TargetEnemy = player.GetClosestEnemy(float.MaxValue, true);
                }
            }
        }

        /// <summary>
        /// Shared idle/walk check for follow mode. It returns true when the player should hold
        /// still this frame, either because a pause is running or because a new one was just
        /// started.
        /// </summary>
        protected bool CheckCommonPlayerIdleAndWalkAI(CNPlayerSprite player, PlayerAIData data,
            float time, float playerDistance)
        {
            if (data.ActionPauseTimer > 0.0f)
            {
                data.ActionPauseTimer -= time;

                if (data.ActionPauseTimer > 0.0f)
                {
                    return true;
                }
                else
                {
                    data.ActionPauseTimer = 0.0f;
                }
            }

            // When the ally's MoveAngleDiff exceeds 30, a Next(100) roll above 90 (9 of 100)
            // starts a pause of up to half a second and sets the player idle, so the follower
            // briefly hesitates when the ally turns.
            if (data.AllyPlayer.MoveAngleDiff > 30 && MyRandom.Next(100) > 90)
            {
                data.ActionPauseTimer = (float)MyRandom.NextDouble() / 2;

                if (player.CurrentPlayerAction != PlayerActions.Idle)
                {
                    player.IdlePlayer(ItemDirections.None);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Rotates rotatePoint about rotateAround by -angle degrees using the standard 2D rotation
        /// formulas, translating to the pivot and back. Example: (1,0) about (0,0) with angle 90
        /// gives cos(-90°)=0 and sin(-90°)=-1, so the result is (0,-1).
        /// </summary>
        protected CCPoint RotateAroundPoint(CCPoint rotatePoint, CCPoint rotateAround, float angle)
        { // http://stackoverflow.com/questions/13695133/find-coordinates-of-point-that-circles-around-another-point-given-angle-speed
            double newX = Math.Cos(CCMathHelper.ToRadians(-angle)) * (rotatePoint.X - rotateAround.X) - Math.Sin(CCMathHelper.ToRadians(-angle)) * (rotatePoint.Y - rotateAround.Y) + rotateAround.X;
            double newY = Math.Sin(CCMathHelper.ToRadians(-angle)) * (rotatePoint.X - rotateAround.X) + Math.Cos(CCMathHelper.ToRadians(-angle)) * (rotatePoint.Y - rotateAround.Y) + rotateAround.Y;

            return new CCPoint((float)newX, (float)newY);
        }


        public override bool IsScrollPointIndependent() { return true; }

        public override bool IsStaticAI() { return true; }

        /// <summary>
        /// Drops every stored ally and enemy reference before the base cleanup runs. The data
        /// entries themselves stay in the dictionary.
        /// </summary>
        public override void CleanUp()
        {
            foreach(var data in MyPlayerDatas.Values)
            {
                data.AllyPlayer = null;
                data.TargetEnemy = null;
            }
            base.CleanUp();
        }
    }

    /// <summary>
    /// Kicks off the animation of rats that are idle, once, then defers to the base update.
    /// </summary>
    public class RatAI : NonEnemyAIBase
    {
        bool MyStartedAnimation;

        public RatAI(CNLevel levelLayer)
            : base(levelLayer)
        {}

        public override void Update(float time)
        {
            // The flag is set after the first pass whatever the result, so a rat not in its Idle
            // animation on that first frame never gets the call from here.
            if(!MyStartedAnimation)
            {
                foreach (CNRatSprite member in Members)
                {
                    if (member.CurrentAnimation == ItemAnimations.Idle)
                    {
                        member.ProceedWithAnimation();
                    }
                }

                MyStartedAnimation = true;
            }

            base.Update(time);
        }

        public override bool IsScrollPointIndependent() { return true; }
    }

    /// <summary>
    /// Updates rock sprites each frame: applies their queued multiplayer events in online play and
    /// advances their attack state while they can hit a player.
    /// </summary>
    public class RockAI : NonEnemyAIBase
    {
        public RockAI(CNLevel levelLayer)
            : base(levelLayer)
        {
        }

        public override void Update(float time)
        {
            for (int i = 0; i < PMembers.Count; ++i)
            {
                CNRockSprite rock = (CNRockSprite)PMembers[i];

                // Outside local play, at most one queued event per rock is handled per frame,
                // oldest first. An event is removed and disposed only when
                // PreProcessMultiPlayerCommand returns true; otherwise it stays at the head of the
                // queue and is tried again next frame, holding back any events behind it.
                if (!Settings.IsLocalPlay() && rock.MultiPlayerEventDatas.Count > 0)
                {
                    CNMultiplayerEventData eventData = rock.MultiPlayerEventDatas[0];

                    if (rock.PreProcessMultiPlayerCommand(eventData))
                    {
                        rock.MultiPlayerEventDatas.RemoveAt(0);
                        eventData.Dispose();
                    }
                }

                // Attack state advances only while CanHitPlayer is true. The second argument is
                // always true here.
                if (rock.CanHitPlayer)
                {
                    rock.UpdateAttackState(time, true);
                }
            }
        }

        public override bool IsScrollPointIndependent()
        {
            return true;
        }
    }
}
