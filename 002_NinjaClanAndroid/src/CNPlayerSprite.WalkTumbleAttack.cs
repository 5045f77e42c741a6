/*
 * Drives a player sprite's movement and combat: walking and running with border clipping, tumbling
 * dashes, light and heavy attack combos that pick and lunge at a nearby enemy, and a staged
 * special attack. Walking and tumbling are gated by GetPlayerActionAvailability. Each action stops
 * or replaces the sprite's running cocos2d actions and records its result in shared state such as
 * CurrentPlayerAction, PlayerAnimation, Direction, LastMoveRatio and MoveAngleDiff, which later
 * calls read back. Online, the local player packs values into MyMPData and sends them with
 * SendMultiPlayerData. The special attack is a chain: SpecialAttackPlayer plays the first
 * animation, its callback spawns the effect and schedules a third stage, and that stage starts the
 * per-enemy strikes and ends through EndSpecialEffectAnimation.
 */
using System;

using CocosDenshion;

using Cocos2D;

namespace SyteVik
{
    public partial class CNPlayerSprite : CNItemSpriteBase
    {
        /// <summary>
        /// Moves the sprite by (moveX, moveY) for one step and picks the walk or run animation. It
        /// restarts the animation only when the direction or movement state changes, clips the step
        /// against level borders unless omitBorders is set, and then updates draw order and the
        /// turn angle. moveSpeedRatio becomes the animation speed. During a jump the step still
        /// moves the sprite, but only the facing changes.
        /// </summary>
        public void WalkPlayer(float moveX, float moveY, float moveSpeedRatio = 1, bool omitBorders = false, bool reverse = false, bool discardDirection = false)
        {
            // Returns before touching any state when walking is not currently allowed.
            if (!GetPlayerActionAvailability(PlayerActions.Walk))
            {
                return;
            }
            var newDirection = GetDirectionFromRatio(moveX, moveY, reverse);
            ItemAnimations animation = ItemAnimations.Walk;
            // The run animation and dust are used only on the ground while the move state is
            // BeginRun or Running; a jump keeps the walk animation selection.
            if (CurrentPlayerAction != PlayerActions.Jump && CurrentPlayerAction != PlayerActions.JumpAttack && (PlayerMoveState == PlayerMoveState.BeginRun || PlayerMoveState == PlayerMoveState.Running))
            {
                animation = ItemAnimations.Run;
                UpdateDust();
            }
            // The per-direction animation is cast to CCSpeed so its playback rate can follow
            // moveSpeedRatio; for example, 0.5 plays it at half speed.
            CCSpeed animate = (CCSpeed)GetActionListFromDirection(newDirection)[animation];
            animate.Speed = moveSpeedRatio;
            // Restarting the animation on every step would reset it, so it is replaced only on a
            // direction change, on entering walk from another action, or on a run start or stop
            // transition.
            if (Direction != newDirection || CurrentPlayerAction != PlayerActions.Walk || PlayerMoveState == PlayerMoveState.BeginRun || PlayerMoveState == PlayerMoveState.StopRun)
            {
                // While airborne, and unless discardDirection is set, only the facing and idle
                // direction are updated so the jump animation keeps playing.
                if (!discardDirection && (CurrentPlayerAction == PlayerActions.Jump || CurrentPlayerAction == PlayerActions.JumpAttack))
                {
                    if (Direction != newDirection)
                    {
                        Direction = newDirection;
                        UpdatePlayerIdleDirection(Direction);
                    }
                }
                else
                {
                    // Passes the animation itself when reverse is true and its ReverseSpeed()
                    // result otherwise.
                    UpdatePlayerWalkAction(newDirection, reverse ? animate : animate.ReverseSpeed());
                }
            }
            var realPosition = RealPosition;
            CCPoint diffPos = new CCPoint(moveX, moveY);
            if (!omitBorders)
            {
                // The third argument is true only while jumping with no enemies counted by
                // AI.GetEnemyCount(true). There are three outcomes: a predicted collision shortens
                // the step to the returned minimum translation vector, no collision keeps the
                // requested step, and an existing collision cancels the step.
                var result = LevelLayer.CheckBorderCollision(realPosition, diffPos, (CurrentPlayerAction == PlayerActions.Jump || CurrentPlayerAction == PlayerActions.JumpAttack) && AI.GetEnemyCount(true) == 0);
                if (result.WillCollide)
                {
                    diffPos = result.MinimumTranslationVector;
                }
                else if (!result.Collided)
                {
                    diffPos = new CCPoint(moveX, moveY);
                }
                else
                {
                    diffPos = CCPoint.Zero;
                }
            }

            // Accumulates the applied, clipped step. TumblePlayer overwrites this value instead of
            // adding to it, and AttackPlayer compares its length with SizeConstant to decide on a
            // slide shadow.
            MyLastWalkPositionDiff += diffPos;
            realPosition += diffPos;
            RealPosition = realPosition;
            // A jump or jump attack keeps its action, so walking in mid-air steers without ending
            // the jump.
            if (CurrentPlayerAction != PlayerActions.Jump && CurrentPlayerAction != PlayerActions.JumpAttack)
            {
                CurrentPlayerAction = PlayerActions.Walk;
            }
            // Lower Y gives a higher z-order, so a sprite further down the screen draws over one
            // above it. For example, Y 50 gets ZOrderStart - 50, which is 50 higher than Y 100.
            Parent.ReorderChild(this, General.ZOrderStart - (int)realPosition.Y);
            // Turn angle between the previous and current move ratios: the angle of (MoveRatio -
            // LastMoveRatio) in degrees, made absolute so it lies in 0..180. For example, going
            // from (1,0) to (0,1) gives the difference (-1,1) and 135 degrees. It reads MoveRatio,
            // not moveX and moveY, and then stores MoveRatio for the next call.
            MoveAngleDiff = Math.Abs(CCMathHelper.ToDegrees((float)Math.Atan2(MoveRatio.Y - LastMoveRatio.Y, MoveRatio.X - LastMoveRatio.X)));
            LastMoveRatio = MoveRatio;
        }

