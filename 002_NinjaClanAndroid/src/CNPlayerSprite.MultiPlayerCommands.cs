/*
 * Applies another player's network messages to this player sprite during multiplayer, and also
 * holds idle-animation, impact-effect and speech-bubble helpers. ProcessMultiPlayerCommand lets
 * the base class try each message first. It handles a message itself only when the base returns
 * NotProcessed. It then tracks a one-byte message sequence number and corrects the sprite's
 * position for the current game type. After that it dispatches on the message number to movement,
 * attack, throw, shop, special-attack and mini-game routines. The idle helpers share
 * MyIdleCounter, and both bubble methods build MyBubbleSprite through CreateSpeechBubble and end
 * by calling CleanSpeechBubble.
 */
using System;

using Cocos2D;
using CocosDenshion;

namespace SyteVik
{
  public partial class CNPlayerSprite : CNItemSpriteBase
  {
    #region Public Methods

    /// <summary>
    /// Reads values from eventData.Data by ByteKeys and casts them straight to their expected
    /// types, so a message that lacks a required key or carries a different boxed type fails at the
    /// read. Returns Processed for every message number listed below, and NotProcessed otherwise.
    /// </summary>
    public override MultiPlayerProcessState ProcessMultiPlayerCommand(CNMultiplayerEventData eventData)
    {
      MultiPlayerProcessState processState = base.ProcessMultiPlayerCommand(eventData);

      if (processState == MultiPlayerProcessState.NotProcessed)
      {
        // Assumed handled up front; only the default case of the switch below turns it back to
        // NotProcessed, after the position sync above has already run.
        processState = MultiPlayerProcessState.Processed;
        
        byte msgNo = (byte)eventData.Data[ByteKeys.No];
        // The expected number is the last one plus one, wrapped to a byte, so after 255 the next
        // expected number is 0. For example, with a last number of 4, an incoming 5 is in
        // sequence, while an incoming 7 marks a gap and forces the position snaps below.
        bool skipSequenceErrors = (byte)(MyMPMessageNo + 1) != msgNo;
        // Stored on every message, including out-of-sequence ones, so the next message is compared
        // against this one.
        MyMPMessageNo = msgNo;
        
        // Taken before the DojoFight branch, which may replace it with the action carried in the
        // message; the Block case later reads this value.
        PlayerActions action = CurrentPlayerAction;
        
        if (General.GameType == GameType.CliffJump)
        {
          CCPoint currentPos = this.RealPosition;
          float posX = (float)eventData.Data[ByteKeys.PositionX];
          float posY = (float)eventData.Data[ByteKeys.PositionY];
          // Snaps only on a sequence gap or when either axis is more than SizeConstant off, so
          // small differences are left to local movement.
          if (skipSequenceErrors || Math.Abs(currentPos.X - posX) > General.SizeConstant || Math.Abs(currentPos.Y - posY) > General.SizeConstant)
          {
            this.RealPosition = new CCPoint(posX, posY);
            if (this.Parent != null)
            {
              // Z order falls as Y rises, so sprites lower on screen draw on top; a posY of 100
              // gives ZOrderStart - 100.
              this.Parent.ReorderChild(this, General.ZOrderStart - (int)posY);
            }
          }
        }
        else if (General.GameType == GameType.FlappyDragon)
        {
          CCPoint currentPos = this.RealPosition;
          float posY = (float)eventData.Data[ByteKeys.PositionY];
          if (skipSequenceErrors || Math.Abs(currentPos.Y - posY) > General.SizeConstant)
          {
            // In FlappyDragon only the vertical position is synced, and the local X is kept.
            this.RealPosition = new CCPoint(this.RealPosition.X, posY);
            if (this.Parent != null)
            {
              this.Parent.ReorderChild(this, General.ZOrderStart - (int)posY);
            }
          }
        }
        else if (General.GameType == GameType.DojoFight)
        {
          // Action and position are optional in DojoFight messages, so each read is guarded by
          // ContainsKey.
          if (eventData.Data.ContainsKey(ByteKeys.Action))
          {
            action = (PlayerActions)eventData.Data[ByteKeys.Action];
          }
          if (eventData.Data.ContainsKey(ByteKeys.PositionX) && eventData.Data.ContainsKey(ByteKeys.PositionY))
          {
            CCPoint currentPos = this.RealPosition;
            float posX = (float)eventData.Data[ByteKeys.PositionX];
            float posY = (float)eventData.Data[ByteKeys.PositionY];
            // DojoFight uses half the SizeConstant threshold, so it snaps sooner than the other
            // game types.
            if (skipSequenceErrors || Math.Abs(currentPos.X - posX) > General.SizeConstant / 2f || Math.Abs(currentPos.Y - posY) > General.SizeConstant / 2f)
            {
              this.RealPosition = new CCPoint(posX, posY);
              if (this.Parent != null)
              {
                this.Parent.ReorderChild(this, General.ZOrderStart - (int)posY);
              }
            }
          }
          // A blocking player is released from the block by any DojoFight message other than the
          // block message itself.
          if (CurrentPlayerAction == PlayerActions.Block && eventData.No != NetworkMessages.MultiPlayerBlockPlayer)
          {
            BlockPlayer(false);
          }
        }
        switch (eventData.No)
        {
          case NetworkMessages.MultiPlayerPlayerMove:
            // DirectionX and DirectionY are required in every move message.
            this.MoveRatio = new CCPoint((float)eventData.Data[ByteKeys.DirectionX], (float)eventData.Data[ByteKeys.DirectionY]);
            if (eventData.Data.ContainsKey(ByteKeys.MoveState))
            {
              PlayerMoveState moveState = (PlayerMoveState)eventData.Data[ByteKeys.MoveState];
              if (this.PlayerMoveState != moveState)
              {
                this.PlayerMoveState = moveState;
                // The walk action is refreshed with the Run animation for the current direction
                // only when the state changes to Running.
                if (this.PlayerMoveState == PlayerMoveState.Running)
                {
                  CCSpeed walkAction = (CCSpeed)GetActionListFromDirection(this.Direction, false)[ItemAnimations.Run];
                  UpdatePlayerWalkAction(this.Direction, walkAction);
                }
              }
            }
            // The sent position is applied only when the player has stopped moving, and only if
            // PositionX is present; PositionY is then read without a check.
            if (this.MoveRatio.X == 0 && this.MoveRatio.Y == 0)
            {
              if (eventData.Data.ContainsKey(ByteKeys.PositionX))
              {
                this.RealPosition = new CCPoint((float)eventData.Data[ByteKeys.PositionX], (float)eventData.Data[ByteKeys.PositionY]);
              }
            }
            break;
          case NetworkMessages.MultiPlayerPlayerTumble:
            this.RealPosition = new CCPoint((float)eventData.Data[ByteKeys.PositionX], (float)eventData.Data[ByteKeys.PositionY]);
            this.TumbleRatio = new CCPoint((float)eventData.Data[ByteKeys.TumbleDirectionX], (float)eventData.Data[ByteKeys.TumbleDirectionY]);
            // Stop movement
            this.MoveRatio = CCPoint.Zero;
            this.PlayerMoveState = PlayerMoveState.Walk;
            break;
          case NetworkMessages.MultiPlayerBlockPlayer:
            // Passes true when the action, taken from the message or kept from before, is Block;
            // otherwise it passes false.
            if (GetPlayerActionAvailability(PlayerActions.Block))
            {
              BlockPlayer(action == PlayerActions.Block);
            }
            break;
          case NetworkMessages.MultiPlayerJumpPlayer:
            JumpPlayer(1);
            break;
          case NetworkMessages.MultiPlayerChargeAttack:
            {
              ChargeAttackState chargeState = (ChargeAttackState)eventData.Data[ByteKeys.ChargeAttackState];
              ChargeMeterState meterState = (ChargeMeterState)eventData.Data[ByteKeys.MeterState];
              // Charging with Raise restarts the charge after hiding any visible charge sprite.
              // Cancel with Still ends the charge and performs a heavy attack with no target (-1).
              // Any other pair of states does nothing.
              if (chargeState == ChargeAttackState.Charging && meterState == ChargeMeterState.Raise)
              {
                if (MyChargeAttackSprite != null && MyChargeAttackSprite.Visible)
                {
                  MyChargeAttackSprite.StopAction(MyChargeAttackAction);
                  MyChargeAttackSprite.Visible = false;
                }
                StartChargeAttackCharge();
              }
              else if (chargeState == ChargeAttackState.Cancel && meterState == ChargeMeterState.Still)
              {
                StopChargeAttackCharge(false);
                AttackPlayer(AttackType.Heavy, -1);
              }
            }
            break;
          case NetworkMessages.MultiPlayerStopChargeAttack:
            {
              MyChargeAttackState = ChargeAttackState.Active;
              // The jump counts as paused only while MyJumpTimer is positive; when it is, the
              // air-attack enemy is also put into its jump-pause state.
              MyJumpPaused = (MyJumpTimer > 0);
              if (MyAirAttackEnemyId > -1)
              {
                var eItem = AI.GetMultiPlayerItem(MyAirAttackEnemyId);
                if (eItem != null)
                {
                  ((CNEnemySpriteBase)eItem).SetJumpPauseState(true);
                }
              }

              // When a move ratio is sent, it becomes the facing direction and current movement
              // stops before the charge attack starts.
              if (eventData.Data.ContainsKey(ByteKeys.MoveRatioX))
              {
                LastMoveRatio = new CCPoint((float)eventData.Data[ByteKeys.MoveRatioX], (float)eventData.Data[ByteKeys.MoveRatioY]);
                MoveRatio = CCPoint.Zero;
                Direction = GetDirectionFromRatio(LastMoveRatio, false);
              }
              // The enemy id is passed only when the jump is paused; otherwise -1 is passed.
              DoChargeAttack(MyJumpPaused ? MyAirAttackEnemyId : -1);
            }
            break;
          case NetworkMessages.MultiPlayerAttackPlayer:
            {
              // An airId of -1 means no target, so the move ratio is read; any other id is looked
              // up and that enemy is repositioned from the target keys.
              int airId = (int)eventData.Data[ByteKeys.EnemyId];
              AttackType attackType = (AttackType)eventData.Data[ByteKeys.AttackType];
              if (MyChargeAttackSprite != null && MyChargeAttackSprite.Visible)
              {
                MyChargeAttackSprite.StopAction(MyChargeAttackAction);
                MyChargeAttackSprite.Visible = false;
              }
              // Ends the charge loop sound and clears its id to -1 so it is not stopped twice.
              if (Settings.PlaySound && MyChargeAttackLoopSoundId > -1)
              {
                CCSimpleAudioEngine.SharedEngine.StopEffect(MyChargeAttackLoopSoundId);
                MyChargeAttackLoopSoundId = -1;
              }
              if (General.GameType == GameType.DojoFight)
              {
                // MyRecentAttacks is rebuilt with NextAttack - 1 entries, up to three. For
                // example, a NextAttack of 3 stores Attack1 and Attack2. A value of 1 or less
                // leaves the list untouched.
                NextAttack = (int)eventData.Data[ByteKeys.NextAttack];
                if (NextAttack > 1)
                {
                  MyRecentAttacks.Clear();
                  MyRecentAttacks.Add((AttackType)eventData.Data[ByteKeys.Attack1]);
                  if (NextAttack > 2)
                  {
                    MyRecentAttacks.Add((AttackType)eventData.Data[ByteKeys.Attack2]);
                  }
                  if (NextAttack > 3)
                  {
                    MyRecentAttacks.Add((AttackType)eventData.Data[ByteKeys.Attack3]);
                  }
                }
              }
              Direction = (ItemDirections)eventData.Data[ByteKeys.Direction];
              if (airId == -1)
              {
                LastMoveRatio = new CCPoint((float)eventData.Data[ByteKeys.MoveRatioX], (float)eventData.Data[ByteKeys.MoveRatioY]);
              }
              else
              {
                var itm = AI.GetMultiPlayerItem(airId);
                if (itm != null)
                {
                  CCPoint pos = new CCPoint((float)eventData.Data[ByteKeys.TargetPositionX], (float)eventData.Data[ByteKeys.TargetPositionY]);
                  CCPoint enemyRealPos = itm.RealPosition;
                  // The enemy is moved only when it is more than half a SizeConstant away from the
                  // sent target position on either axis.
                  if (Math.Abs(enemyRealPos.X - pos.X) > General.SizeConstant/2f || Math.Abs(enemyRealPos.Y - pos.Y) > General.SizeConstant/2f)
                  {
                    // If enemy position was close enough, keep it syncing smoothly
                    itm.RealPosition = pos;
                    if (itm.Parent != null)
                    {
                      itm.Parent.ReorderChild(itm, General.ZOrderStart - (int)pos.Y);
                    }
                  }
                }
              }
              if (eventData.Data.ContainsKey(ByteKeys.MoveState))
              {
                this.PlayerMoveState = (PlayerMoveState)eventData.Data[ByteKeys.MoveState];
              }
              // Runs after direction, move ratio, target position and move state are applied.
              AttackPlayer(attackType, airId);
            }
            break;
          case NetworkMessages.MultiPlayerMovingAttackPlayer:
            {
              // The attack id doubles as the sender's throw-item count, and the label is refreshed
              // only when that count changes.
              int movingId = (int)eventData.Data[ByteKeys.AttackId];
              CCPoint pos = new CCPoint((float)eventData.Data[ByteKeys.MovingItemPositionX], (float)eventData.Data[ByteKeys.MovingItemPositionY]);
              int itemType = (int)eventData.Data[ByteKeys.ItemType];
              bool isMoveNext = (bool)eventData.Data[ByteKeys.MovingItemMoving];
              ThrowItemInternal(pos, itemType, isMoveNext);
              if (movingId != MyThrowItemCount)
              {
                MyThrowItemCount = movingId;
                UpdateThrowItemCountLabel();
              }
            }
            break;
          case NetworkMessages.MultiPlayerEnemyHitByAttack:
            {
              CNEnemySpriteBase enemy = AI.GetMultiPlayerItem((int)eventData.Data[ByteKeys.EnemyId]) as CNEnemySpriteBase;
              ItemAnimations pAnimation = (ItemAnimations)eventData.Data[ByteKeys.PlayerAnimation];
              EnemyActions enemyAction = (EnemyActions)eventData.Data[ByteKeys.EnemyAction];
              int attackEnergy = (int)eventData.Data[ByteKeys.AttackEnergy];

              // This sync primarily for if an enemy hits a soul bound stunned player and caused the enemy to miss
              bool timerHitTest = (bool)eventData.Data[ByteKeys.TimerHitTest];

              float flyOffRatio = (float)eventData.Data[ByteKeys.FlyOffRatio];

              int currentScore = (int)eventData.Data[ByteKeys.CurrentScore];

              if (enemy != null)
              {
                // int.MaxValue is a marker: the enemy's current energy is used instead, and the
                // enemy adopts the reported action.
                if (attackEnergy == int.MaxValue)
                {
                  attackEnergy = enemy.Energy;
                  enemy.CurrentAction = enemyAction;
                }
                if (enemyAction == EnemyActions.Block && enemy.CurrentAction != EnemyActions.Block)
                {
                  // Reset animation to block
                  enemy.StopAllActions();
                  // Uses this player's current direction to pick the enemy's block animation.
                  enemy.RunAction(GetActionListFromDirection(this.Direction, true)[ItemAnimations.Block]);
                }
                this.PlayerAnimation = pAnimation;
                MyAttackFlyOffRatio = flyOffRatio;
  
                // The collision check runs with the received animation and fly-off ratio already
                // set, before the attack result and score are applied.
                CheckShapeCollision(this.Position, enemy.Position, Collision, enemy.Collision, FlipX, enemy.FlipX, GetAttackPolygons(), enemy.GetBodyPolygons());

                ProcessEnemyAttackUpdate(enemy, enemyAction, attackEnergy, timerHitTest);
                SetPlayerCurrentScore(currentScore);
              }
            }
            break;
          case NetworkMessages.MultiPlayerEnemyHitByThrowItem:
            {
              CNEnemySpriteBase enemy = AI.GetMultiPlayerItem((int)eventData.Data[ByteKeys.EnemyId]) as CNEnemySpriteBase;
              EnemyActions enemyAction = (EnemyActions)eventData.Data[ByteKeys.EnemyAction];
              int attackEnergy = (int)eventData.Data[ByteKeys.AttackEnergy];
              CNThrowItem throwItem = GetThrownItemFromId((int)eventData.Data[ByteKeys.ItemType]);
              CCPoint pos = new CCPoint((float)eventData.Data[ByteKeys.TargetPositionX], (float)eventData.Data[ByteKeys.TargetPositionY]);

              int currentScore = (int)eventData.Data[ByteKeys.CurrentScore];

              // Holding or Block will happen enemy side
              // Miss will happen enemy side since item either hits our screen or time runs out
              if (enemy != null && throwItem != null)
              {
                if (attackEnergy == int.MaxValue)
                {
                  attackEnergy = enemy.Energy;
                  enemy.CurrentAction = enemyAction;
                }
                
                // The enemy's position is overwritten only when the enemy itself allows the player
                // to update it.
                if (enemy.CanUpdatePositionByPlayer())
                {
                  enemy.RealPosition = pos;
                  if (enemy.Parent != null)
                  {
                    enemy.Parent.ReorderChild(enemy, General.ZOrderStart - (int)pos.Y);
                  }
                }

                // The hit is processed before the thrown item is removed.
                ProcessThrownItemUpdate(enemy, enemyAction, throwItem, attackEnergy);
                ProcessThrownItemRemoval(throwItem);
                SetPlayerCurrentScore(currentScore);
              }
            }
            break;
          case NetworkMessages.MultiPlayerRockAvoidMove:
            {
              // The direction keys carry the grid row and column here, and the tumble keys carry
              // the screen position.
              int newRow = (int)eventData.Data[ByteKeys.DirectionX];
              int newCol = (int)eventData.Data[ByteKeys.DirectionY];
              ((RockAvoidMiniGameAI)AI.GetAIFromType(typeof(RockAvoidMiniGameAI))).UpdateMultiPlayerCellPoint(newRow, newCol, this, true);
              CCPoint xyPos = new CCPoint((float)eventData.Data[ByteKeys.TumbleDirectionX], (float)eventData.Data[ByteKeys.TumbleDirectionY]);
              UpdateRockAvoidMove(xyPos);
            }
            break;
          case NetworkMessages.MultiPlayerWallCrushMove:
            {
              // StarCloud carries a value passed to the wall-crush AI, and the PrevPosition keys
              // carry the screen position.
              int cloud = (int)eventData.Data[ByteKeys.StarCloud];
              ((WallCrushMiniGameAI)AI.GetAIFromType(typeof(WallCrushMiniGameAI))).SetPlayerPosition(this, cloud);
              CCPoint xyPos = new CCPoint((float)eventData.Data[ByteKeys.PrevPositionX], (float)eventData.Data[ByteKeys.PrevPositionY]);
              UpdateWallCrushMove(xyPos);
            }
            break;
          case NetworkMessages.MultiPlayerFlyingFlapDragon:
            // Clears every running action before starting a new flap.
            this.StopAllActions();
            FlapDragon();
            break;
          case NetworkMessages.MultiPlayerPlayerRiseMove:
            // Only horizontal movement is taken; vertical movement is set to zero.
            this.MoveRatio = new CCPoint((float)eventData.Data[ByteKeys.DirectionX], 0);
            break;
          case NetworkMessages.MultiPlayerCliffJump:
            {
              float cliffY = (float)eventData.Data[ByteKeys.PrevPositionY];
              CliffJumpPlayer(cliffY);
              // The presence of the PlayerHit key is itself the flag; its value is not read.
              if (eventData.Data.ContainsKey(ByteKeys.PlayerHit))
              {
                ProcessCliffJumpHit();
              }
            }
            break;
          case NetworkMessages.MultiPlayerWallJump:
            WallJump();
            break;
          case NetworkMessages.MultiPlayerShowMiniGameBridgeRunnerPlayerSlide:
            // The presence of the PlayerSlide key alone decides the slide state.
            UpdateBridgeRunnerPlayerSlideState(eventData.Data.ContainsKey(ByteKeys.PlayerSlide));
            break;
          case NetworkMessages.MultiPlayerGetItemPlayer:
            // An ItemId means the player is entering a shop, which is allowed only when the enemy
            // count is zero. Without an ItemId, the message carries the purchase result and the
            // player leaves any open shop.
            if (eventData.Data.ContainsKey(ByteKeys.ItemId))
            {
              if (AI.GetEnemyCount(true) == 0)
              {
                CNShopSprite shop = AI.GetMultiPlayerItem((int)eventData.Data[ByteKeys.ItemId]) as CNShopSprite;
                if (shop != null)
                {
                  this.EnterToShop(shop);
                                    shop.InPlayers.Add(this);
                }
              }
            }
            else
            {
              int[] purchaseData = eventData.Data[ByteKeys.PurchaseData] as int[];
              // Expects at least three ints, in this order: special-attack level, throw-item
              // count, life count. A shorter or missing array skips the update, but the player
              // still exits the shop.
              if (purchaseData != null && purchaseData.Length >= 3)
              {
                MySpecialAttackLevel = purchaseData[0];
                MyThrowItemCount = purchaseData[1];
                MyLifeCount = purchaseData[2];
                UpdateSpecialAttackMeter();
                UpdateThrowItemCountLabel();
                UpdateLifeLabel();
              }
              if (MyShop != null)
              {
                this.ExitFromShop();
              }
            }
            break;
          case NetworkMessages.MultiPlayerSpecialAttack:
            this.SpecialAttackPlayer();
            break;
          case NetworkMessages.MultiPlayerShowSpecialAttackEnded:
            {
              CNEnemySpriteBase enemy = AI.GetMultiPlayerItem((int)eventData.Data[ByteKeys.EnemyId]) as CNEnemySpriteBase;
              // The NextAttack key is reused here to carry the special attack's energy.
              int energy = (int)eventData.Data[ByteKeys.NextAttack];

              switch (this.Player)
              {
                case PlayerTypes.Ninja:
                  CreateNinjaLightningAnimation(energy, enemy);
                  break;
                case PlayerTypes.Reina:
                  CreateReinaGroundPunchAnimation(energy, enemy);
                  break;
                case PlayerTypes.Daiki:
                  CreateDaikiTornadoAnimation(energy, enemy);
                  break;
                case PlayerTypes.Tarou:
                  {
                    // Only Tarou's animation takes a random generator, seeded from
                    // General.GetRandomSeed.
                    CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
                    CreateTarouDragonAnimation(energy, random, enemy);
                    break;
                  }
              }
            }
            break;
          case NetworkMessages.MultiPlayerSpecialAttackEnemyCollision:
            {
              CNEnemySpriteBase enemy = AI.GetMultiPlayerItem((int)eventData.Data[ByteKeys.EnemyId]) as CNEnemySpriteBase;
              // Only enemies that are not paused and are fully opaque can be hit.
              if (enemy != null && !enemy.Paused && enemy.Opacity == 255)
              {
                // A temporary item at the sent target position stands in for the explosion during
                // the collision check, and is cleaned up right after.
                CNItemSpriteBase explosion = new CNItemSpriteBase(this.LevelLayer);
                explosion.RealPosition = new CCPoint((float)eventData.Data[ByteKeys.TargetPositionX],
                                                    (float)eventData.Data[ByteKeys.TargetPositionY]);
                int attackEnergy = (int)eventData.Data[ByteKeys.AttackEnergy];
                ProcessSpecialAttackItemEnemyCollision(explosion, enemy, attackEnergy);
                explosion.Cleanup();
              }
            }
            break;
          case NetworkMessages.MultiPlayerEndEnemyDeathAnimation:
            // HandleDeath decides between the return-soul animation and ending the soul-rise
            // animation.
            if ((bool)eventData.Data[ByteKeys.HandleDeath])
            {
              RunReturnSoulAnimation();
            }
            else
            {
              EndSoulRiseAnimation(true);
            }
            break;
          case NetworkMessages.MultiPlayerPlayerHit:
            // Makes sure this is NEVER animated again
            // For instance we show blood, but it was actually an energy dash we blocked for instance so remove all animations and display setting
            if (CurrentPlayerAction != PlayerActions.Death)
            {
              // Energy goes to zero and all running actions are stopped before the hit-ended
              // handling, and visibility is forced on.
              this.Energy = 0;
              this.StopAllActions();
              this.Visible = true;

              if (this.CurrentPlayerAction != PlayerActions.Hit)
              {
                this.CurrentPlayerAction = PlayerActions.Hit;
              }

              
              this.EnemyHitAnimationEnded(true);
            }
            break;
          default:
            processState = MultiPlayerProcessState.NotProcessed;
            break;
        }

        if (CurrentPlayerAction != PlayerActions.Fall && CurrentPlayerAction != PlayerActions.Death && ShadowSprite != null && ShadowSprite.Opacity == 0)
        {
          ShadowSprite.Opacity = 0;
        }
      }

      return processState;
    }

