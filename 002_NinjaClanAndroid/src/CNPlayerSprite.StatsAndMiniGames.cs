/*
 * Runs the player's shop screen, exposes and syncs the player's stats, saves and restores them as
 * text, and drives the sprite through several mini-game movement modes. Gamepad directions in the
 * shop move a selection index and move points between a shared pool (MySkillPurchaseCount) and
 * temporary per-item counters. CommitShopPurchases later folds those counters into the real stats.
 * GetPlayerState and SetPlayerState round-trip those stats as a '#'-separated key:value string.
 * The mini-game methods build cocos2d action sequences whose callbacks switch state fields, which
 * other code reads back through the getters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Cocos2D;
using CocosDenshion;
using SyteVik;

namespace SyteVik
{
  public partial class CNPlayerSprite : CNItemSpriteBase
  {
    
    /// <summary>
    /// Handles one gamepad direction on the shop screen. Up and Down move the selection, where -1
    /// means the back/exit button is selected. Left and Right refund or spend one point on the
    /// selected item. Any change to the selection also swaps the back button's frame and refreshes
    /// the highlight.
    /// </summary>
    private void ProcessShopGamePadDirection(ItemDirections direction)
    {
      // save current shop selection
      Int32 oldShopIndex = MyShopSelectionIndex;
      
      // Example with 3 items: Down walks 0→1→2→-1 and then stays at -1. Up from -1 wraps to 2,
      // then goes 1→0 and stops at 0.
      switch (direction)
      {
        case ItemDirections.Down:          
          // The upper bound is Count - 1, so Down from the last item falls through to the -1 (back
          // button) branch rather than going past the list.
          if (MyShopSelectionIndex >= 0 && MyShopSelectionIndex < MyShopCurrentMenu.Items.Count - 1)
          {
            MyShopSelectionIndex++;
          }
          else if (MyShopSelectionIndex != -1)
          {
            MyShopSelectionIndex = -1;
          }
          
          break;
          
        case ItemDirections.Up:          
          // Up at index 0 deliberately does nothing; only Up from the back button wraps to the
          // last item.
          if (MyShopSelectionIndex > 0)
          {
            MyShopSelectionIndex--;
          }
          else if (MyShopSelectionIndex == -1)
          {
            MyShopSelectionIndex = MyShopCurrentMenu.Items.Count - 1;
          }
          
          break;
          
        case ItemDirections.Left:
        case ItemDirections.Right:          
          // Left/Right do nothing while the back button is selected, so the item lookup below
          // always uses a valid index.
          if (MyShopSelectionIndex != -1)
          {
            ShopMenuItem selectedMenuItem = MyShopCurrentMenu.Items[MyShopSelectionIndex];            
            
            if (selectedMenuItem.ItemType == ShopItemTypes.ProgressItem)
            {
              // For progress items the menu item's Tag holds the PlayerAbilities value, and its
              // child sprites are tagged 1..10 as bars (see UpdateShopProgressItem).
              PlayerAbilities ability = (PlayerAbilities)selectedMenuItem.MenuItem.Tag;
              

              int currentMaxAbility = MyPlayerAbilities[ability]; 
              int currentTempAbility = MyTempPlayerAbilities[ability];

              // Left only refunds points spent in this shop visit (the temp value), so owned
              // levels can never be sold back.
              if (direction == ItemDirections.Left && currentTempAbility > 0)
              {
                MyTempPlayerAbilities[ability]--;
                MySkillPurchaseCount++;
                MyShopPowerCountLabel.Text = Translation.Sentences[SentenceDefinitions.PowerCountLeft].ToUpperInvariant().Replace("İ", "I").Replace("#", MySkillPurchaseCount.ToString());

                UpdateShopProgressItem(selectedMenuItem); 
              }
              else if (direction == ItemDirections.Right && MySkillPurchaseCount > 0 && (currentTempAbility + currentMaxAbility) < 10)
              {                
                MyTempPlayerAbilities[ability]++;
                MySkillPurchaseCount--;
                MyShopPowerCountLabel.Text = Translation.Sentences[SentenceDefinitions.PowerCountLeft].ToUpperInvariant().Replace("İ", "I").Replace("#", MySkillPurchaseCount.ToString());

                UpdateShopProgressItem(selectedMenuItem); 
              }
              
            }
            else
            {
              // These items show their total in a BMFont label, a child of the menu item tagged
              // with the item type's integer value.
              switch(selectedMenuItem.ItemType)
              {
                case ShopItemTypes.ThrowItem:
                  if (direction == ItemDirections.Right && MySkillPurchaseCount > 0)
                  {
                    // One point buys 20 throw items, and Left removes a batch of 20 again. The
                    // temp count therefore stays a multiple of 20 and never goes below zero.
                    MyTempThrownItemCount += 20;
                    MySkillPurchaseCount--;
                  }
                  else if ( direction == ItemDirections.Left && MyTempThrownItemCount > 0)
                  {
                    MyTempThrownItemCount -= 20;
                    MySkillPurchaseCount++;
                  }
                
                  CCLabelBMFont throwItemLabel = (CCLabelBMFont) selectedMenuItem.MenuItem.GetChildByTag((int) selectedMenuItem.ItemType);
                  
                  MyShopPowerCountLabel.Text = Translation.Sentences[SentenceDefinitions.PowerCountLeft].ToUpperInvariant().Replace("İ", "I").Replace("#", MySkillPurchaseCount.ToString());
                  // The label shows owned plus pending throw items. Example: 15 owned and 2
                  // batches pending shows 55.
                  throwItemLabel.Text = (MyThrowItemCount + MyTempThrownItemCount).ToString();
                
                  // Plain font means nothing is pending for this item; yellow marks a pending
                  // purchase.
                  if (MyTempThrownItemCount == 0)
                  {
                    throwItemLabel.FntFile = "InGameNameFont.fnt";
                  }
                  else
                  {
                    throwItemLabel.FntFile = "InGameNameYellowFont.fnt";                    
                  }
                  throwItemLabel.IsAntialiased = false;
                  break;
                  
                case ShopItemTypes.MagicItem:
                  // Special attack level is capped at 4 in total. Example: level 2 allows at most
                  // 2 pending increments.
                  if (direction == ItemDirections.Right && MySkillPurchaseCount > 0 && (MySpecialAttackLevel + MyTempSpecialAttackCount) < 4)
                  {
                    MyTempSpecialAttackCount++;
                    MySkillPurchaseCount--;
                  }
                  else if (direction == ItemDirections.Left && MyTempSpecialAttackCount > 0)
                  {
                    MyTempSpecialAttackCount--;
                    MySkillPurchaseCount++;
                  }

                  CCLabelBMFont specialAttackCountLabel = (CCLabelBMFont) selectedMenuItem.MenuItem.GetChildByTag((int) selectedMenuItem.ItemType);

                  MyShopPowerCountLabel.Text = Translation.Sentences[SentenceDefinitions.PowerCountLeft].ToUpperInvariant().Replace("İ", "I").Replace("#", MySkillPurchaseCount.ToString());
                  specialAttackCountLabel.Text = (MySpecialAttackLevel + MyTempSpecialAttackCount).ToString();
                
                  // Red font marks a total that has reached the cap of 4, but only when part of it
                  // is pending. A level of 4 already owned with nothing pending stays plain.
                  if (MyTempSpecialAttackCount == 0)
                  {
                    specialAttackCountLabel.FntFile = "InGameNameFont.fnt";
                  }
                  else if ((MySpecialAttackLevel + MyTempSpecialAttackCount) == 4)
                  {                    
                    specialAttackCountLabel.FntFile = "InGameNameRedFont.fnt";                    
                  }
                  else
                  {
                    specialAttackCountLabel.FntFile = "InGameNameYellowFont.fnt";
                  }
                  specialAttackCountLabel.IsAntialiased = false;
                  break;
                  
                case ShopItemTypes.LifeItem:
                  // Lives have no cap here; any remaining point can be turned into one extra life.
                  if (direction == ItemDirections.Right && MySkillPurchaseCount > 0)
                  {
                    MyTempLifeCount++;
                    MySkillPurchaseCount--;
                  }
                  else if (direction == ItemDirections.Left && MyTempLifeCount > 0)
                  {
                    MyTempLifeCount--;
                    MySkillPurchaseCount++;
                  }
                  
                  CCLabelBMFont lifeItemLabel = (CCLabelBMFont) selectedMenuItem.MenuItem.GetChildByTag((int) selectedMenuItem.ItemType);                  
                  
                  MyShopPowerCountLabel.Text = Translation.Sentences[SentenceDefinitions.PowerCountLeft].ToUpperInvariant().Replace("İ", "I").Replace("#", MySkillPurchaseCount.ToString());
                  lifeItemLabel.Text = (MyLifeCount + MyTempLifeCount).ToString();

                  if (MyTempLifeCount == 0)
                  {
                    lifeItemLabel.FntFile = "InGameNameFont.fnt";
                  }
                  else
                  {
                    lifeItemLabel.FntFile = "InGameNameYellowFont.fnt";
                  }
                  lifeItemLabel.IsAntialiased = false;
                  break;                  
              }
            }
          }
          break;
      }
      
      // check if selection changed
      if (oldShopIndex != MyShopSelectionIndex)
      {
        // Entering the back button shows its enabled frame. Leaving it for an item shows the
        // disabled frame. Moves between two items leave the frame as it is.
        if (MyShopSelectionIndex == -1)
        {
          MyShopBackExitButton.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("shop_button_enabled.png");
        }
        else if (oldShopIndex == -1)
        {
          MyShopBackExitButton.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("shop_button_disabled.png");          
        }
            
        UpdateShopSelection();       
      }
      
      // play click sound
      if (Settings.PlaySound)
      {
        // The click sound plays for every direction, even when nothing changed, for example Up at
        // index 0.
        CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwing2", false, 0.25f);      
      }
      
    }
    
    
    
    /// <summary>
    /// Redraws the ten bar sprites of a progress item from the owned and pending levels of its
    /// ability. Called after each Left/Right change so the bars match the counters.
    /// </summary>
    private void UpdateShopProgressItem(ShopMenuItem menuItem)
    {
      PlayerAbilities ability = (PlayerAbilities)menuItem.MenuItem.Tag;
      
      int currentMaxAbility = MyPlayerAbilities[ability]; 
      int currentTempAbility = MyTempPlayerAbilities[ability];        
                        
                       
      // based on new ability values - update the progress items
      CCSpriteFrame grayBar = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("shop_bar_gray.png");
      // Owned levels use the bar in the current shop color, pending levels use yellow, and the
      // rest are gray.
      CCSpriteFrame maxAbilityBar = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("shop_bar_" + MyShopColor + ".png");
      CCSpriteFrame tempAbilityBar = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("shop_bar_yellow.png");
      
      // Bars are child sprites tagged 1..10. Example: owned 3, pending 2 gives bars 1-3 in the
      // shop color, 4-5 yellow and 6-10 gray.
      for (int p = 1; p <= 10; p++)
      {
        CCSprite barSprite = (CCSprite) menuItem.MenuItem.GetChildByTag(p);
        
        if (p <= currentMaxAbility)
        {
          barSprite.DisplayFrame = maxAbilityBar;
        }
        else if (p <= currentMaxAbility + currentTempAbility)
        {
          barSprite.DisplayFrame = tempAbilityBar;                  
        }
        else
        {
          barSprite.DisplayFrame = grayBar;                  
        }
      }
    }
    
    
    
    /// <summary>
    /// Applies every pending shop change to the real stats, clears the pending counters and
    /// refreshes the HUD. It should run once when the shop closes, after all gamepad input has been
    /// handled.
    /// </summary>
    private void CommitShopPurchases()
    {
      // power purchases
      foreach (PlayerAbilities ability in Enum.GetValues(typeof(PlayerAbilities)))
      {
        // The temp value is zeroed right after it is added, so a second call adds nothing more.
        MyPlayerAbilities[ability] += MyTempPlayerAbilities[ability];
        MyTempPlayerAbilities[ability] = 0;
      } 
      MySpecialAttackLevel += MyTempSpecialAttackCount;
      MyThrowItemCount += MyTempThrownItemCount;          
      MyLifeCount += MyTempLifeCount;      
      
      // temp purchases
      MyTempSpecialAttackCount = 0;
      MyTempThrownItemCount = 0;
      MyTempLifeCount = 0;      
      
      // update ui
      UpdateSpecialAttackMeter();
      UpdateThrowItemCountLabel();
      UpdateLifeLabel();
      
      // update skill score based on remaining points at the end of shop
      MySkillPurchaseCount -= Settings.ExtraPowerGems;
      // Points that came from ExtraPowerGems and OfferWallCredits are taken off before the
      // leftover points count toward skill score. Example: 5 left, 2 gems, 1 credit adds 2 to
      // skill score. The result can be negative and lower the score.
      MySkillPurchaseCount -= Settings.OfferWallCredits;
      MySkillScore += MySkillPurchaseCount;
    }
    
    
    
    /// <summary>
    /// Returns the LifeCount of the player.
    /// </summary>
    public Int32 GetPlayerLifeCount()
    {
      return MyLifeCount;
    }
    
    
    
    /// <summary>
    /// Returns the throw item count of the player.
    /// </summary>
    public Int32 GetPlayerThrowItemCount()
    {
      return MyThrowItemCount;
    }
    
    
    
    /// <summary>
    /// Sets the amount of throw item count for the player.
    /// </summary>
    public void SetPlayerThrowItemCount(Int32 count)
    {
      // Only remote players or the mobile game accept an outside value; for a local player in
      // other modes the call is ignored. The label is refreshed only when the value actually
      // changes.
      if (PlayerManager == PlayerManagers.Remote || General.IsMobileGame)
      {
        if (MyThrowItemCount != count)
        {
          MyThrowItemCount = count;
          UpdateThrowItemCountLabel();
        }
      }
    }
    
    
    
    /// <summary>
    /// Returns the special attack level of the player.
    /// </summary>
    public Int32 GetPlayerSpecialAttackLevel()
    {
      return MySpecialAttackLevel;
    }
    
    
    
    /// <summary>
    /// Sets the remote player's special attack level.
    /// </summary>
    public void SetPlayerSpecialAttackLevel(Int32 level)
    {
      // Same gate as the throw count setter: applied only for remote players or the mobile game,
      // and the meter is redrawn only on a change.
      if (PlayerManager == PlayerManagers.Remote || General.IsMobileGame)
      {
        if (MySpecialAttackLevel != level)
        {
          MySpecialAttackLevel = level;
          UpdateSpecialAttackMeter();
        }
      }
    }
    
    
    
    /// <summary>
    /// Sets the LifeCount of the player.
    /// </summary>
    public void SetPlayerLifeCount(Int32 life)
    {
      // Same gate as the other stat setters; the life label is redrawn only when the count
      // differs.
      if (PlayerManager == PlayerManagers.Remote || General.IsMobileGame)
      {
        if (MyLifeCount != life)
        {
          MyLifeCount = life;
          UpdateLifeLabel();
        }
      }
    }
    
    
        
    /// <summary>
    /// Returns the current score of the player.
    /// </summary>
    public Int32 GetPlayerCurrentScore()
    {
      return MyScore;      
    }
    
    
    
    /// <summary>
    /// Returns the hit bonus for local multi game.
    /// </summary>
    public Int32 GetPlayerHitBonus()
    {      
      return MyMobileHitBonus;
    }
    
    
    
    /// <summary>
    /// Returns the health bonus.
    /// </summary>
    public Int32 GetPlayerHealthBonus()
    {
      // Remaining health is every spare life counted as a full 200-point bar, plus the current
      // Energy. It is scaled by how far DifficultyRatio is below 2.25 and then halved. Example:
      // ratio 1.0, 2 lives, Energy 100 gives 1.25 × 500 / 2 = 312.5, truncated to 312.
      Int32 healthBonus = (Int32) ((2.25f - Settings.DifficultyRatio) * (MyFullEnergy * MyLifeCount + Energy) / 2.0f);
      // A DifficultyRatio above 2.25 makes the product negative, so the bonus is clamped to zero.
      return healthBonus >= 0 ? healthBonus : 0;
    }
    
    
    
    /// <summary>
    /// Returns the success rate taking into account the ratio to initial health value.
    /// </summary>
    public Single GetPlayerSuccessRate()
    {
      // Uses the same health total as the bonus, divided by the starting energy. The numerator is
      // cast to float first, so this is a float division. Example: 2 lives, 100 Energy and a start
      // energy of 500 gives 1.0.
      return (float) (MyFullEnergy * MyLifeCount + Energy) / MyMobileStartEnergy;
    }
    
    
    
    /// <summary>
    /// Sets the current score of the player.
    /// </summary>
    public void SetPlayerCurrentScore(Int32 score)
    {
      // Setting the same score again does nothing, so skill score only moves by real changes.
      if (MyScore != score)
      {
        // The change can be negative, and then skill score drops by the same scaled amount.
        Int32 incrementAmount = score - MyScore;
        
        // update skill score
        MySkillScore += (float) incrementAmount / (General.IsMobileGame ? 100 : 10000);
        
        // update current score
        MyScore = score;

        UpdateScoreLabel();
      }
    }
    
    
    public Int32 GetPlayerId()
    {
      // Remote players are identified by their multiplayer number; local players use their local
      // index.
      if (PlayerManager == PlayerManagers.Remote)
      {
        return MultiPlayerNo;
      }
      else
      {
        // local player
        return PlayerIndex;
      }
    }
    
    
    /// <summary>
    /// Falls the player down.
    /// </summary>
    public void FallToSewer(CNItemSpriteBase manHoleSprite)
    {
      // stop all actions
      StopAllActions();
      
      // move the player to man hole sprite
      RealPosition = manHoleSprite.Position + new CCPoint(0, manHoleSprite.ContentSize.Height / 2);
      
      // show falling animation
      CurrentPlayerAction = PlayerActions.Hit;
      // The sprite is paused while the fall plays out. The sequence below ends in WalkOutManHole,
      // which queues a CNPause(false) after the walk-out move.
      Paused = true;
      
      // beginning      
      CCAnimate beginAction = CreateAnimation(PlayerTypePrefix + "_LightsOut", 0.075f, 0, 2);      
      // The slip sound and later the splash sound are steps inside the sequence, so they fire at
      // those points in the animation rather than right away.
      CNPlaySound slipSound = new CNPlaySound("OilSlip", Settings.PlaySound);
      CCDelayTime waiter = new CCDelayTime(0.1f);
      
      // sewer
      CCAnimate fallAction = CreateAnimation(PlayerTypePrefix + "_LightsOut", 0.075f, 3, 5);
      CNPlaySound splashSound = new CNPlaySound("SplashIn", Settings.PlaySound);

      // end
      CCAnimate endAction = CreateAnimation(PlayerTypePrefix + "_LightsOut", 0.075f, 6, 12);
      // Hidden, the sprite waits 0.25 s and is shifted 6 units down by a zero-duration move. It
      // then reappears and plays the edge-climb frames.
      CCHide hideAction = new CCHide();
      CCDelayTime delayAction = new CCDelayTime(0.25f);
      CNMoveBy moveAction = new CNMoveBy(0, new CCPoint(0, -6), LevelLayer, true);
      CCShow showAction = new CCShow();
      CCAnimate edgeclimbAction = CreateAnimation(PlayerTypePrefix + "_EdgeClimb", 0.15f, 0, 3);

      CCCallFunc callWalkOutManHole = new CCCallFunc(WalkOutManHole);
      
      // The order of the steps matters: fall frames 0-2, then 3-5, then 6-12. Only after the climb
      // does control pass to WalkOutManHole.
      RunAction(new CCSequence(beginAction, slipSound, waiter, fallAction, splashSound, endAction, hideAction, delayAction, moveAction, showAction, edgeclimbAction, callWalkOutManHole));
    }
    
    
    private void WalkOutManHole()
    {
      // The shadow is shown again as the player walks out.
      ShadowSprite.Visible = true;

      // The walk-out moves half a SizeConstant straight down, with Direction set to Down to match.
      CCPoint moveAmount = new CCPoint(0, -General.SizeConstant / 2.0f);
      
      // Both move ratios are cleared so no leftover input movement mixes with the scripted walk.
      LastMoveRatio = CCPoint.Zero;
      MoveRatio = CCPoint.Zero;

      Direction = ItemDirections.Down;
      
      CCSpeed walk = (CCSpeed) GetActionListFromDirection(Direction, true)[ItemAnimations.Walk];
      walk.Speed = 0.5f;
      
      // Duration is distance / MoveSpeed / walk speed. Example: SizeConstant 32 gives 16 / 80 /
      // 0.5 = 0.4 s, so the move matches the walk animation running at half speed.
      CNMoveBy walkAction = new CNMoveBy(moveAmount.Length / MoveSpeed / walk.Speed, moveAmount, LevelLayer, true);
      CNPause pause = new CNPause(false);
      CCCallFuncND hitItem = new CCCallFuncND(ActionEnded, ItemAnimations.Hit);

      // The walk animation runs as its own action, separate from the move sequence. The sequence
      // then unpauses the sprite and reports the Hit animation as ended through ActionEnded.
      RunAction(walk);
      RunAction(new CCSequence(walkAction, pause, hitItem));
    }
    
    
    /// <summary>
    /// Return the dragon color prefix.
    /// </summary>
    public String GetDragonColorPrefix()
    {
      // Player types without a case return an empty prefix, which leads to dragon frame names with
      // no color part.
      String colorPrefix = string.Empty;
      switch (Player)
      {
        case PlayerTypes.Ninja:
          colorPrefix = "Grey";
          break;

        case PlayerTypes.Reina:
          colorPrefix = "Blue";
          break;
          
        case PlayerTypes.Daiki:
          colorPrefix = "Red";
          break;
          
        case PlayerTypes.Tarou:
          colorPrefix = "Green";
          break;
      }
      
      return colorPrefix;
    }
    
    
    /// <summary>
    /// Prepares the player sprite to be able to flap.
    /// </summary>
    public void PrepareForFlappyDragonGame()
    {
      // dragon fly animation
      MyRightAnimations.Add(ItemAnimations.Fly, CreateAnimation(GetDragonColorPrefix() + "Dragon_Fly", 0.05f, 0, 3));
      
      // dragon idle animation
      MyRightAnimations.Add(ItemAnimations.DragonIdle, new CCRepeatForever(CreateAnimation(GetDragonColorPrefix() + "Dragon_Idle", 0.075f, 0, 1)));
      
      // Adds the fly and idle dragon animations that FlapDragon reads, so it must run before the
      // first flap. It also clears the current action.
      CurrentPlayerAction = PlayerActions.None;
    }
    
    
    /// <summary>
    /// Flaps the dragon.
    /// </summary>
    public void FlapDragon()
    {
      // A falling dragon ignores flaps outside campaign play; in campaign play it can still flap
      // while falling.
      if (CurrentPlayerAction == PlayerActions.Fall && !Settings.IsCampaignPlay())
      {
        return;
      }
      
      // stop previous fly action
      CCAction previousFlapAction = GetActionByTag(40);
      // Only the animation sequence carries tag 40, so stopping it does not affect movement
      // sequences from earlier flaps. Those keep running alongside the new one.
      if (previousFlapAction != null)
      {        
        StopAction(previousFlapAction);
      }
      
      // Raising is set at once, while the flapping flag is switched on and off by the move
      // sequence's own callbacks.
      MyIsDragonFlapping = false;
      MyIsDragonRaising = true;
      
      // flying flap animation      
      CCAnimate fly = (CCAnimate) MyRightAnimations[ItemAnimations.Fly];                  
      CCRepeatForever idle = (CCRepeatForever) MyRightAnimations[ItemAnimations.DragonIdle] ;
      CCSequence flapAction = new CCSequence(fly, idle);
      // The tag lets the next flap find and stop this animation.
      flapAction.Tag = 40;
      RunAction(flapAction);
      
      // flap action with ease
      CCCallFuncND changeRaiseStateOn = new CCCallFuncND(ChangeDragonFlapState, true);
      // The move rises one SizeConstant in 0.25 s and eases back down the same distance in 0.5 s,
      // so each flap adds no net height.
      CNEaseSineOut a = new CNEaseSineOut(new CCMoveBy(0.25f, new CCPoint(0, General.SizeConstant)));
      CNEaseSineIn b = new CNEaseSineIn(new CCMoveBy(0.5f, new CCPoint(0, -General.SizeConstant)));
      CCCallFuncND changeRaiseStateOff = new CCCallFuncND(ChangeDragonFlapState, false);
      RunAction(new CCSequence(changeRaiseStateOn, a, b, changeRaiseStateOff));
      
      
      // set raise state to false after delay
      CCDelayTime turnOffRaiseDelay = new CCDelayTime(a.Duration + (float) CCRandom.NextDouble() * b.Duration);
      // Raise state turns off at a random moment between 0.25 s and 0.75 s after the flap
      // (a.Duration plus a random share of b.Duration).
      CCCallFuncND changeRaiseStateAction = new CCCallFuncND(ChangeDragonRaiseState, false);
      RunAction(new CCSequence(turnOffRaiseDelay, changeRaiseStateAction));
      
      
      // make sure that when game is paused flap still occurs after the flap
      if (Paused)
      {
        // While Paused stays true, each flap queues another one 0.75 s later, so flapping repeats
        // by itself.
        CCDelayTime flapDelay = new CCDelayTime(a.Duration + b.Duration);
        CCCallFunc delayedFlap = new CCCallFunc(FlapDragon);
        RunAction(new CCSequence(flapDelay, delayedFlap));
      }

      if (Settings.PlaySound)
      {
        CCSimpleAudioEngine.SharedEngine.PlayEffect("DragonFlap");
        // The breath sound plays on top of the flap sound for roughly a quarter of flaps (draws
        // above 75).
        if (CCRandom.Next(100) > 75)
        {
          CCSimpleAudioEngine.SharedEngine.PlayEffect("HorseBreath");
        }
      }
    }
    
    
    /// <summary>
    /// Change the flaping state of the player sprite.
    /// </summary>
    private void ChangeDragonFlapState(CCNode sender, object data)
    {
      Boolean flapState = (bool) data;
      // The fall ratio is reset only on a change from flapping to not flapping; setting false
      // twice, or setting true, leaves it alone.
      if (!flapState && flapState != MyIsDragonFlapping)
      {
        ResetDragonFallRatio();
      }
      MyIsDragonFlapping = flapState;
    }
    
    
    /// <summary>
    /// Change the drgon raise state which makes it fall after bar player stops for a while.
    /// </summary>
    private void ChangeDragonRaiseState(CCNode sender, object data)
    {
      MyIsDragonRaising = (bool) data;
    }
    
    
    /// <summary>
    /// Resets the drag drawing ratio of the dragon.
    /// </summary>
    private void ResetDragonFallRatio()
    {
      // The starting fall ratio for the dragon, set whenever a flap ends.
      MyDragonFallRatio = 1.25f;
    }
    
    
    /// <summary>
    /// Return the fly state of the dragon.
    /// </summary>
    public Boolean GetDragonRaiseState()
    {
      return MyIsDragonRaising;
    }
    
    
    /// <summary>
    /// Jumps the player to unknown heights.
    /// </summary>
    public void CliffJumpPlayer(Single jumpHeight = 32)
    {
      // change cliff jump state
      MyCliffJumpState = CliffJumpState.Jump;
      
      // reset the fall ratio
      ResetCliffJumpFallRatio();
      
      // stop all actions
      StopAllActions();
      
      // reset rotation & anchor
      Rotation = 0;
      // The anchor moves to the bottom center so the jump is measured from the feet; one of the
      // special poses moves it again.
      AnchorPoint = new CCPoint(0.5f, 0);

      // start from the character pose
      CCFastRandom rand = new CCFastRandom((int) General.GetRandomSeed());
      // Draws 0-99 from a newly seeded generator: 0-89 gives the jump animation (90%), 90-95 the
      // normal trampoline pose, 96-97 the spinning pose turning +360 per second, and 98-99 the
      // same pose turning the other way.
      int num = rand.Next(100);
      if (num < 90)
      {
        // The jump frames end at index 7 for Ninja and 6 for the other characters, played at half
        // speed.
        RunAction(new CCSpeed(CreateAnimation(PlayerTypePrefix, "Jump", "Right", 0.05f, 0, (Player == PlayerTypes.Ninja ? 7 : 6)), 0.5f));
      }
      else
      {
        if (num <= 95)
        {
          // normal trampoline pose
          DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(PlayerTypePrefix + "_TrampolinePose_0.png");
        }
        else
        {
          // special trampoline pose
          DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(PlayerTypePrefix + "_TrampolinePose_1.png");
          // The spinning pose rotates around a point a quarter of the way up instead of the feet.
          AnchorPoint = new CCPoint(0.5f, 0.25f);
          
          CCRepeatForever infinite = new CCRepeatForever(new CCRotateBy(1, (num <= 97) ? 360 : -360));
          RunAction(infinite);
        }
      }
      
      // now go up
      CNEaseSineOut raise = new CNEaseSineOut(new CCMoveBy(0.5f, new CCPoint(0, jumpHeight)));

      // change cliff jump state
      CCCallFuncND setStateJumpFall = new CCCallFuncND(ChangeCliffJumpState, CliffJumpState.JumpFall);
      
      // now fall down
      CNEaseSineIn fall = new CNEaseSineIn(new CCMoveBy(0.5f, new CCPoint(0, -jumpHeight / 2)));
      
      // change cliff jump state
      CCCallFuncND setFreeFall = new CCCallFuncND(ChangeCliffJumpState, CliffJumpState.FreeFall);

      // The rise goes up jumpHeight in 0.5 s, the state becomes JumpFall, the fall drops half that
      // in 0.5 s, and the state becomes FreeFall. Example: the default 32 ends 16 units above the
      // start.
      RunAction(new CCSequence(raise, setStateJumpFall, fall, setFreeFall));
      
      // sound effect
      if (Settings.PlaySound)
      {
        CCSimpleAudioEngine.SharedEngine.PlayEffect("TrampolineJump");
      }
      
      // send the jump height
      if (PlayerManager == PlayerManagers.Local && !Settings.IsLocalPlay())
      {
        // Only a local player in networked play sends the jump height, stored under PrevPositionY
        // in the multiplayer data.
        MyMPData.Add(ByteKeys.PrevPositionY, jumpHeight);
        SendMultiPlayerData(NetworkMessages.MultiPlayerCliffJump, true);
      }
    }
    
    
    /// <summary>
    /// Changes the cliff jump state.
    /// </summary>
    public void ChangeCliffJumpState(CCNode sender, object data)
    {
      // Called from action sequences with a CliffJumpState boxed in data; another type would make
      // the cast throw.
      MyCliffJumpState = (CliffJumpState) data;
    }
    
    
    /// <summary>
    /// Resets the drawing ratio of clif jump.
    /// </summary>
    private void ResetCliffJumpFallRatio()
    {
      // The starting fall ratio for the cliff jump, reset at the start of every jump.
      MyCliffJumpFallRatio = 1.5f;
    }
    
    
    /// <summary>
    /// Sets the state of the cliff jump.
    /// </summary>
    public void SetCliffJumpState(CliffJumpState state)
    {
      MyCliffJumpState = state;
    }
    
    
    /// <summary>
    /// Returns the state of the cliff jump.
    /// </summary>
    public CliffJumpState GetCliffJumpState()
    {
      return MyCliffJumpState;
    }
    
    
    /// <summary>
    /// Starts the wall jume game.
    /// </summary>
    public void StartWallJumpGame(Single wallGap, CCPoint jumpPoint)
    {
      // set wall gap
      MyWallGap = wallGap;
      
      // animations
      MyRightAnimations.Add(ItemAnimations.WallRun, new CCRepeatForever(CreateAnimation(PlayerTypePrefix + "_WallRun", 0.075f, 0, 3)));
      // These animation entries are added here and read by SetWallJumpState and WallJump, so the
      // game must be started before either is used.
      MyRightAnimations.Add(ItemAnimations.WallJump, CreateAnimation(PlayerTypePrefix, "Jump", "Right", 0.05f, 0, (Player == PlayerTypes.Ninja ? 7 : 6)));
      
      // stop all actions
      StopAllActions();
      
      // wall jump
      CCJumpBy a = new CCJumpBy(0.5f, jumpPoint, General.SizeConstant / 2.0f, 1);
      
      // set as wall run
      CCCallFuncND b = new CCCallFuncND(ChangeWallJumpState, WallJumpState.Run);
      
      // run actions
      RunAction(new CCSequence(a, b));
      // The jump arc goes to jumpPoint with a height of half a SizeConstant. Its end callback sets
      // the Run state, which stops this animation and starts the wall-run loop.
      RunAction(MyRightAnimations[ItemAnimations.WallJump]);
      
      // cannot be controlled anymore
      CurrentPlayerAction = PlayerActions.None;
    }
    
    
    /// <summary>
    /// Changes the wall jump state.
    /// </summary>
    public void ChangeWallJumpState(CCNode sender, object data)
    {
      // Action-sequence callback form of SetWallJumpState; data must be a boxed WallJumpState.
      SetWallJumpState((WallJumpState) data);
    }
    
    
    /// <summary>
    /// Sets the wall jump state.
    /// </summary>
    public void SetWallJumpState(WallJumpState state)
    {      
      // assign state
      MyWallJumpState = state;
      
      // kill that pesky action
      StopAllActions();
      
      // StopAllActions above also ends the sequence that called this method. Only then is the
      // animation for the new state started.
      switch (MyWallJumpState)
      {
        // Run loops the wall-run animation and plays the landing sound.
        case WallJumpState.Run:
          // run
          RunAction(MyRightAnimations[ItemAnimations.WallRun]);
          
          // sound
          if (Settings.PlaySound)
          {
            CCSimpleAudioEngine.SharedEngine.PlayEffect("PlayerLand");
          }
          break;
          
        // The Jump case here only swaps animation and sound; it starts no movement.
        case WallJumpState.Jump:
          // jump
          RunAction(MyRightAnimations[ItemAnimations.WallJump]);

          // sound
          if (Settings.PlaySound)
          {
            CCSimpleAudioEngine.SharedEngine.PlayEffect("PlayerJump");
          }
          break;
      }
    }
    
    
    /// <summary>
    /// Gets the wall jump state.
    /// </summary>
    public WallJumpState GetWallJumpState()
    {
      return MyWallJumpState;
    }
    
    
    /// <summary>
    /// Makes a jump towards the wall.
    /// </summary>
    public void WallJump()
    {
      // make sure the wall jump cannot be done when the player is in the air!
      if (MyWallJumpState == WallJumpState.Run)
      {
        // stop actions
        StopAllActions();
        
        // jump to another wall
        CCJumpBy a = new CCJumpBy(0.6f, new CCPoint(MyWallGap * (FlipX ? 1 : -1), 0), General.SizeConstant, 1);
        
        // set as wall run
        CCCallFuncND b = new CCCallFuncND(ChangeWallJumpState, WallJumpState.Run);

        // run action
        RunAction(new CCSequence(a, b));
        
        // flip the player to next wall
        FlipX = !FlipX;
        
        // do wall jump animation
        RunAction(MyRightAnimations[ItemAnimations.WallJump]);
        
        // change the state
        MyWallJumpState = WallJumpState.Jump;
        
        // sound effect
        if (Settings.PlaySound)
        {
          // WallJump acts only in the Run state, so a call in mid-air does nothing. The horizontal
          // offset was taken from FlipX before toggling it (+gap when flipped, -gap otherwise).
          // The state field was set directly rather than through SetWallJumpState, which would
          // stop the jump just started.
          CCSimpleAudioEngine.SharedEngine.PlayEffect("PlayerJump");
        }
      }
    }
    
    
    public void UpdateBridgeRunnerPlayerSlideState(Boolean shouldSlide)
    {
      // check if player is not making a jump
      if (CurrentPlayerAction != PlayerActions.Jump)
      {
        // Only two changes happen: Walk to Fall when a slide starts, and Fall back to Walk when it
        // ends. In this mini game the Fall action stands for sliding. Other states and jumps are
        // left untouched.
        if ((shouldSlide && CurrentPlayerAction == PlayerActions.Walk) ||
            (!shouldSlide && CurrentPlayerAction == PlayerActions.Fall))
        {
          StopAllActions();
          
          if (shouldSlide)
          {
            // The slide shows the normal trampoline pose as a still frame.
            DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(PlayerTypePrefix + "_TrampolinePose_0.png");
            
            // assign state
            CurrentPlayerAction = PlayerActions.Fall;
          }
          else
          {
            Direction = ItemDirections.Left;
            
            // assign state
            CurrentPlayerAction = PlayerActions.Walk;
          }
          
          // broadcast the fact
          if (!Settings.IsLocalPlay())
          {
            // Only a local player in networked play broadcasts the change.
            if (PlayerManager == PlayerManagers.Local)
            {
              // The PlayerSlide key is added only when a slide starts. A message without the key
              // means the slide ended.
              if (shouldSlide)
              {
                MyMPData.Add(ByteKeys.PlayerSlide, shouldSlide);
              }
              SendMultiPlayerData(NetworkMessages.MultiPlayerShowMiniGameBridgeRunnerPlayerSlide, false);
            }
          }
        }
      }
      
      // Dust is refreshed on every call while sliding and not jumping, not only when the slide
      // starts.
      if (shouldSlide && CurrentPlayerAction != PlayerActions.Jump)
      {
        // update dust animation so that it is active
        UpdateDust(1);
      }
    }
    
    
    
    /// <summary>
    /// Returns the player's state.
    /// </summary>
    public String GetPlayerState()
    {
      // Builds
      // "PlayerVersion:2#Energy:..#Life:..#Continue:..#Throw:..#Special:..#Score:..#SkillScore:..#Abilities:k,v,k,v".
      // Numbers use invariant culture so SetPlayerState can parse them on any locale.
      String state = "PlayerVersion:2#";
      state += ("Energy:" + Convert.ToString(Energy, CultureInfo.InvariantCulture) + "#");
      state += ("Life:" + Convert.ToString(MyLifeCount, CultureInfo.InvariantCulture) + "#");
      state += ("Continue:" + Convert.ToString(MyContinueCount, CultureInfo.InvariantCulture) + "#");
      state += ("Throw:" + Convert.ToString(MyThrowItemCount, CultureInfo.InvariantCulture) + "#");
      state += ("Special:" + Convert.ToString(MySpecialAttackLevel, CultureInfo.InvariantCulture) + "#");
      state += ("Score:" + Convert.ToString(MyScore, CultureInfo.InvariantCulture) + "#");
      state += ("SkillScore:" + Convert.ToString(MySkillScore, CultureInfo.InvariantCulture) + "#");
      string abilityState = string.Empty;
      foreach (KeyValuePair<PlayerAbilities, Int32> abilityPair in MyPlayerAbilities)
      {
        // Each ability is written as its integer enum value and its level, one pair after another.
        abilityState += (Convert.ToString((int) abilityPair.Key, CultureInfo.InvariantCulture) + "," + Convert.ToString(abilityPair.Value, CultureInfo.InvariantCulture) + ",");
      }
      // The trailing comma left by the loop is cut off.
      state += ("Abilities:" + abilityState.Substring(0, abilityState.Length - 1));
      
      return state;
    }
    
    
    /// <summary>
    /// Sets the player's state.
    /// </summary>
    public void SetPlayerState(String state)
    {
      // Version defaults to 1 when the string has no PlayerVersion key, so such strings get the
      // conversion below.
      Int32 version = 1;
      Single skillDifference = 0;
      // Keys are handled in string order. PlayerVersion must come before Score, and Score before
      // SkillScore, for the version-1 conversion to use the right values. Unknown keys are
      // ignored.
      foreach (String attribute in state.Split('#'))
      {
        String[] keyValue = attribute.Split(':');
        switch (keyValue[0])
        {
          case "PlayerVersion":
            version = Convert.ToInt32(keyValue[1], CultureInfo.InvariantCulture);
            break;
            
          case "Energy":
            Energy = Convert.ToInt32(keyValue[1], CultureInfo.InvariantCulture);
            UpdateEnergyBar();
            break;
            
          case "Life":
            MyLifeCount = Convert.ToInt32(keyValue[1], CultureInfo.InvariantCulture);
            break;
            
          case "Continue":
            MyContinueCount = Convert.ToInt32(keyValue[1], CultureInfo.InvariantCulture);
            break;
            
          case "Throw":
            MyThrowItemCount = Convert.ToInt32(keyValue[1], CultureInfo.InvariantCulture);
            break;
            
          case "Special":
            MySpecialAttackLevel = Convert.ToInt32(keyValue[1], CultureInfo.InvariantCulture);
            break;
            
          case "Score":
            MyScore = Convert.ToInt32(keyValue[1], CultureInfo.InvariantCulture);
            // Version-1 scores are scaled by 4/3, and the gain is kept for skill score. Example:
            // 3000 becomes 4000 and skillDifference is 1000 / 10000 = 0.1.
            if (version == 1)
            {
              Int32 previousScore = MyScore;
              MyScore = (Int32) (MyScore * 4f / 3.0f);
              skillDifference = (MyScore - previousScore) / 10000f;
            }
            break;
          
          case "SkillScore":
            MySkillScore = Convert.ToSingle(keyValue[1], CultureInfo.InvariantCulture);
            if (version == 1)
            {
              // Adds the skill gain from the score conversion above. It is zero when Score came
              // later or was missing.
              MySkillScore += skillDifference;
            }
            break;
            
          case "Abilities":
            String[] abilityKeys = keyValue[1].Split(',');
            // Reads the list as key, value pairs, two entries per step; only abilities in the list
            // are overwritten.
            for (Int32 p = 0; p < abilityKeys.Length; p += 2)
            {
              MyPlayerAbilities[(PlayerAbilities) Convert.ToInt32(abilityKeys[p], CultureInfo.InvariantCulture)] = Convert.ToInt32(abilityKeys[p + 1], CultureInfo.InvariantCulture);
            }
            break;
        }
      }
      
      // Stats are loaded first and the HUD is refreshed once at the end. Only Energy redraws its
      // bar inside the loop.
      UpdateLifeLabel();
      UpdateSpecialAttackMeter();
      UpdateThrowItemCountLabel();
      UpdateScoreLabel();
    }
    
    
    public void ResetPlayerRunCounter()
    {
      // dont activate unless 30 frames after right window gets released
      MyPlayerRunDelayCounter = 30;
    }
    
    
    public Boolean CanDoChargeAttack()
    {
      // A charge attack needs the countdown to reach zero and the meter to be in its Fall state.
      return (MyChargeAttackCountDown <= 0 && MyChargeMeterState == ChargeMeterState.Fall);
    }
    
    
    public ChargeAttackState GetChargeAttackState()
    {
      return MyChargeAttackState;
    }
    
    public override void Cleanup()
    {
      // Releases references and clears collections before the base cleanup. The shadow is removed
      // from its parent here, since this method does that explicitly.
      LevelLayer = null;

      if (ShadowSprite != null)
      {
        ShadowSprite.RemoveFromParentAndCleanup(true);
        ShadowSprite = null;
      }
      
      HitItems.Clear();
      MyAttackPauseEnemies.Clear();
      MyUIElements.Clear();
      MyButtonStates.Clear();
      MyGroundPunchStates.Clear();
      MyDragonFlameStates.Clear();
      
      // Vibration is stopped only for local players.
      if (PlayerManager == PlayerManagers.Local)
      {
        StopVibration();
      }

      base.Cleanup();
    }
    
    
    /// <summary>
    /// Static values shared by every player sprite. MoveSpeed sets walk-out timing in
    /// WalkOutManHole, so changing it affects all players at once.
    /// </summary>
    public static Single MoveSpeed = 80;
    public static Single TumbleSpeed = 40;
    public static Single RopeSpeed = 120;
    /// <summary>
    /// Energy of one full life: the health bonus and success rate count each spare life as this
    /// many energy points.
    /// </summary>
    private static Int32 MyFullEnergy = 200;
    private static Single MyEnergyBarFullWidth = 70;
  
  }
}