        /// <summary>
        /// Queues the current move input into MyMPData and sends it; the message and fields depend
        /// on the game type, and other game types send nothing.
        /// </summary>
        void UpdateMultiplayerWalkState()
        {
            switch (General.GameType)
            {
                case GameType.Main:
                case GameType.DojoFight:
                    {
                        MyMPData.Add(ByteKeys.DirectionX, MoveRatio.X);
                        MyMPData.Add(ByteKeys.DirectionY, MoveRatio.Y);
                        // Move state is sent only in the Main game type and only on run
                        // transitions: 2 for BeginRun and 0 for StopRun. Other states add no
                        // MoveState entry.
                        if (General.GameType == GameType.Main)
                        {
                            switch (PlayerMoveState)
                            {
                                case PlayerMoveState.BeginRun:
                                    MyMPData.Add(ByteKeys.MoveState, 2);
                                    break;
                                case PlayerMoveState.StopRun:
                                    MyMPData.Add(ByteKeys.MoveState, 0);
                                    break;
                            }
                        }
                        SendMultiPlayerData(NetworkMessages.MultiPlayerPlayerMove);
                        break;
                    }
                case GameType.CliffJump:
                    {
                        // Cliff jump sends only the horizontal ratio, only while the mini game is
                        // Playing, and only when X differs from LastMoveRatio.X. WalkPlayer sets
                        // LastMoveRatio to MoveRatio at its end, so this check sees a change only
                        // if it runs before that assignment.
                        CliffJumpMiniGameAI miniGameAI = AI.GetMiniGameAI() as CliffJumpMiniGameAI;
                        if (miniGameAI != null && miniGameAI.State == CliffJumpMiniGameState.Playing)
                        {
                            if (MoveRatio.X != LastMoveRatio.X)
                            {
                                MyMPData.Add(ByteKeys.DirectionX, MoveRatio.X);
                                SendMultiPlayerData(NetworkMessages.MultiPlayerPlayerRiseMove);
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Starts a fixed dash in the (moveX, moveY) direction scaled by TumbleSpeed, replacing all
        /// running actions, and times the tumble animation to the dash. changeDirection controls
        /// whether the facing is updated, and sendMultiplayerData lets the caller suppress the
        /// network message.
        /// </summary>
        public void TumblePlayer(float moveX, float moveY, bool changeDirection = true, bool sendMultiplayerData = true)
        {
            if (!GetPlayerActionAvailability(PlayerActions.Tumble))
            {
                return;
            }
            var animation = ItemAnimations.TumbleFront;
            ItemDirections newDirection = GetDirectionFromRatio(moveX, moveY, false);
            // Any walk or attack action still running would fight the dash move, so everything on
            // this sprite is stopped first.
            StopAllActions();
            var point = new CCPoint(TumbleSpeed * moveX, TumbleSpeed * moveY);
            // Higher Speed shortens the dash: Speed 0 gives 0.45 s and Speed 5 gives 0.40 s. The
            // distance stays at TumbleSpeed times the input.
            var translation = new CNMoveBy((float)(0.45f - MyPlayerAbilities[PlayerAbilities.Speed] * 0.01f), point, LevelLayer, General.GameType == GameType.Main);
            RunAction(translation);
            // Replaces the accumulated walk offset with the whole dash distance instead of adding
            // to it.
            MyLastWalkPositionDiff = point;
            CCSpeed animate = (CCSpeed)GetActionListFromDirection(newDirection, changeDirection)[animation];
            // Stretches the animation to fit the dash so both end together: a 0.40 s dash gives
            // speed 1.0, and a 0.45 s dash gives about 0.89.
            animate.Speed = 0.4f / translation.Duration;
            RunAction(animate);
            if (changeDirection)
            {
                Direction = newDirection;
            }
            CurrentPlayerAction = PlayerActions.Tumble;
            // The angle uses TumbleRatio rather than the move arguments, and TumbleRatio is zeroed
            // afterwards so it is used only once.
            MoveAngleDiff = Math.Abs(CCMathHelper.ToDegrees((float)Math.Atan2(TumbleRatio.Y - LastMoveRatio.Y, TumbleRatio.X - LastMoveRatio.X)));
            LastMoveRatio = TumbleRatio;
            TumbleRatio = CCPoint.Zero;
            UpdateDust();
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("PlayerTumble");
            }
            // Sent only in online play, only by the locally controlled player, and only when the
            // caller allows it.
            if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.Local && sendMultiplayerData)
            {
                MyMPData.Add(ByteKeys.TumbleDirectionX, moveX);
                MyMPData.Add(ByteKeys.TumbleDirectionY, moveY);
                SendMultiPlayerData(NetworkMessages.MultiPlayerPlayerTumble);
            }
        }

        /// <summary>
        /// Callback form that always performs a light attack and discards the returned enemy id.
        /// </summary>
        void CallAttackPlayer()
        {
            AttackPlayer(AttackType.Light);
        }

        /// <summary>
        /// Performs one attack step and returns the ItemId of the enemy it aimed at, or -1 when
        /// there is none. An enemyId of -1 means search for the closest enemy; any other value is
        /// looked up through AI.GetMultiPlayerItem. The Main game type runs the full combo logic.
        /// DojoFight, and Main for a touch-pad player under the conditions below, use the simpler
        /// branch. Other game types do nothing and return -1.
        /// </summary>
        public int AttackPlayer(AttackType attackType, int enemyId = -1)
        {
            switch (General.GameType)
            {
                case GameType.Main:
                    {
                        // A touch-pad player (virtual pad, not traditional) is handed to the dojo
                        // branch when not charging, or when the current animation is the uppercut,
                        // and only when not jumping. That branch then sees GameType Main and
                        // treats the attack as mobileDojo.
                        if (PlayerIndex == General.VirtualGamePadPlayerIndex && General.VirtualGamePad.TraditionalGamePad == false && (MyChargeAttackState != ChargeAttackState.Active || PlayerAnimation == ItemAnimations.UpperCut) && CurrentPlayerAction != PlayerActions.Jump)
                        {
                            goto case GameType.DojoFight;
                        }
                        MyAttackFlyOffRatio = 0;
                        bool diveKicked = false;
                        bool jumpAttacked = false;
                        // The hit count of the previous swing is kept before clearing, because the
                        // air-combo checks below need to know whether exactly one item was hit.
                        int hitItems = HitItems.Count;
                        HitItems.Clear();
                        StopAllActions();
                        float actionRatio;
                        // actionRatio scales both the lunge duration (0.25 / actionRatio) and the
                        // attack animation speed. The base is 0.85, or 0.95 while charging, plus
                        // 0.03 per Speed point; for example, Speed 5 without charging gives 1.00
                        // and a 0.25 s lunge. It is read before the running check below, so the
                        // attack that starts a charge uses the 0.85 base.
                        if (MyChargeAttackState == ChargeAttackState.Active)
                        {
                            actionRatio = 0.95f;
                        }
                        else
                        {
                            actionRatio = 0.85f;
                        }
                        actionRatio += 0.03f * MyPlayerAbilities[PlayerAbilities.Speed];
                        // Attacking while running starts a charge attack, restarts the combo at
                        // its first step and zeroes the charge count.
                        if (PlayerMoveState == PlayerMoveState.BeginRun || PlayerMoveState == PlayerMoveState.Running)
                        {
                            MyChargeAttackState = ChargeAttackState.Active;
                            NextAttack = 1;
                            MyChargeAttackCount = 0;
                        }
                        // The search radius is 1.25 SizeConstant, or 1.875 SizeConstant while
                        // charging; the second argument also follows the charge state.
                        CNEnemySpriteBase closestEnemy = enemyId == -1 ? GetClosestEnemy(General.SizeConstant * 1.25f * (MyChargeAttackState == ChargeAttackState.Active ? 1.5f : 1f), MyChargeAttackState == ChargeAttackState.Active) : (CNEnemySpriteBase)AI.GetMultiPlayerItem(enemyId);
                        // Aiming and lunging happen only on the ground with a target. A jump goes
                        // to the else branch even when an enemy was found.
                        if (closestEnemy != null && CurrentPlayerAction != PlayerActions.Jump)
                        {
                            var realPosition = RealPosition;
                            var difference = closestEnemy.AttackPosition - realPosition;
                            float length = difference.Length;
                            Direction = GetDirectionFromRatio(difference.X, difference.Y);
                            if (NextAttack == 4)
                            {
                                // On the finishing step the fly-off ratio is the distance in
                                // SizeConstant units, 25% more while charging. For example, a
                                // distance of 1.5 SizeConstant gives 1.5, or 1.875 when charging.
                                MyAttackFlyOffRatio = ((MyChargeAttackState == ChargeAttackState.Active ? 1.25f : 1f) * length) / General.SizeConstant;
                                // By operator precedence this reads as (heavy now and recent
                                // attacks Light, Light, Heavy) or (recent attacks Heavy, Light,
                                // Light, whatever the current type).
                                if (attackType == AttackType.Heavy && MyRecentAttacks[0] == AttackType.Light && MyRecentAttacks[1] == AttackType.Light && MyRecentAttacks[2] == AttackType.Heavy ||
                                    MyRecentAttacks[0] == AttackType.Heavy && MyRecentAttacks[1] == AttackType.Light && MyRecentAttacks[2] == AttackType.Light)
                                {
                                    diveKicked = true;
                                }
                            }
                            // The angle is measured from the raw offset to the enemy, while
                            // LastMoveRatio stores the normalised direction for later steps.
                            MoveAngleDiff = Math.Abs(CCMathHelper.ToDegrees((float)Math.Atan2(difference.Y - LastMoveRatio.Y, difference.X - LastMoveRatio.X)));
                            LastMoveRatio = difference / length;
                            if (diveKicked == true)
                            {
                                // A dive kick moves five eighths of SizeConstant toward the enemy
                                // regardless of distance and leaves a slide shadow.
                                var attackPoint = LastMoveRatio * General.SizeConstant * 5 / 8f;
                                RunAction(new CNEaseSineOut(new CNMoveBy(0.25f / actionRatio, attackPoint, LevelLayer, true)));
                                MyShouldCreateSlideShadow = true;
                                MyLastSlideShadowPosition = CCPoint.Zero;
                            }
                            else if (MyChargeAttackState == ChargeAttackState.Active || PlayerMoveState == PlayerMoveState.Running || length > General.SizeConstant / 2f)
                            {
                                // calcAirActionRatio ends up true on the ground (MyJumpTimer -1).
                                // In the air it stays true unless the last swing hit one item,
                                // there is a tracked air target, this is not the finishing step,
                                // and the target is gone or its Energy is below the damage
                                // estimate.
                                bool calcAirActionRatio = MyJumpTimer != -1f;
                                if (calcAirActionRatio && MyAirAttackEnemyId > -1 && hitItems == 1 && NextAttack != 4)
                                {
                                    var multiplayerItem = AI.GetMultiPlayerItem(MyAirAttackEnemyId);
                                    if (multiplayerItem == null)
                                    {
                                        calcAirActionRatio = false;
                                    }
                                    else
                                    {
                                        // Damage estimate: 25 plus 5 per Strength point, plus hit
                                        // energy raised by a quarter of the hit count and scaled
                                        // by 0.75 + 0.05 per Strength. For example, Strength 2,
                                        // MyHitEnergy 10 and MyHitCount 8 give 35 + (int)(12 *
                                        // 0.85) = 35 + 10 = 45.
                                        int mstrength = 25 + MyPlayerAbilities[PlayerAbilities.Strength] * 5;
                                        int mhitEnergy = MyHitEnergy;
                                        mhitEnergy += MyHitCount / 4;
                                        mhitEnergy = (int)(mhitEnergy * (0.75f + MyPlayerAbilities[PlayerAbilities.Strength] * 0.05f));
                                        if (multiplayerItem.Energy < mstrength + mhitEnergy)
                                        {
                                            calcAirActionRatio = false;
                                        }
                                    }
                                }
                                if (!calcAirActionRatio && MyJumpTimer == -1)
                                {
                                    calcAirActionRatio = true;
                                }
                                CCPoint attackPoint = CCPoint.Zero;
                                // Overshoots the enemy by half SizeConstant when running, or when
                                // charging with calcAirActionRatio and enough charge hits. The
                                // required hit count is chosen at random as 2 or 3 on each call.
                                if ((MyChargeAttackState == ChargeAttackState.Active && calcAirActionRatio && MyChargeAttackCount >= (CCRandom.Next(100) > 50 ? 2 : 3)) ||
                                    PlayerMoveState == PlayerMoveState.Running)
                                {
                                    attackPoint = difference + (difference / length * (General.SizeConstant / 2f));
                                }
                                else
                                {
                                    // Otherwise the lunge is capped at 2 SizeConstant. Within that
                                    // cap it stops a quarter SizeConstant short, or reaches the
                                    // enemy when it is closer than that quarter. For example, with
                                    // SizeConstant 64 a distance of 100 gives a move of 84, 200
                                    // gives 128, and 10 gives 10.
                                    attackPoint = length > General.SizeConstant * 2 ? difference / length * General.SizeConstant * 2 : difference - (length > General.SizeConstant / 4f ? difference / length * General.SizeConstant / 4f : CCPoint.Zero);
                                }
                                RunAction(new CNEaseSineOut(new CNMoveBy(0.25f / actionRatio, attackPoint, LevelLayer, true)));
                                // A slide shadow follows a charge lunge or a lunge after walking
                                // more than SizeConstant; a plain grounded lunge raises dust
                                // instead.
                                if (MyChargeAttackState == ChargeAttackState.Active || MyLastWalkPositionDiff.Length > General.SizeConstant)
                                {
                                    MyShouldCreateSlideShadow = true;
                                    MyLastSlideShadowPosition = CCPoint.Zero;
                                }
                                else if (MyJumpTimer == -1f)
                                {
                                    UpdateDust();
                                }
                                // Marks the lunge so the sound block can add a shout.
                                jumpAttacked = true;
                            }
                        }
                        else
                        {
                            // Without a target, or while jumping, a charge, walk or idle attack
                            // slides along LastMoveRatio by General.SlideRatio. The slide is
                            // halved after the first combo step and tripled while charging, so
                            // step 2 while charging slides 1.5 times SlideRatio.
                            if (MyChargeAttackState == ChargeAttackState.Active || CurrentPlayerAction == PlayerActions.Walk || CurrentPlayerAction == PlayerActions.Idle)
                            {
                                float diveKickRatio = 1f;
                                if (MyChargeAttackState == ChargeAttackState.Active)
                                {
                                    diveKickRatio = 3f;
                                    MyShouldCreateSlideShadow = true;
                                    MyLastSlideShadowPosition = CCPoint.Zero;
                                }
                                CCPoint ppPoint = new CCPoint(LastMoveRatio.X * General.SlideRatio * (NextAttack > 1 ? 0.5f : 1f) * diveKickRatio, LastMoveRatio.Y * General.SlideRatio * (NextAttack > 1 ? 0.5f : 1f) * diveKickRatio);
                                RunAction(new CNEaseSineOut(new CNMoveBy(0.25f / actionRatio, ppPoint, LevelLayer, true)));
                                UpdateDust();
                                // A slide along the remembered direction involves no turn, so the
                                // angle is reset.
                                MoveAngleDiff = 0f;
                            }
                            else if (CurrentPlayerAction == PlayerActions.Jump && JumpOffset >= 0.1f)
                            {
                                // The fly-off ratio is the jump height in SizeConstant units.
                                MyAttackFlyOffRatio = JumpOffset > 0f ? JumpOffset / General.SizeConstant : 0f;
                                if (attackType == AttackType.Light)
                                {
                                    // A light air attack homes toward the nearest enemy's attack
                                    // position when one was found, leaving a slide shadow;
                                    // otherwise it keeps the last move direction.
                                    CCPoint ratio = CCPoint.Zero;
                                    var realPosition = RealPosition;
                                    if (closestEnemy != null)
                                    {
                                        ratio = new CCPoint(closestEnemy.AttackPosition.X - realPosition.X, closestEnemy.AttackPosition.Y - realPosition.Y);
                                        if (ratio.X != 0 || ratio.Y != 0)
                                        {
                                            ratio /= ratio.Length;
                                        }
                                        MyShouldCreateSlideShadow = true;
                                        MyLastSlideShadowPosition = CCPoint.Zero;
                                    }
                                    else
                                    {
                                        ratio = LastMoveRatio;
                                    }
                                    Direction = GetDirectionFromRatio(ratio.X, ratio.Y);
                                    // For a unit direction this travels at 2 MoveSpeed units per
                                    // second for the remaining jump time, so the move lasts
                                    // exactly MyJumpTimer seconds. A negative timer runs no move.
                                    var translation = new CCPoint(ratio.X * MoveSpeed * 2 * MyJumpTimer, ratio.Y * MoveSpeed * 2 * MyJumpTimer);
                                    if (MyJumpTimer >= 0)
                                    {
                                        RunAction(new CNMoveBy(MyJumpTimer, translation, LevelLayer, true));
                                    }
                                    MoveAngleDiff = Math.Abs(CCMathHelper.ToDegrees((float)Math.Atan2(ratio.Y - LastMoveRatio.Y, ratio.X - LastMoveRatio.X)));
                                }
                            }
                        }
                        // A high enough jump plays the jump attack (light) or Attack4 (heavy). A
                        // jump below 0.1 gets no animation and keeps its Jump action.
                        if (CurrentPlayerAction == PlayerActions.Jump)
                        {
                            if (JumpOffset >= 0.1f)
                            {
                                if (attackType == AttackType.Light)
                                {
                                    RunAction(GetActionListFromDirection(Direction, true)[ItemAnimations.JumpAttack]);
                                }
                                else
                                {
                                    CCSpeed attackAnimate4 = (CCSpeed)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack4];
                                    // The heavy air attack animation speeds up as less jump time
                                    // remains: 0.35 / (1.25 × timer), so 0.2 s left gives 1.4.
                                    // With no time left the speed is 0.35.
                                    attackAnimate4.Speed = 0.35f / (MyJumpTimer > 0 ? MyJumpTimer * 1.25f : 1);
                                    RunAction(attackAnimate4);
                                }
                                PlayerAnimation = ItemAnimations.JumpAttack;
                                CurrentPlayerAction = PlayerActions.JumpAttack;
                            }
                        }
                        else
                        {
                            // In an air combo whose last swing hit exactly one item, a tracked
                            // target with Energy at or below 25 + 5 × Strength forces the
                            // finishing step.
                            if (MyAirAttackEnemyId > -1 && hitItems == 1 && MyJumpTimer != -1f && PlayerAnimation != ItemAnimations.UpperCut)
                            {
                                int strength = 25 + MyPlayerAbilities[PlayerAbilities.Strength] * 5;
                                var multiplayerItem = AI.GetMultiPlayerItem(MyAirAttackEnemyId);
                                if (multiplayerItem != null && multiplayerItem.Energy <= strength)
                                {
                                    NextAttack = 4;
                                }
                            }
                            // Picks the animation for combo step NextAttack; values outside 1..4
                            // keep the previous PlayerAnimation.
                            switch (NextAttack)
                            {
                                case 1:
                                    PlayerAnimation = attackType == AttackType.Light ? ItemAnimations.Attack1 : ItemAnimations.HeavyAttack1;
                                    break;
                                case 2:
                                    PlayerAnimation = attackType == AttackType.Light ? ItemAnimations.Attack2 : ItemAnimations.HeavyAttack2;
                                    break;
                                case 3:
                                    // Step 3 combos: Light, Light then Heavy launches an uppercut
                                    // that starts a jump (speed 0.6, full General.JumpTimer);
                                    // Heavy, Light then Light gives a spin attack. Otherwise Light
                                    // gives Attack3 and Heavy gives Attack4.
                                    if (MyRecentAttacks[0] == AttackType.Light && MyRecentAttacks[1] == AttackType.Light && attackType == AttackType.Heavy)
                                    {
                                        PlayerAnimation = ItemAnimations.UpperCut;
                                        MyJumpSpeed = 0.6f;
                                        MyJumpTimer = General.JumpTimer;
                                        // Players at or above the virtual gamepad index get an
                                        // automatic air attack after half the jump time.
                                        if (PlayerIndex >= General.VirtualGamePadPlayerIndex)
                                        {
                                            MyMobileAutoAirAttackTimer = General.JumpTimer / 2f;
                                        }
                                    }
                                    else if (MyRecentAttacks[0] == AttackType.Heavy && MyRecentAttacks[1] == AttackType.Light && attackType == AttackType.Light)
                                    {
                                        PlayerAnimation = ItemAnimations.SpinAttack;
                                    }
                                    else
                                    {
                                        PlayerAnimation = attackType == AttackType.Light ? ItemAnimations.Attack3 : ItemAnimations.Attack4;
                                    }
                                    break;
                                // Step 4: a dive kick gives a shoulder barge and a grounded
                                // finisher gives Attack4. An airborne finisher becomes a ground
                                // punch on a single live tracked target, falling back to Attack1
                                // when more than one item was hit or the target is missing or out
                                // of energy.
                                case 4:
                                    if (diveKicked == true)
                                    {
                                        PlayerAnimation = ItemAnimations.ShoulderBarge;
                                    }
                                    else if (MyJumpTimer == -1f)
                                    {
                                        PlayerAnimation = ItemAnimations.Attack4;
                                    }
                                    else
                                    {
                                        if (MyJumpTimer != -1f)
                                        {
                                            CNEnemySpriteBase mpitem = AI.GetMultiPlayerItem(MyAirAttackEnemyId) as CNEnemySpriteBase;
                                            if (hitItems > 1 || mpitem == null || mpitem.Energy <= 0)
                                            {
                                                PlayerAnimation = ItemAnimations.Attack1;
                                            }
                                            else
                                            {
                                                AnimateGroundPunch(mpitem);
                                            }
                                        }
                                    }
                                    break;
                            }
                            // Attack5, the ground punch, is always taken from the Down direction
                            // list; other animations follow Direction.
                            CCSpeed animate = (CCSpeed)GetActionListFromDirection(PlayerAnimation == ItemAnimations.Attack5 ? ItemDirections.Down : Direction, true)[PlayerAnimation];
                            animate.Speed = actionRatio;
                            RunAction(animate);
                            CurrentPlayerAction = PlayerActions.Attack;
                            MyCurrentAttackType = attackType;
                        }
                        // One generator seeded from General.GetRandomSeed drives both the portrait
                        // reaction and the sound choices, so they draw from the same sequence.
                        CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
                        if (random.Next(100) > 75)
                        {
                            MyPortraitSprite.StopAllActions();
                            MyPortraitSprite.RunAction(MyPortraitAnimations[PortraitAnimations.Attack]);
                        }
                        if (Settings.PlaySound)
                        {
                            #region Sound
                            // The swing sound is SwordSwing1 for a dive kick; otherwise it is
                            // SwordSwing followed by the combo step number, such as SwordSwing3.
                            CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwing" + (diveKicked ? "1" : NextAttack.ToString()));
                            // A shout always accompanies a jump attack or ground punch. It comes
                            // by chance with a heavy attack, always on the first step of a charge
                            // and by chance on later steps, and always with a lunge made outside a
                            // charge.
                            if (CurrentPlayerAction == PlayerActions.JumpAttack || PlayerAnimation == ItemAnimations.Attack5 ||
                                (MyCurrentAttackType == AttackType.Heavy && random.Next(100) > 25) ||
                                (MyChargeAttackState == ChargeAttackState.Active && (NextAttack == 1 || random.Next(100) > 50)) ||
                                (jumpAttacked && MyChargeAttackState != ChargeAttackState.Active))
                            {
                                string shoutString = string.Empty;
                                // Player types not listed leave the sound name empty.
                                switch (Player)
                                {
                                    case PlayerTypes.Ninja:
                                        shoutString = PlayerSoundPrefix + "Shout" + (1 + random.Next(3)).ToString();
                                        break;
                                    case PlayerTypes.Reina:
                                        shoutString = PlayerSoundPrefix + "Shout" + (1 + random.Next(3)).ToString();
                                        break;
                                    case PlayerTypes.Tarou:
                                        shoutString = PlayerSoundPrefix + "Shout" + (1 + random.Next(3)).ToString();
                                        break;
                                    case PlayerTypes.Daiki:
                                        shoutString = PlayerSoundPrefix + "Shout" + (1 + random.Next(3)).ToString();
                                        break;
                                }
                                CCSimpleAudioEngine.SharedEngine.PlayEffect(shoutString);
                            }
                            #endregion
                        }
                        // Returns the targeted enemy even when no lunge was made, for example
                        // while jumping.
                        if (closestEnemy != null)
                        {
                            return closestEnemy.ItemId;
                        }
                        break;
                    }
                case GameType.DojoFight:
                    {
                        // mobileDojo can only be true when this branch is reached through the goto
                        // from the Main case, since it also requires GameType Main. A real dojo
                        // fight always uses the fixed values below.
                        bool mobileDojo = PlayerIndex == General.VirtualGamePadPlayerIndex && General.VirtualGamePad.TraditionalGamePad == false && General.GameType == GameType.Main;
                        StopAllActions();
                        HitItems.Clear();
                        // The search radius is 1.25 SizeConstant for touch play and 2 otherwise,
                        // ignoring the charge state.
                        CNEnemySpriteBase closestEnemy2 = enemyId == -1 ? GetClosestEnemy(General.SizeConstant * (mobileDojo ? 1.25f : 2), false) : (CNEnemySpriteBase)AI.GetMultiPlayerItem(enemyId);
                        var realPosition2 = RealPosition;
                        // With no enemy the offset follows MoveRatio: one eighth of SizeConstant
                        // for touch play and 1.5 SizeConstant otherwise.
                        var difference2 = closestEnemy2 != null ? closestEnemy2.RealPosition - realPosition2 : mobileDojo ? MoveRatio * General.SizeConstant * 0.125f : MoveRatio * General.SizeConstant * 1.5f;
                        Direction = GetDirectionFromRatio(difference2.X, difference2.Y);
                        // A stronger attack needs more than four hits and grows likelier as hits
                        // rise; with 10 hits, a roll above 50 is needed.
                        bool strongerAttack = MyHitCount > 4 && CCRandom.Next(100) > 60 - MyHitCount;
                        // The move is capped at 1.5 SizeConstant. Within that cap, touch play
                        // overshoots the target by half SizeConstant, except a non-stronger
                        // finisher, which stops a quarter SizeConstant short. Non-touch play moves
                        // 1.5 times the offset, so an enemy 40 units away gives a 60-unit move; a
                        // zero offset gives no move.
                        var attackPoint2 = difference2.Length > General.SizeConstant * 1.5f ? difference2 / difference2.Length * General.SizeConstant * 1.5f :
                            (mobileDojo && difference2.Length > 0 ? difference2 + (NextAttack == 4 && !strongerAttack ? -(difference2 / difference2.Length) * General.SizeConstant / 4 : difference2 / difference2.Length * General.SizeConstant / 2) : difference2 * 1.5f);
                        // Uses the same speed ratio as the Main branch but applies it only to
                        // touch play; otherwise the move takes 0.25 s and the animation plays at
                        // speed 1.
                        float playerActionRatio;
                        if (MyChargeAttackState == ChargeAttackState.Active)
                        {
                            playerActionRatio = 0.95f;
                        }
                        else
                        {
                            playerActionRatio = 0.85f;
                        }
                        playerActionRatio += 0.03f * MyPlayerAbilities[PlayerAbilities.Speed];
                        RunAction(new CNEaseSineOut(new CNMoveBy(0.25f / (mobileDojo ? playerActionRatio : 1), attackPoint2, LevelLayer, true)));
                        // Non-touch attacks always leave a slide shadow. Touch attacks leave one
                        // only on a move longer than SizeConstant after more than seven hits.
                        MyShouldCreateSlideShadow = mobileDojo ? attackPoint2.Length > General.SizeConstant && MyHitCount > 7 : true;
                        MyLastSlideShadowPosition = CCPoint.Zero;
                        UpdateDust();
                        PlayerAnimation = ItemAnimations.Attack1;
                        MyAttackFlyOffRatio = 0;
                        // Only touch play follows the combo steps, with step 1 staying Attack1;
                        // every non-touch dojo attack uses Attack1.
                        if (mobileDojo)
                        {
                            switch (NextAttack)
                            {
                                case 2:
                                    PlayerAnimation = ItemAnimations.Attack2;
                                    break;
                                case 3:
                                    // An uppercut needs a target, more than nine hits and a roll
                                    // above 62 minus the hit count. Only the player at exactly the
                                    // virtual gamepad index gets the automatic air attack.
                                    if (closestEnemy2 != null && MyHitCount > 9 && CCRandom.Next(100) > 62 - MyHitCount)
                                    {
                                        PlayerAnimation = ItemAnimations.UpperCut;
                                        MyJumpSpeed = 0.6f;
                                        MyJumpTimer = General.JumpTimer;
                                        if (PlayerIndex == General.VirtualGamePadPlayerIndex)
                                        {
                                            MyMobileAutoAirAttackTimer = General.JumpTimer / 2f;
                                        }
                                    }
                                    else
                                    {
                                        // A connection attack needs more than seven hits and a
                                        // roll above 75 minus the hit count.
                                        bool connection = MyHitCount > 7 && CCRandom.Next(100) > 75 - MyHitCount;
                                        PlayerAnimation = connection ? ItemAnimations.Connection : ItemAnimations.Attack3;
                                    }
                                    break;
                                case 4:
                                    PlayerAnimation = strongerAttack ? ItemAnimations.SpinAttack : ItemAnimations.Attack4;
                                    // The fly-off ratio is the offset length in SizeConstant
                                    // units.
                                    MyAttackFlyOffRatio = difference2.Length / General.SizeConstant;
                                    break;
                            }
                        }
                        CCSpeed attackAnimate = (CCSpeed)GetActionListFromDirection(Direction, true)[PlayerAnimation];
                        attackAnimate.Speed = (mobileDojo ? playerActionRatio : 1);
                        RunAction(attackAnimate);
                        MyCurrentAttackType = attackType;
                        CurrentPlayerAction = PlayerActions.Attack;
                        MoveAngleDiff = Math.Abs(CCMathHelper.ToDegrees((float)Math.Atan2((double)(difference2.Y - LastMoveRatio.Y), (double)(difference2.X - LastMoveRatio.X))));
                        // LastMoveRatio is normalised only for a non-zero offset, which avoids
                        // dividing by zero when there is neither a target offset nor input.
                        if (difference2.Length > 0)
                        {
                            LastMoveRatio = difference2 / difference2.Length;
                        }
                        CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
                        if (random.Next(100) > 75)
                        {
                            MyPortraitSprite.StopAllActions();
                            MyPortraitSprite.RunAction(MyPortraitAnimations[PortraitAnimations.Attack]);
                        }
                        if (Settings.PlaySound)
                        {
                            // Dojo swings always use SwordSwing1 and add a shout when the roll
                            // exceeds 50.
                            CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwing1");
                            if (random.Next(100) > 50)
                            {
                                string shoutString = string.Empty;
                                switch (Player)
                                {
                                    case PlayerTypes.Ninja:
                                        shoutString = PlayerSoundPrefix + "Shout" + (1 + random.Next(3)).ToString();
                                        break;
                                    case PlayerTypes.Reina:
                                        shoutString = PlayerSoundPrefix + "Shout" + (1 + random.Next(3)).ToString();
                                        break;
                                    case PlayerTypes.Tarou:
                                        shoutString = PlayerSoundPrefix + "Shout" + (1 + random.Next(3)).ToString();
                                        break;
                                    case PlayerTypes.Daiki:
                                        shoutString = PlayerSoundPrefix + "Shout" + (1 + random.Next(3)).ToString();
                                        break;
                                }
                                CCSimpleAudioEngine.SharedEngine.PlayEffect(shoutString);
                            }
                        }
                        if (closestEnemy2 != null)
                        {
                            return closestEnemy2.ItemId;
                        }
                        break;
                    }
            }
            return -1;
        }

        /// <summary>
        /// Turns the current attack into a ground punch. It speeds up the fall by doubling jump
        /// speed and unpausing the jump, starts the enemy's ground-punch reaction at this position,
        /// and shows the effect sprite fading in over 0.05 s while its animation plays.
        /// </summary>
        void AnimateGroundPunch(CNEnemySpriteBase enemy)
        {
            PlayerAnimation = ItemAnimations.Attack5;
            MyJumpPaused = false;
            MyJumpSpeed *= 2;
            enemy.BeginGroundPunch(RealPosition, 2);
            MyGroundPunchEffectSprite.StopAllActions();
            // The effect sprite is added to the parent at this sprite's z-order each time a punch
            // starts.
            Parent.AddChild(MyGroundPunchEffectSprite, ZOrder);
            MyGroundPunchEffectSprite.Opacity = 0;
            MyGroundPunchEffectSprite.Visible = true;
            var fadeTo = new CCFadeTo(0.05f, 255);
            MyGroundPunchEffectSprite.RunAction(fadeTo);
            MyGroundPunchEffectSprite.RunAction(MyGroundPunchEffectAnimation);
        }

        /// <summary>
        /// First stage of the special attack chain: clears the ground-punch and flame state, plays
        /// SpecialAttack1 facing down, then calls RunSpecialAttackAnimationPart2.
        /// MySpecialAttackRunning is set at the start of the chain.
        /// </summary>
        void SpecialAttackPlayer()
        {
            StopAllActions();
            MyGroundPunchStates.Clear();
            MyDragonFlameStates.Clear();
            var func = new CCCallFunc(RunSpecialAttackAnimationPart2);
            RunAction(new CCSequence((CCAnimate)GetActionListFromDirection(ItemDirections.Down, true)[ItemAnimations.SpecialAttack1], func));
            CurrentPlayerAction = PlayerActions.SpecialAttack;
            MySpecialAttackRunning = true;
            // Only the local player in online play announces the special attack.
            if (!Settings.IsLocalPlay() && PlayerManager == PlayerManagers.Local)
            {
                SendMultiPlayerData(NetworkMessages.MultiPlayerSpecialAttack, true);
            }
        }

        /// <summary>
        /// Second stage: spawns a one-shot effect sprite on the play area, plays a shout, and
        /// schedules the third stage.
        /// </summary>
        void RunSpecialAttackAnimationPart2()
        {
            // Anchored at bottom centre and tinted with this sprite's Color. The Ninja effect is
            // placed at the sprite's X and 14 units above RealPosition.Y; other types use
            // Position.
            var explozion = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(PlayerTypePrefix + "Special_Effect_0.png"))
            {
                IsAntialiased = false,
                AnchorPoint = new CCPoint(0.5f, 0f),
                Color = Color,
                Position = Player == PlayerTypes.Ninja ? new CCPoint(PositionX, RealPosition.Y + 14) : Position
            };
            LevelLayer.PlayAreaLayer.AddChild(explozion, ZOrder);
            CCAnimate animate = CreateAnimation(PlayerTypePrefix + "Special_Effect", 0.075f, 0, 4);
            var removeSelf = new CCRemoveSelf();
            // The effect removes itself from the layer once its animation ends.
            explozion.RunAction(new CCSequence(animate, removeSelf));
            // The third stage starts when the effect animation ends, or halfway through it for
            // Reina.
            float delay = animate.Duration;
            if (Player == PlayerTypes.Reina)
            {
                delay /= 2;
            }
            var delayTime = new CCDelayTime(delay);
            var callFunc = new CCCallFunc(RunSpecialEffectAnimationPart3);
            // The delay runs on the play-area layer, so stopping this sprite's actions does not
            // cancel the next stage.
            LevelLayer.PlayAreaLayer.RunAction(new CCSequence(delayTime, callFunc));
            if (Settings.PlaySound)
            {
                var random = new CCFastRandom((int)General.GetRandomSeed());
                string shoutString = string.Empty;
                // All four player types shout; any other type plays an empty sound name.
                switch (Player)
                {
                    case PlayerTypes.Ninja:
                    case PlayerTypes.Reina:
                    case PlayerTypes.Tarou:
                    case PlayerTypes.Daiki:
                        shoutString = PlayerSoundPrefix + "Shout" + (1 + random.Next(3)).ToString();
                        break;
                }
                CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect(shoutString);
            }
        }

        /// <summary>
        /// Third stage: only the locally controlled player picks strike targets, and
        /// StartSpecialAttack broadcasts each strike. Every copy plays SpecialAttack2 and then
        /// EndSpecialEffectAnimation.
        /// </summary>
        void RunSpecialEffectAnimationPart3()
        {
            if (PlayerManager == PlayerManagers.Local)
            {
                StartSpecialAttack();
            }
            var func = new CCCallFunc(EndSpecialEffectAnimation);
            RunAction(new CCSequence((CCAnimate)GetActionListFromDirection(ItemDirections.Down, true)[ItemAnimations.SpecialAttack2], func));
        }

        /// <summary>
        /// Spreads MySpecialAttackLevel strikes over the enemies from GetEnemyPlayersWithDistance,
        /// numbering them from 1 and passing the number as delayCount. Enemies are cycled while
        /// strikes remain, so level 5 with enemies A and B gives A, B, A, B, A. Strikes left over
        /// when no enemy remains are aimed at null.
        /// </summary>
        void StartSpecialAttack()
        {
            var enemies = GetEnemyPlayersWithDistance(RealPosition);
            var random = new CCFastRandom((int)General.GetRandomSeed());
            int delayCount = 1;
            int playerSpecialLevel = MySpecialAttackLevel;
            do
            {
                for (int e = 0; e < enemies.Count; e++)
                {
                    var enemy = enemies[e];
                    // Target sprites are removed from the list and get no strike; the index steps
                    // back so the next element is not skipped.
                    if (enemy is CNTargetSprite)
                    {
                        enemies.RemoveAt(e);
                        e--;
                        continue;
                    }
                    switch (Player)
                    {
                        case PlayerTypes.Ninja:
                            CreateNinjaLightningAnimation(delayCount, enemy);
                            break;
                        case PlayerTypes.Reina:
                            CreateReinaGroundPunchAnimation(delayCount, enemy);
                            break;
                        case PlayerTypes.Daiki:
                            CreateDaikiTornadoAnimation(delayCount, enemy);
                            break;
                        case PlayerTypes.Tarou:
                            CreateTarouDragonAnimation(delayCount, random, enemy);
                            break;
                    }
                    // Online, each strike sends the enemy id and strike number to the other
                    // players.
                    if (!Settings.IsLocalPlay())
                    {
                        MyMPData.Add(ByteKeys.EnemyId, enemy.ItemId);
                        MyMPData.Add(ByteKeys.NextAttack, delayCount);
                        SendMultiPlayerData(NetworkMessages.MultiPlayerShowSpecialAttackEnded, true);
                    }
                    delayCount++;
                    // Stops mid-pass once the level is used up. The check comes after the strike,
                    // so a level of 0 or less still makes one strike when a non-target enemy
                    // exists.
                    if (delayCount > playerSpecialLevel)
                    {
                        break;
                    }
                }
            }
            while (enemies.Count > 0 && delayCount <= playerSpecialLevel);
            // Remaining strikes have no enemy; with level 3 and no enemies, all three strikes go
            // to null and are sent with enemy id -1.
            while (delayCount <= playerSpecialLevel)
            {
                switch (Player)
                {
                    case PlayerTypes.Ninja:
                        CreateNinjaLightningAnimation(delayCount, null);
                        break;
                    case PlayerTypes.Reina:
                        CreateReinaGroundPunchAnimation(delayCount, null);
                        break;
                    case PlayerTypes.Daiki:
                        CreateDaikiTornadoAnimation(delayCount, null);
                        break;
                    case PlayerTypes.Tarou:
                        CreateTarouDragonAnimation(delayCount, random, null);
                        break;
                }
                if (!Settings.IsLocalPlay())
                {
                    MyMPData.Add(ByteKeys.EnemyId, -1);
                    MyMPData.Add(ByteKeys.NextAttack, delayCount);
                    SendMultiPlayerData(NetworkMessages.MultiPlayerShowSpecialAttackEnded, true);
                }
                delayCount++;
            }
        }
    }
}