    private void ResetIdleCounter()
    {
      // Sets the counter to a random value from 10 up to, but not including, 15.
      this.MyIdleCounter = 10f + (float)CCRandom.NextDouble() * 5f;
    }

    private void PlayExtraIdle()
    {
      StopAllActions();
      // Always plays the downward-facing extra idle animation. Setting the counter to
      // float.MaxValue keeps it from firing again until ExtraIdleFinished resets it.
      this.RunAction(this.GetActionListFromDirection(ItemDirections.Down, false)[ItemAnimations.ExtraIdle]);
      this.MyIdleCounter = float.MaxValue;
    }

    private void ExtraIdleFinished()
    {
      // Goes back to the idle animation for the current direction and draws a new idle delay.
      this.RunAction(this.GetActionListFromDirection(this.Direction, false)[ItemAnimations.Idle]);
      ResetIdleCounter();
    }

    private void ShowImpactEffect(CCPoint position, bool bigger = false)
    {
      CCSprite effect = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("ImpactEffect_0.png"));
      // The effect is anchored at its bottom center, 18 units below the given point, and tinted
      // with this sprite's color.
      effect.AnchorPoint = new CCPoint(0.5f, 0);
      effect.Position = position + new CCPoint(0, -18f);
      effect.Color = this.Color;
      // One z step below what its Y alone would give, so it draws under sprites at the same
      // height.
      LevelLayer.GroundLayer.AddChild(effect, General.ZOrderStart - (int)effect.PositionY - 1);
      // Passes 0 as the third argument for the bigger effect and 2 otherwise.
      CCAnimate anim = CreateAnimation("ImpactEffect", 0.075f, bigger ? 0 : 2, 5);
      CCRemoveSelf remove = new CCRemoveSelf();
      // The sprite removes itself once the animation finishes.
      effect.RunAction(new CCSequence(anim, remove));
      if (Settings.PlaySound)
      {
        // Played at a quarter of full volume, and only when sound is enabled.
        CCSimpleAudioEngine.SharedEngine.PlayEffect("GroundImpact", false, 0.25f);
      }
    }

