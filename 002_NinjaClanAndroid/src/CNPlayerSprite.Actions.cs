/*
 * Resolves the player's combat actions: melee hits on enemies, thrown shurikens and knives
 * (optionally trailing a rope that pulls the struck enemy), charge attacks, jumping, blocking,
 * idling and a full state reset. Each attack frame, UpdateAttackState scans every EnemyAIBase
 * member, filters candidates with GetEnemyCanHitState and a box-then-polygon collision test, and
 * computes hit energy. It passes the result to ProcessEnemyAttackUpdate, which animates the hit,
 * scores it through ProcessEnemyAttack and, for a human player in networked play, packs MyMPData
 * and sends it. Throws go ThrowItem → ThrowItemInternal, and their outcomes come back through
 * ProcessThrownItemUpdate and ProcessThrownItemRemoval. HitItems, MyHitCount, the charge-attack
 * fields and the MyRopeAttachedEnemy/MyEnemyAttachedRope pair are shared by these paths.
 */
using System;
using System.Collections.Generic;
using CocosDenshion;
using Cocos2D;
using ExitGames.Client.Photon;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace SyteVik
{
    public partial class CNPlayerSprite : CNItemSpriteBase
    {
        /// <summary>
        /// Applies the outcome of a thrown item reaching an enemy: hit animation, scoring, the
        /// network update, and possibly a rope pull. With EnemyActions.None nothing is animated or
        /// sent, and the rope block below also requires Hit, so nothing happens.
        /// </summary>
        private void ProcessThrownItemUpdate(CNEnemySpriteBase enemy, EnemyActions enemyAction, CNThrowItem thrownItem, int hitEnergy)
        {
            if (enemyAction != EnemyActions.None)
            {
                enemy.AnimateThrownItemHit(thrownItem, enemyAction, hitEnergy);
                ProcessEnemyThrownItemHit(thrownItem, enemy, enemyAction);

                // Only a human-managed player in non-local play sends this, so each throw's result
                // goes out once, from the thrower's side.
                if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.Human)
                {
                    MyMPData.Add(ParameterCodes.ThrownItemId, thrownItem.ItemId);
                    MyMPData.Add(ParameterCodes.EnemyAction, (int)enemyAction);
                    // A killed enemy (Energy <= 0) is sent as int.MaxValue instead of the real hit
                    // energy, and the same condition is passed to SendMultiPlayerData as its
                    // second argument.
                    MyMPData.Add(ParameterCodes.HitEnergy, enemy.Energy <= 0 ? int.MaxValue : hitEnergy);
                    MyMPData.Add(ParameterCodes.EnemyId, enemy.ItemId);
                    MyMPData.Add(ParameterCodes.EnemyPositionX, enemy.RealPosition.X);
                    MyMPData.Add(ParameterCodes.EnemyPositionY, enemy.RealPosition.Y);
                    MyMPData.Add(ParameterCodes.PlayerScore, MyScore);
                    SendMultiPlayerData(EventCodes.UpdateThrownItem, enemy.Energy <= 0);
                }
            }

            // The rope pull applies only to a live enemy that took a real Hit (not a Block) from a
            // rope-carrying item, and only if the enemy allows being moved by hits.
            if (enemy.Energy > 0 && thrownItem.HasRope && enemyAction == EnemyActions.Hit && enemy.CanMoveByHit())
            {
                var moveRatio = enemy.RealPosition - RealPosition;
                var moveRatioLength = moveRatio.Length;
                // Enemies within half a SizeConstant of the player are not grabbed. For example,
                // an offset of (30, 40) has length 50, so it is grabbed only when SizeConstant is
                // below 100.
                if (moveRatio.Length > General.SizeConstant / 2)
                {
                    enemy.StopAllActions();
                    // The direction is set before the Hit animation is fetched, because
                    // GetActionListFromDirection uses the enemy's updated Direction.
                    enemy.SetDirection(GetFacingDirection(Direction));
                    enemy.CurrentAction = EnemyActions.Hit;
                    enemy.RunAction(enemy.GetActionListFromDirection(enemy.Direction, true)[ItemAnimations.Hit]);
                    // Linking the rope and enemy here makes RemoveThrownItemRope leave the rope
                    // sprite alive when the item itself goes away. Only ResetThrownItemRope clears
                    // both fields.
                    MyEnemyAttachedRope = thrownItem.Rope;
                    MyRopeAttachedEnemy = enemy;
                    // LastMoveRatio becomes the unit vector from player to enemy: an offset of
                    // (30, 40) with length 50 gives (0.6, 0.8).
                    LastMoveRatio = moveRatio / moveRatioLength;
                }
            }
        }

        /// <summary>
        /// Removes a thrown item from ThrownItems and the scene, first detaching or discarding its
        /// rope and stopping its looping throw sound.
        /// </summary>
        private void ProcessThrownItemRemoval(CNThrowItem item)
        {
            if (item.HasRope)
            {
                // A human player's next throw is flagged to be skipped whenever a rope-carrying
                // item is removed.
                RemoveThrownItemRope(item);

                if (PlayerManager == PlayerManagers.Human)
                {
                    MySkipNextThrow = true;
                }
            }
            else if (item.Rope != null && item.Rope.Parent != null)
            {
                // Item is no longer flagged HasRope but its rope sprite is still in the scene, so
                // it is removed immediately with cleanup instead of faded.
                item.Rope.RemoveFromParentAndCleanup(true);
            }

            // SoundId stays at -1 when no effect was played, so only real effect ids are stopped.
            if (Settings.PlaySound && item.SoundId > -1)
            {
                CCSimpleAudioEngine.SharedEngine.StopEffect(item.SoundId);
            }

            ThrownItems.Remove(item);
            item.RemoveFromParentAndCleanup(true);
        }

        /// <summary>
        /// Drops the item's rope reference. The rope sprite is faded out only when no enemy is
        /// attached; otherwise it stays referenced by MyEnemyAttachedRope.
        /// </summary>
        private void RemoveThrownItemRope(CNThrowItem item)
        {
            if (MyRopeAttachedEnemy == null)
            {
                ResetThrownItemRope(item.Rope);
            }

            item.HasRope = false;
            item.Rope = null;
        }

        /// <summary>
        /// Fades the rope to transparent over 0.1 s and then removes it, while a parallel CCMoveBy
        /// drifts it 2 units down. Clearing UserData drops the reverse throw direction stored in
        /// ThrowItemInternal. It also ends the Throw animation via ActionEnded and unlinks both
        /// rope fields.
        /// </summary>
        private void ResetThrownItemRope(CCSprite rope)
        {
            rope.UserData = null;
            var fadeTo = new CCFadeTo(0.1f, 0);
            var removeSelf = new CCRemoveSelf();
            rope.RunAction(new CCSequence(fadeTo, removeSelf));
            rope.RunAction(new CCMoveBy(0.1f, new CCPoint(0f, -2f)));
            ActionEnded(this, ItemAnimations.Throw);
            MyRopeAttachedEnemy = null;
            MyEnemyAttachedRope = null;
        }

        public void ProcessEnemyThrownItemHit(CNThrowItem item, CNEnemySpriteBase enemy, EnemyActions enemyAction)
        {
            // Converts the throw direction to a clockwise angle in degrees, offset by -90.
            // Direction (1, 0) gives atan2 = 0, so the angle is -90; direction (0, 1) gives -90 -
            // 90 = -180.
            var hitAngle = (float)(-1f * (Math.Atan2(item.ThrowDirection.Y, item.ThrowDirection.X) * 180 / Math.PI) - 90f);
            // The effect sits midway between the two collision centres at the average z order.
            // Blood shows only on an unblocked hit against an enemy that can bleed.
            CreateAttackHitAnimation((item.Collision.Center + enemy.Collision.Center) / 2f, (item.ZOrder + enemy.ZOrder) / 2, hitAngle, 0.5f, enemyAction != EnemyActions.Block && enemy.CanBleed());

            if (enemyAction == EnemyActions.Hit)
            {
                MyHitCount++;
                UpdateHitCount();

                // Score is skipped only for campaign level 0; the condition reduces to "not
                // campaign, or LevelNo > 0".
                if (!Settings.IsCampaignPlay() || (Settings.IsCampaignPlay() && Settings.LevelNo > 0))
                {
                    // A thrown hit scores 10 minus the truncated DifficultyRatio × 2.5. With a
                    // ratio of 1, 2.5 truncates to 2 and the hit scores 8; with a ratio of 2 it
                    // scores 5.
                    AddScore(10 - (int)(Settings.DifficultyRatio * 2.5f), true);
                    UpdateScoreLabel();
                }

                // Thrown hits fill the charge meter by 0.05, half of what a melee hit adds in
                // ProcessEnemyAttack.
                IncreaseChargeMeter(0.05f);

                if (Settings.PlaySound)
                {
                    if (enemy is CNSkeletonSprite)
                    {
                        CCSimpleAudioEngine.SharedEngine.PlayEffect("SkeletonHit2", false, 0.25f);
                    }
                    else
                    {
                        CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit");
                    }
                }
            }
        }

        /// <summary>
        /// Per-frame melee handling, where time is the frame's elapsed time. The first phase
        /// detects new hits (human players only); the second pushes enemies already in HitItems
        /// away from the player.
        /// </summary>
        private void UpdateAttackState(float time)
        {
            CheckAndCreateSlideShadow(true, true);
            // A jump attack that is still more than a quarter SizeConstant off the ground neither
            // hits nor pushes anything this frame.
            if (PlayerAnimation == ItemAnimations.JumpAttack && JumpOffset > General.SizeConstant / 4)
            {
                return;
            }

            var playerPosition = RealPosition;

            // Only a human-managed player runs hit detection; other managers go straight to the
            // pushing phase.
            if (PlayerManager == PlayerManagers.Human)
            {
                foreach (AIBase ai in AI.Members)
                {
                    if (ai is EnemyAIBase)
                    {
                        foreach (CNEnemySpriteBase enemy in ((EnemyAIBase)ai).Members)
                        {
                            if (GetEnemyCanHitState(enemy) &&
                                (PlayerAnimation == ItemAnimations.SpinAttack ||
                                CheckOpponentInFacingDirection(RealPosition, enemy.RealPosition)))
                            {
                                // The cheap bounding-box test runs first. The polygon test then
                                // compares this frame's attack polygons against the enemy's body
                                // polygons, taking both sprites' FlipX into account.
                                if (BoundingBox.IntersectsRect(enemy.BoundingBox) &&
                                    CheckShapeCollision(Position, enemy.Position, Collision, enemy.Collision, FlipX, enemy.FlipX, GetAttackPolygons(), enemy.GetBodyPolygons()))
                                {
                                    // The enemy decides its own reaction; None means the contact
                                    // has no effect.
                                    EnemyActions state = enemy.CheckPlayerHit(this);
                                    if (state != EnemyActions.None)
                                    {
                                        int hitEnergy = this.MyHitEnergy;

                                        // Heavy moves override MyHitEnergy with fixed values (35
                                        // or 40); every other animation keeps MyHitEnergy.
                                        switch (PlayerAnimation)
                                        {
                                            case ItemAnimations.HeavyAttack1:
                                            case ItemAnimations.HeavyAttack2:
                                            case ItemAnimations.SpinAttack:
                                            case ItemAnimations.UpperCut:
                                                hitEnergy = 35;
                                                break;
                                            case ItemAnimations.Attack4:
                                            case ItemAnimations.ShoulderBarge:
                                                hitEnergy = 40;
                                                break;
                                        }

                                        // Hit harder in consecutive hits

                                        hitEnergy += this.MyHitCount / 4;
                                        // Strength scales the energy by 0.75 + 0.05 per point. For
                                        // example, base 35 with MyHitCount 10 adds 2 to give 37;
                                        // Strength 5 gives ×1.0 = 37, while Strength 0 gives
                                        // 27.75, which truncates to 27.
                                        hitEnergy = (int)(hitEnergy * (0.75f + (MyPlayerAbilities[PlayerAbilities.Strength] * 0.05f)));

                                        // In a dojo fight every landed hit carries 100000 energy,
                                        // overriding all the scaling above.
                                        if (General.GameType == GameType.DojoFight)
                                        {
                                            hitEnergy = 100000;
                                        }

                                        var shouldClash = false;
                                        // A clash needs the player to be neither charge attacking
                                        // nor jumping, and the enemy to be mid-attack in the
                                        // matching facing relation. Only the three basic attacks
                                        // can then clash.
                                        if (MyChargeAttackState == ChargeAttackState.None && MyJumpTimer == -1 &&
                                            enemy.CurrentAction == EnemyActions.Attack &&
                                            Direction == GetFacingDirection(enemy.Direction))
                                        {
                                            switch (PlayerAnimation)
                                            {
                                                case ItemAnimations.Attack1:
                                                case ItemAnimations.Attack2:
                                                case ItemAnimations.Attack3:
                                                    // 0.4%
                                                    if (new CCFastRandom((int)General.GetRandomSeed()).Next(1000) > 995)
                                                    {
                                                        shouldClash = true;
                                                    }
                                                    break;
                                            }
                                        }

                                        ProcessEnemyAttackUpdate(enemy, state, hitEnergy, shouldClash);
                                    }
                                }
                            }
                        }
                    }
                }
            }


            // Dojo fights and the virtual-gamepad player skip the pushing phase entirely.
            if (General.GameType == GameType.DojoFight || PlayerIndex == General.VirtualGamePadPlayerIndex)
            {
                return;
            }

            foreach (CNItemSpriteBase item in HitItems)
            {
                if (item is CNEnemySpriteBase)
                {
                    var hitItem = (CNEnemySpriteBase)item;
                    // Only grounded players push, and only enemies that are active, not falling
                    // and movable by hits.
                    if (!hitItem.Paused &&
                        hitItem.CurrentAction != EnemyActions.Fall &&
                        hitItem.CanMoveByHit() &&
                        JumpOffset == 0f)
                    {
                        var hitItemMoveRatio = CCPoint.Zero;

                        // An enemy closer than 3/8 SizeConstant is also carried by the player's
                        // own movement this frame. That movement is cut to an eighth during an
                        // active charge attack.
                        if (CCPoint.Distance(playerPosition, hitItem.RealPosition) < General.SizeConstant * 3 / 8)
                        {
                            hitItemMoveRatio = (playerPosition - LastPosition) / (MyChargeAttackState == ChargeAttackState.Active ? 8 : 1);
                        }

                        var enemyMoveRatio = hitItem.RealPosition - playerPosition;
                        // Adds a push along the unit vector away from the player. At time 0.016
                        // this is 0.008 × SizeConstant per frame normally, or 0.002 × SizeConstant
                        // during a charge attack.
                        hitItemMoveRatio += ((enemyMoveRatio / enemyMoveRatio.Length) * time * General.SizeConstant) / (MyChargeAttackState == ChargeAttackState.Active ? 8 : 2);

                        // When the push would cross a level border, the enemy moves only by the
                        // minimum translation vector. An enemy already colliding is not moved at
                        // all.
                        var collision = LevelLayer.CheckBorderCollision(hitItem.RealPosition, hitItemMoveRatio, false, false);
                        if (collision.WillCollide)
                        {
                            hitItem.UpdatePosition(collision.MinimumTranslationVector);
                        }
                        else if (!collision.Collided)
                        {
                            hitItem.UpdatePosition(hitItemMoveRatio);
                        }

                        // Re-sorts the enemy by its new Y, so sprites lower on screen get a higher
                        // z order and draw in front.
                        hitItem.Parent.ReorderChild(hitItem, General.ZOrderStart - (int)hitItem.RealPosition.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether a melee swing may register on this enemy. An enemy already in Hit can be
        /// struck again only during an active charge attack while it still has energy, or by the
        /// virtual-gamepad player. Enemies in HitItems are excluded. Facing is required except for
        /// the virtual-gamepad player, and both jump heights must be within a quarter SizeConstant.
        /// </summary>
        private bool GetEnemyCanHitState(CNEnemySpriteBase enemy)
        {
            if (!enemy.Paused &&
                enemy.CurrentAction != EnemyActions.Death &&
                enemy.CurrentAction != EnemyActions.Fall &&
                (enemy.CurrentAction != EnemyActions.Hit || (MyChargeAttackState == ChargeAttackState.Active && enemy.Energy > 0) || PlayerIndex == General.VirtualGamePadPlayerIndex) &&
                !HitItems.Contains(enemy) &&
                (PlayerIndex == General.VirtualGamePadPlayerIndex || CheckOpponentInFacingDirection(RealPosition, enemy.RealPosition)))
            {
                return Math.Abs(JumpOffset - enemy.JumpOffset) < General.SizeConstant / 4;
            }

            return false;
        }

        /// <summary>
        /// The looser test for thrown items ignores facing, HitItems and jump height, but rejects
        /// any enemy currently in Hit.
        /// </summary>
        private bool GetEnemyThrownItemCanHitState(CNEnemySpriteBase enemy)
        {
            return !enemy.Paused &&
                enemy.CurrentAction != EnemyActions.Death &&
                enemy.CurrentAction != EnemyActions.Hit &&
                enemy.CurrentAction != EnemyActions.Fall;
        }

        /// <summary>
        /// True while a dead campaign player with continues left has a soul sprite whose UserData
        /// is set to true.
        /// </summary>
        public bool IsWaitingUserInputToContinue()
        {
            return Settings.IsCampaignPlay() &&
                MyContinueCount > 0 &&
                CurrentPlayerAction == PlayerActions.Death &&
                MySoulSprite != null &&
                (bool)MySoulSprite.UserData;
        }

        /// <summary>
        /// Applies a registered melee hit, or a clash, to the enemy and mirrors it to remote
        /// players.
        /// </summary>
        private void ProcessEnemyAttackUpdate(CNEnemySpriteBase enemy, EnemyActions enemyAction, int hitEnergy, bool shouldClash)
        {
            if (shouldClash)
            {
                // A clash deals zero energy and makes the player react as if blocking. It skips
                // ProcessEnemyAttack, so it adds no score, no hit count and no HitItems entry.
                enemy.AnimatePlayerHit(this, 0, false, true, false, 0f);
                AnimateEnemyHit(PlayerActions.Block, Direction, 0, true);
                var attackPosition = (Collision.Center + enemy.Collision.Center) / 2f;
                var attackZOrder = (ZOrder + enemy.ZOrder) / 2;
                CreateAttackHitAnimation(attackPosition, attackZOrder, enemy.CurrentAngle, 0.5f, true);
            }
            else
            {
                // The third argument is true for Attack4, Attack5, JumpAttack and ShoulderBarge;
                // the fourth is false only for Attack5. The last two pass whether
                // MyAttackFlyOffRatio is positive and the ratio itself.
                enemy.AnimatePlayerHit(this, hitEnergy, (PlayerAnimation == ItemAnimations.Attack4 || PlayerAnimation == ItemAnimations.Attack5 || PlayerAnimation == ItemAnimations.JumpAttack || PlayerAnimation == ItemAnimations.ShoulderBarge) && PlayerAnimation != ItemAnimations.UpperCut, PlayerAnimation != ItemAnimations.Attack5, MyAttackFlyOffRatio > 0f, MyAttackFlyOffRatio);
                ProcessEnemyAttack(enemy, enemyAction);

                // A hit landed while the player's jump timer runs launches the enemy with the
                // player's jump speed and records its id in MyAirAttackEnemyId.
                if (MyJumpTimer > 0 && enemy.CanJumpByHit())
                {
                    enemy.JumpEnemy(General.JumpTimer, MoveSpeed / 4f, 0f, MyJumpSpeed, -1f);
                    MyAirAttackEnemyId = enemy.ItemId;
                }
            }

            if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.Human)
            {
                MyMPData.Add(ParameterCodes.PlayerAnimation, (int)PlayerAnimation);
                MyMPData.Add(ParameterCodes.EnemyAction, (int)enemyAction);
                MyMPData.Add(ParameterCodes.HitEnergy, hitEnergy);
                MyMPData.Add(ParameterCodes.EnemyId, enemy.ItemId);
                MyMPData.Add(ParameterCodes.EnemyPositionX, enemy.RealPosition.X);
                MyMPData.Add(ParameterCodes.EnemyPositionY, enemy.RealPosition.Y);

                MyMPData.Add(ParameterCodes.ShouldClash, shouldClash);
                // MyAttackFlyOffRatio is sent as a float under the AirAttackIsStun key.
                MyMPData.Add(ParameterCodes.AirAttackIsStun, MyAttackFlyOffRatio);
                MyMPData.Add(ParameterCodes.PlayerScore, MyScore);

                SendMultiPlayerData(EventCodes.UpdatePlayerAttacks);
            }
        }

        /// <summary>
        /// Shows the hit effect, records the enemy in HitItems without duplicates and, on a Hit,
        /// plays slash and sound effects, counts the hit, adds score and feeds the charge meter.
        /// The hit effect is half scale when blocked.
        /// </summary>
        public void ProcessEnemyAttack(CNEnemySpriteBase enemy, EnemyActions enemyAction)
        {
            var attackPosition = (Collision.Center + enemy.Collision.Center) / 2;
            var attackZOrder = (ZOrder + enemy.ZOrder) / 2;
            CreateAttackHitAnimation(attackPosition, attackZOrder, enemy.CurrentAngle, enemyAction == EnemyActions.Block ? 0.5f : 1f, enemyAction != EnemyActions.Block && enemy.CanBleed());

            if (!HitItems.Contains(enemy))
            {
                HitItems.Add(enemy);
            }

            if (enemyAction == EnemyActions.Hit)
            {
                if (MyChargeAttackState == ChargeAttackState.Active)
                {
                    // During a charge attack, the slash's last argument is true only when
                    // NextAttack is 4 and this enemy is the only one in HitItems.
                    CreateAttackSlashAnimation(attackPosition, attackZOrder, enemy.CurrentAngle, NextAttack == 4 && HitItems.Count == 1);
                }
                else if (General.GameType == GameType.DojoFight)
                {
                    CreateAttackSlashAnimation(attackPosition, attackZOrder, enemy.CurrentAngle, true);
                }

                if (Settings.PlaySound)
                {
                    if (enemy is CNSkeletonSprite)
                    {
                        // NextAttack % 3 + 1 picks a variant from 1 to 3 for non-negative
                        // NextAttack; for example, NextAttack 4 selects variant 2.
                        CCSimpleAudioEngine.SharedEngine.PlayEffect("SkeletonHit" + (NextAttack % 3 + 1));
                    }
                    else if (PlayerAnimation == ItemAnimations.ShoulderBarge)
                    {
                        CCSimpleAudioEngine.SharedEngine.PlayEffect("PunchHit2");
                    }
                    else if (Player == PlayerTypes.Reina)
                    {
                        CCSimpleAudioEngine.SharedEngine.PlayEffect("PunchHit" + (NextAttack % 3 + 1));
                    }
                    else
                    {
                        CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordHit" + (NextAttack % 3 + 1));
                    }
                }

                MyHitCount++;
                UpdateHitCount();

                if (!Settings.IsCampaignPlay() || (Settings.IsCampaignPlay() && Settings.LevelNo > 0))
                {
                    // A melee hit scores 30 minus the truncated DifficultyRatio × 5. A ratio of
                    // 1.5 gives 7.5, which truncates to 7, so the hit scores 23.
                    AddScore(30 - (int)(Settings.DifficultyRatio * 5f), true);
                    UpdateScoreLabel();
                }

                // Hits landed during an active charge attack do not refill the meter.
                if (MyChargeAttackState != ChargeAttackState.Active)
                {
                    IncreaseChargeMeter(0.1f);
                }
            }
        }

        /// <summary>
        /// Starts a charge attack: the effect sprite takes the player's tint and runs
        /// MyChargeAttackAction, and the meter switches to Fall with its countdown zeroed.
        /// </summary>
        public void BeginChargeAttack()
        {
            MyChargeAttackSprite.Color = Color;
            MyChargeAttackState = ChargeAttackState.Active;
            MyChargeAttackSprite.RunAction(this.MyChargeAttackAction);
            MyChargeMeterState = ChargeMeterState.Fall;
            MyChargeAttackFallCountDown = 0f;

            // Only gamepad player indices below KeyboardPlayerIndex vibrate; the index is cast to
            // the XNA PlayerIndex.
            if (PlayerManager == PlayerManagers.Human && PlayerIndex < General.KeyboardPlayerIndex && Settings.VibrateGamePad)
            {
                GamePad.SetVibration((PlayerIndex)PlayerIndex, 0.25f, 0.25f);
            }
        }

        /// <summary>
        /// Returns the nearest eligible enemy to the weapon point, or null. The normal mode skips
        /// enemies in Hit or already in HitItems and requires facing. The charge-start mode accepts
        /// those enemies and ignores facing, but rejects a Hit enemy whose Energy is exactly 0.
        /// Strict &lt; keeps the first enemy found on ties.
        /// </summary>
        public CNEnemySpriteBase GetClosestEnemy(float distanceLimit = float.MaxValue, bool startsChargeAttack = false)
        {
            float distance = float.MaxValue;
            CNEnemySpriteBase enemy = null;
            var position = RealPosition + MyPlayerWeaponDiff;

            foreach (AIBase ai in AI.Members)
            {
                if (ai is EnemyAIBase)
                {
                    foreach (CNEnemySpriteBase e in ((EnemyAIBase)ai).Members)
                    {
                        if (!e.Paused && e.InAttackSight &&
                            e.CurrentAction != EnemyActions.Death &&
                            e.CurrentAction != EnemyActions.Fall &&
                            (startsChargeAttack || (e.CurrentAction != EnemyActions.Hit && !HitItems.Contains(e))) &&
                            (!startsChargeAttack || e.CurrentAction != EnemyActions.Hit || e.Energy != 0))
                        {
                            float dist = CCPoint.Distance(position, e.RealPosition);
                            if (dist <= distanceLimit && dist < distance && Math.Abs(JumpOffset - e.JumpOffset) < General.SizeConstant / 4 && (startsChargeAttack || CheckOpponentInFacingDirection(position, e.RealPosition)))
                            {
                                enemy = e;
                                distance = dist;
                            }
                        }
                    }
                }
            }

            return enemy;
        }

        /// <summary>
        /// Builds the list of active enemies sorted by ascending distance using insertion into a
        /// parallel distance list. Equal distances keep scan order: 5, 2, 5 yields 2, 5, 5. Only
        /// the enemies are returned.
        /// </summary>
        private List<CNEnemySpriteBase> GetEnemyPlayersWithDistance(CCPoint position)
        {
            var enemies = new List<CNEnemySpriteBase>();
            var enemyDistances = new List<float>();

            foreach (AIBase ai in AI.Members)
            {
                if (ai is EnemyAIBase)
                {
                    foreach (CNEnemySpriteBase e in ((EnemyAIBase)ai).Members)
                    {
                        if (!e.Paused && e.CurrentAction != EnemyActions.Death && e.CurrentAction != EnemyActions.Fall && e.CurrentAction != EnemyActions.Hit)
                        {
                            var distance = CCPoint.Distance(position, e.RealPosition);
                            bool added = false;
                            for (int i = 0; i < enemyDistances.Count; i++)
                            {
                                if (enemyDistances[i] > distance)
                                {
                                    enemyDistances.Insert(i, distance);
                                    enemies.Insert(i, e);
                                    added = true;
                                    break;
                                }
                            }

                            if (!added)
                            {
                                enemies.Add(e);
                                enemyDistances.Add(distance);
                            }
                        }
                    }
                }
            }

            return enemies;
        }

        /// <summary>
        /// Starts a jump; StopAllActions runs first so no running animation overrides the Jump
        /// state.
        /// </summary>
        public void JumpPlayer(float speed = 1f)
        {
            StopAllActions();
            MyJumpTimer = General.JumpTimer;
            PlayerAnimation = ItemAnimations.Jump;
            MyJumpSpeed = speed;
            CurrentPlayerAction = PlayerActions.Jump;

            if (ShadowSprite.Parent == null)
            {
                // A detached shadow is added one z step behind the player's ground-level order,
                // which is derived from PositionY with JumpOffset removed.
                Parent.AddChild(ShadowSprite, General.ZOrderStart - (int)(PositionY - JumpOffset + MyPlayerAnchorDiff.Y) - 1);
                ShadowSprite.Position = Position;
            }

            UpdateDust(1f);

            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("PlayerJump");
            }
        }

        /// <summary>
        /// Stops current actions and cancels an active charge attack by zeroing its state and
        /// count. A false argument just ends the Block action through ActionEnded.
        /// </summary>
        private void BlockPlayer(bool shouldBlock)
        {
            StopAllActions();

            if (MyChargeAttackState == ChargeAttackState.Active)
            {
                MyChargeAttackCount = 0;
                MyChargeAttackState = ChargeAttackState.None;
            }

            if (shouldBlock)
            {
                RunAction(GetActionListFromDirection(Direction, true)[ItemAnimations.Block]);
                PlayerAnimation = ItemAnimations.Block;
                CurrentPlayerAction = PlayerActions.Block;
            }
            else
            {
                ActionEnded(this, PlayerActions.Block);
            }
        }

        /// <summary>
        /// Stops current actions and plays the idle animation. Passing a direction updates
        /// Direction and passes true as GetActionListFromDirection's second argument.
        /// </summary>
        public void IdlePlayer(ItemDirections newDirection = ItemDirections.None)
        {
            StopAllActions();
            if (newDirection != ItemDirections.None)
            {
                Direction = newDirection;
            }

            RunAction(GetActionListFromDirection(Direction, newDirection != ItemDirections.None)[ItemAnimations.Idle]);
            CurrentPlayerAction = PlayerActions.Idle;

            if (!Paused && ShadowSprite != null && !ShadowSprite.Visible)
            {
                ShadowSprite.Visible = true;
            }

            // Walk state is sent to remote players only when LastMoveRatio differs from MoveRatio.
            if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.Human && LastMoveRatio != MoveRatio)
            {
                UpdateMultiplayerWalkState();
            }
        }

        /// <summary>
        /// Returns the player to a neutral state: movement, running, jumping, charge attack,
        /// sounds, vibration, rope and queued multiplayer events are cleared.
        /// </summary>
        public void ResetPlayerAction()
        {
            TumbleRatio = CCPoint.Zero;
            MoveRatio = CCPoint.Zero;
            PlayerMoveState = PlayerMoveState.Walk;
            ResetPlayerRunCounter();
            MyJumpPaused = false;
            MyJumpTimer = -1;
            ShadowSprite.Scale = 1f;
            // JumpOffset is subtracted before it is zeroed, so a mid-air reset lands the sprite:
            // PositionY 120 with offset 20 becomes 100.
            PositionY = PositionY - JumpOffset;
            JumpOffset = 0f;

            if (MyChargeAttackState != ChargeAttackState.None)
            {
                MyChargeAttackState = ChargeAttackState.None;
                MyChargeAttackSprite.StopAction(MyChargeAttackAction);
                MyChargeAttackSprite.Visible = false;
            }

            if (Settings.PlaySound && MyChargeAttackLoopSoundId > -1)
            {
                CCSimpleAudioEngine.SharedEngine.StopEffect(MyChargeAttackLoopSoundId);
                MyChargeAttackLoopSoundId = -1;
            }

            MyChargeMeterState = ChargeMeterState.None;
            MyChargeAttackCountDown = 1;
            UpdateChargeAttackMeter();

            if (PlayerManager == PlayerManagers.Human && Settings.VibrateGamePad)
            {
                StopVibration();
            }

            CheckAndRemoveRope();

            // Queued event data is cleared in main-game play for game modes at or after
            // MultiPlayerLocal in the enum.
            if (Settings.GameMode >= GameModes.MultiPlayerLocal && General.GameType == GameType.Main)
            {
                MultiPlayerEventDatas.Clear();
            }

            // A player who is out of the game or waiting to continue stays hidden instead of
            // returning to idle.
            if (!IsGameOverForPlayer() && !IsWaitingUserInputToContinue())
            {
                IdlePlayer();
                Visible = true;
                ShadowSprite.Opacity = 255;
                ShadowSprite.Visible = true;
            }

            MyMobileAutoAirAttackTimer = -1;
        }

        /// <summary>
        /// Aims and launches one thrown item, then decrements the remaining count. MyMPData
        /// receives the throw parameters here, but nothing is sent from this method.
        /// </summary>
        public void ThrowItem(bool withRope = false)
        {
            var moveRatio = MoveRatio;
            // Normal players auto-aim at enemies within 2.5 SizeConstant. The virtual-gamepad
            // player searches without a limit using the charge-start filter, which ignores facing.
            CNEnemySpriteBase enemy = GetClosestEnemy(PlayerIndex == General.VirtualGamePadPlayerIndex ? float.MaxValue : General.SizeConstant * 2.5f, PlayerIndex == General.VirtualGamePadPlayerIndex);
            if (enemy != null)
            {
                moveRatio = enemy.RealPosition - RealPosition;
            }
            else if (moveRatio == CCPoint.Zero)
            {
                // With no target and no current movement, the throw uses LastMoveRatio.
                moveRatio = LastMoveRatio;
            }

            var random = new CCFastRandom((int)General.GetRandomSeed());
            // -5 ~ +5 (10 spread)
            var angle = (float)random.NextDouble() * 10f - 5;
            // The aim is rotated by a random offset of up to 5 degrees either way.
            moveRatio = CCPoint.RotateByAngle(moveRatio, CCPoint.Zero, CCMathHelper.ToRadians(angle));

            // The id is incremented before the internal call, so the local item and the network
            // data carry the same id.
            MyThrownItemId++;
            ThrowItemInternal(moveRatio, MyThrownItemId, withRope);
            if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.Human)
            {
                MyMPData.Add(ParameterCodes.ThrownItemDirectionX, moveRatio.X);
                MyMPData.Add(ParameterCodes.ThrownItemDirectionY, moveRatio.Y);
                MyMPData.Add(ParameterCodes.ThrownItemHasRope, withRope);
                MyMPData.Add(ParameterCodes.ThrownItemId, MyThrownItemId);
            }

            MyThrowItemCount--;
            UpdateThrowItemCountLabel();
        }

        /// <summary>
        /// Builds the thrown sprite for the player type, places it slightly above the player's real
        /// position and starts it moving. A rope sprite is attached when requested.
        /// </summary>
        private void ThrowItemInternal(CCPoint throwRatio, int itemId, bool withRope)
        {
            StopAllActions();

            if (PlayerIndex == General.VirtualGamePadPlayerIndex)
            {
                Direction = GetDirectionFromRatio(throwRatio, false);
            }

            // The virtual-gamepad player first turns to face the throw direction.
            RunAction(GetActionListFromDirection(Direction, PlayerIndex == General.VirtualGamePadPlayerIndex)[withRope ? ItemAnimations.ThrowWithRope : ItemAnimations.Throw]);
            CurrentPlayerAction = PlayerActions.Throw;
            CNThrowItem item = null;
            switch (Player)
            {
                case PlayerTypes.Ninja:
                case PlayerTypes.Daiki:
                    item = new CNThrowItem(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Shuriken_Throw_All_0.png"), this, new CCPoint(0f, 10f));
                    item.ShapeName = "Shuriken_All";
                    item.ItemType = ThrowItems.Shuriken;
                    break;
                case PlayerTypes.Reina:
                case PlayerTypes.Tarou:
                    string directionPrefix = GetDirectionPrefix(Direction, false);
                    // Knives use frames and shapes per direction, so the knife matches the
                    // player's current Direction.
                    item = new CNThrowItem(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Knife_" + directionPrefix + "_All_0.png"), this, new CCPoint(0f, 10f));
                    item.ShapeName = "Knife_" + directionPrefix;
                    item.ItemType = ThrowItems.Knife;
                    break;
            }

            item.ItemId = itemId;
            item.Position = RealPosition + new CCPoint(0, General.SizeConstant / 4 - 1);
            item.Color = Color;
            Parent.AddChild(item, General.ZOrderStart - (int)item.PositionY - 1);
            item.ThrowDirection = throwRatio / throwRatio.Length;
            // CNMoveBy covers ThrowDirection × MyThrowSpeed each second and repeats forever, so
            // MyThrowSpeed acts as units per second.
            CCRepeatForever throwRepeat = new CCRepeatForever(new CNMoveBy(1f, item.ThrowDirection * MyThrowSpeed, LevelLayer));
            item.RunAction(throwRepeat);

            if (MyThrowItemAction != null)
            {
                item.RunAction(MyThrowItemAction.Copy());
            }

            ThrownItems.Add(item);

            if (Settings.PlaySound)
            {
                item.SoundId = CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenThrow");
            }

            if (withRope)
            {
                item.Rope = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Throw_Rope.png"));
                item.Rope.Opacity = 128;
                item.Rope.Position = item.Position;
                // The rope is anchored at its top-left corner and rotated to the throw angle
                // (clockwise degrees), so it extends from its start point along the throw
                // direction.
                item.Rope.AnchorPoint = new CCPoint(0f, 1f);
                item.StartPosition = item.Position;
                item.Rope.Rotation = (float)(-1 * (Math.Atan2(item.ThrowDirection.Y, item.ThrowDirection.X) * 180 / Math.PI));
                item.ScaleX = 1;
                Parent.AddChild(item.Rope, General.ZOrderStart - (int)item.PositionY - 1);
                // The rope's UserData holds the reversed unit throw direction; ResetThrownItemRope
                // clears it.
                item.Rope.UserData = -item.ThrowDirection;
                item.HasRope = true;
            }
        }

        /// <summary>
        /// Stops current actions, runs the given walk animation, and sets the direction and
        /// horizontal flip to match.
        /// </summary>
        private void UpdatePlayerWalkAction(ItemDirections direction, CCAction animation)
        {
            StopAllActions();
            RunAction(animation);
            Direction = direction;
            UpdatePlayerIdleDirection(direction);
            CurrentPlayerAction = PlayerActions.Walk;
        }

        /// <summary>
        /// Any left-facing direction flips the sprite; all others, including None, leave it
        /// unflipped.
        /// </summary>
        private void UpdatePlayerIdleDirection(ItemDirections direction)
        {
            switch (direction)
            {
                case ItemDirections.Left:
                case ItemDirections.UpLeft:
                case ItemDirections.DownLeft:
                    FlipX = true;
                    break;
                case ItemDirections.Right:
                case ItemDirections.UpRight:
                case ItemDirections.DownRight:
                default:
                    FlipX = false;
                    break;
            }
        }

        /// <summary>
        /// Reports how the player would react to an enemy's attack. Any airborne state, or a
        /// running jump timer, makes the player untouchable (None). Holding Block blocks only when
        /// canBlock is true; everything else is a Hit.
        /// </summary>
        public PlayerActions CheckEnemyHit(bool canBlock = true)
        {
            PlayerActions state = CurrentPlayerAction;
            if (state == PlayerActions.JumpAttack || state == PlayerActions.Jump)
            {
                return PlayerActions.None;
            }

            if (MyJumpTimer != -1)
            {
                return PlayerActions.None;
            }

            if (CurrentPlayerAction == PlayerActions.Block && canBlock)
            {
                return PlayerActions.Block;
            }

            return PlayerActions.Hit;
        }
    }
}