    private void ShowRandomBubble(CCNode sender, object data)
    {
      // data must be a boxed float giving the total display time. The grow, wait and shrink steps
      // below add up to that time; for example, 2 seconds gives 0.1 + 1.8 + 0.1.
      float time = (float)data;
      CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
      // Picks one of the icon values 0 through 8.
      BubbleIcons icon = (BubbleIcons)random.Next(9);
      CreateSpeechBubble(icon);

      // The bubble sits at a quarter of the sprite's width when flipped and at three quarters
      // otherwise, at half height. A flipped bubble is also mirrored and anchored at its
      // bottom-right corner.
      MyBubbleSprite.Position = new CCPoint(this.FlipX ? this.ContentSize.Width / 4 : this.ContentSize.Width * 3 / 4, this.ContentSize.Height / 2);
      if (this.FlipX)
      {
        MyBubbleSprite.FlipX = this.FlipX;
        MyBubbleSprite.AnchorPoint = new CCPoint(1, 0);
      }
      // Starts at scale zero so the scale-up step makes it grow into view.
      MyBubbleSprite.Scale = 0;
      AddChild(MyBubbleSprite);

      CCScaleTo scaleUp = new CCScaleTo(0.1f, 1f);
      CCDelayTime waitTime = new CCDelayTime(time - 0.2f);
      CCScaleTo scaleDown = new CCScaleTo(0.1f, 0f);
      CCCallFunc remove = new CCCallFunc(this.CleanSpeechBubble);
      CCSequence seq = new CCSequence(scaleUp, waitTime, scaleDown, remove);
      MyBubbleSprite.RunAction(seq);
    }

    public void ShowSpeechBubble(BubbleIcons icon)
    {
      // One seeded generator supplies both random waits below.
      CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());

      CreateSpeechBubble(icon);

      MyBubbleSprite.Position = new CCPoint(this.FlipX ? this.ContentSize.Width / 4 : this.ContentSize.Width * 3 / 4, this.ContentSize.Height / 2);
      if (this.FlipX)
      {
        MyBubbleSprite.FlipX = this.FlipX;
        MyBubbleSprite.AnchorPoint = new CCPoint(1, 0);
      }
      MyBubbleSprite.Scale = 0;
      AddChild(MyBubbleSprite);

      // As opposed to hero speaking balloons and cliff jump balloon, which are short
      CCScaleTo scaleUp = new CCScaleTo(0.5f, 1f);

      // The bubble stays fully shown for 1 to 3 seconds. It then shrinks and stays in place for a
      // further 3 to 9 whole seconds, since Next(7) gives 0 to 6, before CleanSpeechBubble runs.
      CCDelayTime waitTime = new CCDelayTime(1.0f + (float)random.NextDouble() * 2.0f);
      CCScaleTo scaleDown = new CCScaleTo(0.5f, 0f);
      CCDelayTime waitTime2 = new CCDelayTime(3 + random.Next(7));
      CCCallFunc remove = new CCCallFunc(this.CleanSpeechBubble);
      CCSequence seq = new CCSequence(scaleUp, waitTime, scaleDown, waitTime2, remove);
      MyBubbleSprite.RunAction(seq);
    }

    #endregion Public Methods
  }
}
