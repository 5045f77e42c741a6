/*
 * Builds the player's per-direction animation table and handles what happens when a one-shot
 * animation finishes. CreateDirectionAnimations fills a dictionary keyed by ItemAnimations for one
 * direction and the current Player type, and many of those actions end in a CCCallFuncND that
 * calls ActionEnded with the animation's key as data. ActionEnded then advances or resets the
 * attack combo, may schedule another charged attack, clears jump-pause and slide-shadow state, and
 * finally starts Block or the direction's Idle animation. The two methods share state through
 * fields such as CurrentPlayerAction, NextAttack, MyChargeAttackState and MyChargeAttackCount.
 */
using System.Collections.Generic;

using Cocos2D;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SyteVik
{
    public partial class CNPlayerSprite : CNItemSpriteBase
    {
        /// <summary>
        /// Called once per direction with that direction's dictionary; Dictionary.Add throws on a
        /// duplicate key, so each ItemAnimations value may be added only once per call, including
        /// by the player switch below.
        /// </summary>
        protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
		{
            // The direction prefix is passed into most CreateAnimation calls so frame names differ
            // per direction; the ground punch and extra idle calls further down use a different
            // overload without it.
            string dirPrefix = GetDirectionPrefix(direction, true);
			// Attack actions are wrapped in CCSpeed at rate 1 so their playback rate can be
			// changed later without rebuilding them. The 0.115 second CCDelayTime runs after the
			// last frame, and ActionEnded receives the key Attack1 only after that wait.
			animations.Add(ItemAnimations.Attack1, new CCSpeed((new CCSequence(CreateAnimation(PlayerTypePrefix, "Attack1", dirPrefix, 0.05f, 0, 4),
				new CCDelayTime(0.115f), new CCCallFuncND(ActionEnded, ItemAnimations.Attack1))), 1));
			animations.Add(ItemAnimations.Attack2, new CCSpeed((new CCSequence(CreateAnimation(PlayerTypePrefix, "Attack2", dirPrefix, 0.05f, 0, 3),
				new CCDelayTime(0.115f), new CCCallFuncND(ActionEnded, ItemAnimations.Attack2))), 1));
			animations.Add(ItemAnimations.Attack3, new CCSpeed((new CCSequence(CreateAnimation(PlayerTypePrefix, "Attack3", dirPrefix, 0.05f, 0, 3),
				new CCDelayTime(0.115f), new CCCallFuncND(ActionEnded, ItemAnimations.Attack3))), 1));
			// Attack4 is the longest basic attack, and ActionEnded resets the combo to 1 whenever
			// it finishes with hits.
			animations.Add(ItemAnimations.Attack4, new CCSpeed((new CCSequence(CreateAnimation(PlayerTypePrefix, "Attack4", dirPrefix, 0.05f, 0, 6),
				new CCDelayTime(0.115f), new CCCallFuncND(ActionEnded, ItemAnimations.Attack4))), 1));
			// Tumble has no trailing delay, so ActionEnded runs as soon as the frames finish.
			animations.Add(ItemAnimations.TumbleFront, new CCSpeed((new CCSequence(CreateAnimation(PlayerTypePrefix, "Tumble", dirPrefix, 0.05f, 0, 7),
				new CCCallFuncND(ActionEnded, ItemAnimations.TumbleFront))), 1));
			// Uses the same Tumble frames as TumbleFront with the start and end bounds swapped.
			animations.Add(ItemAnimations.TumbleBack, new CCSpeed((new CCSequence(CreateAnimation(PlayerTypePrefix, "Tumble", dirPrefix, 0.05f, 7, 0),
				new CCCallFuncND(ActionEnded, ItemAnimations.TumbleBack))), 1));
			// Walk and Run loop forever and never call ActionEnded; they end only when another
			// action replaces them.
			animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(CreateAnimation(PlayerTypePrefix, "Walk", dirPrefix, 0.075f, 0, 3)), 1));
			animations.Add(ItemAnimations.Run, new CCSpeed(new CCRepeatForever(CreateAnimation(PlayerTypePrefix, "Run", dirPrefix, 0.075f, 0, 3)), 1));
			// Hit and Fall have no callback, so whatever plays them must move the player on to a
			// new state itself.
			animations.Add(ItemAnimations.Hit, CreateAnimation(PlayerTypePrefix, "Hit", dirPrefix, 0.05f, 2, 0));
			animations.Add(ItemAnimations.Fall, CreateAnimation(PlayerTypePrefix, "Fall", dirPrefix, 0.05f, 0, 5));
            // Idle loops the 0 to 3 range and then the same range with its bounds swapped,
            // repeating forever; ActionEnded starts it.
            animations.Add(ItemAnimations.Idle, new CCRepeatForever(new CCSequence(CreateAnimation(PlayerTypePrefix, "Idle", dirPrefix, 0.1f, 0, 3), CreateAnimation(PlayerTypePrefix, "Idle", dirPrefix, 0.1f, 3, 0))));
            animations.Add(ItemAnimations.Throw, new CCSequence(CreateAnimation(PlayerTypePrefix, "Throw", dirPrefix, 0.1f, 0, 0), 
			    new CCCallFuncND(ActionEnded, ItemAnimations.Throw)));
            // The smallest positive float is the timing argument, so this single frame appears
            // almost at once and has no end callback.
            animations.Add(ItemAnimations.ThrowWithRope, CreateAnimation(PlayerTypePrefix, "Throw", dirPrefix, float.Epsilon, 0, 0));
            animations.Add(ItemAnimations.Stand, CreateAnimation(PlayerTypePrefix, "Stand", dirPrefix, 0.5f, 0, 0));
            // Collect reuses the Stand frame for 0.15 seconds and then reports Collect, not Stand,
            // to ActionEnded.
            animations.Add(ItemAnimations.Collect, new CCSequence(CreateAnimation(PlayerTypePrefix, "Stand", dirPrefix, 0.15f, 0, 0), new CCCallFuncND(ActionEnded, ItemAnimations.Collect)));
			animations.Add(ItemAnimations.SoulFlash, CreateAnimation(PlayerTypePrefix, "SoulFlash", dirPrefix, 0.15f, 0, 1));
			// The airborne part of the jump attack loops until it is replaced. The landing below
			// plays frames 2 to 4 of the same sheet.
			animations.Add(ItemAnimations.JumpAttack, new CCSpeed(new CCRepeatForever(CreateAnimation(PlayerTypePrefix, "JumpAttack", dirPrefix, 0.05f, 0, 1)), 1));
			// The landing callback passes JumpAttack rather than JumpAttackLanding. ActionEnded
			// checks for JumpAttack and does not chain another charged attack after it.
			animations.Add(ItemAnimations.JumpAttackLanding, new CCSpeed((new CCSequence(CreateAnimation(PlayerTypePrefix, "JumpAttack", dirPrefix, 0.05f, 2, 4),
				new CCDelayTime(0.115f), new CCCallFuncND(ActionEnded, ItemAnimations.JumpAttack))), 1));
			// Heavy attacks hold 0.185 seconds after their frames, which is longer than the basic
			// attacks' 0.115 seconds.
			animations.Add(ItemAnimations.HeavyAttack1, new CCSpeed(new CCSequence(CreateAnimation(PlayerTypePrefix, "HeavyAttack1", dirPrefix, 0.05f, 0, 3),
				new CCDelayTime(0.185f), new CCCallFuncND(ActionEnded, ItemAnimations.HeavyAttack1)), 1));
			animations.Add(ItemAnimations.HeavyAttack2, new CCSpeed(new CCSequence(CreateAnimation(PlayerTypePrefix, "HeavyAttack2", dirPrefix, 0.05f, 0, 3),
				new CCDelayTime(0.185f), new CCCallFuncND(ActionEnded, ItemAnimations.HeavyAttack2)), 1));
			// ShoulderBarge holds frame 0 for 0.3 seconds, then shows frame 1 for 0.075 seconds
			// before reporting the end.
			animations.Add(ItemAnimations.ShoulderBarge, new CCSpeed(new CCSequence(CreateAnimation(PlayerTypePrefix, "ShoulderBarge", dirPrefix, 0.3f, 0, 0),
				CreateAnimation(PlayerTypePrefix, "ShoulderBarge", dirPrefix, 0.075f, 1, 1), new CCCallFuncND(ActionEnded, ItemAnimations.ShoulderBarge)), 1));
			animations.Add(ItemAnimations.SpinAttack, new CCSpeed(new CCSequence(CreateAnimation(PlayerTypePrefix, "SpinAttack", dirPrefix, 0.05f, 0, 6),
				new CCDelayTime(0.075f), new CCCallFuncND(ActionEnded, ItemAnimations.SpinAttack)), 1));
			animations.Add(ItemAnimations.UpperCut, new CCSpeed(new CCSequence(CreateAnimation(PlayerTypePrefix, "UpperCut", dirPrefix, 0.05f, 0, 7),
				new CCDelayTime(0.025f), new CCCallFuncND(ActionEnded, ItemAnimations.UpperCut)), 1));

			// Attack5 exists only in the Down table, so it can only be looked up while facing
			// down. It loops forever and never calls ActionEnded.
			if (direction == ItemDirections.Down)
			{
				animations.Add(ItemAnimations.Attack5, new CCSpeed(new CCRepeatForever(CreateAnimation(PlayerTypePrefix + "_GroundPunch", 0.05f, 0, 7)), 1));
			}

			// Slip is registered only for Right.
			if (direction == ItemDirections.Right)
			{
				animations.Add(ItemAnimations.Slip, new CCRepeatForever(CreateAnimation(PlayerTypePrefix, "Slip", dirPrefix, 0.05f, 0, 7)));
			}

			// Sit is added for every direction except Left, so Left tables have no Sit entry.
			if (direction == ItemDirections.Up || direction == ItemDirections.Right || direction == ItemDirections.Down)
			{
				animations.Add(ItemAnimations.Sit, CreateAnimation(PlayerTypePrefix, "Sit", dirPrefix, float.Epsilon, 0, 0));
			}

			// Block, Jump and Lean depend on the player type. The default branch adds none of
			// them, so those keys are missing for any other PlayerTypes value.
			switch (Player)
			{
				case PlayerTypes.Ninja:
					// The Ninja's Block cycles frames 0 to 1, while the other three types repeat a
					// single frame.
					animations.Add(ItemAnimations.Block, new CCRepeatForever(CreateAnimation(PlayerTypePrefix, "Block", dirPrefix, 0.2f, 0, 1)));
					animations.Add(ItemAnimations.Jump, (CreateAnimation(PlayerTypePrefix, "Jump", dirPrefix, 0.05f, 0, 8)));
					// float.MaxValue as the timing argument holds this one frame as long as a
					// float allows.
					animations.Add(ItemAnimations.Lean, CreateAnimation(PlayerTypePrefix, "Sword_Lean", dirPrefix, float.MaxValue, 0, 0));
					if (direction == ItemDirections.Down)
					{
						// SpecialAttack1 and SpecialAttack2 share frame 1 as the end of one range
						// and the start of the other, and neither calls ActionEnded.
						animations.Add(ItemAnimations.SpecialAttack1, CreateAnimation(PlayerTypePrefix, "SpecialAttack", dirPrefix, 0.075f, 0, 1));
						animations.Add(ItemAnimations.SpecialAttack2, CreateAnimation(PlayerTypePrefix, "SpecialAttack", dirPrefix, 0.075f, 1, 2));
						// The extra idle plays an intro, shows a random bubble with 4.8f as its
						// data, loops the middle range 8 times, plays an outro, and then calls
						// ExtraIdleFinished instead of ActionEnded.
						animations.Add(ItemAnimations.ExtraIdle, 
                            new CCSequence(
                                CreateAnimation(PlayerTypePrefix + "_Idle_Extra", 0.15f, 0, 2),
                                new CCCallFuncND(ShowRandomBubble, 4.8f),
                                new CCRepeat(CreateAnimation(PlayerTypePrefix + "_Idle_Extra", 0.15f, 3, 6), 8),
                                    CreateAnimation(PlayerTypePrefix + "_Idle_Extra", 0.15f, 7, 9),
                                new CCCallFunc(ExtraIdleFinished)));
						// Celebrate plays the same six-frame range five times in a row and has no
						// end callback.
						animations.Add(ItemAnimations.Celebrate, 
                            new CCSequence(
                                CreateAnimation(PlayerTypePrefix, "Celebrate", dirPrefix, 0.15f, 0, 5),
                                CreateAnimation(PlayerTypePrefix, "Celebrate", dirPrefix, 0.15f, 0, 5),
                                CreateAnimation(PlayerTypePrefix, "Celebrate", dirPrefix, 0.15f, 0, 5),
                                CreateAnimation(PlayerTypePrefix, "Celebrate", dirPrefix, 0.15f, 0, 5),
                                CreateAnimation(PlayerTypePrefix, "Celebrate", dirPrefix, 0.15f, 0, 5)));
					}
					break;
				case PlayerTypes.Reina:
					animations.Add(ItemAnimations.Block, new CCRepeatForever(CreateAnimation(PlayerTypePrefix, "Block", dirPrefix, 0.2f, 0, 0)));
					animations.Add(ItemAnimations.Jump, (CreateAnimation(PlayerTypePrefix, "Jump", dirPrefix, 0.05f, 0, 7)));
					animations.Add(ItemAnimations.Lean, CreateAnimation(PlayerTypePrefix, "ChargeLean", dirPrefix, float.MaxValue, 0, 0));
					if (direction == ItemDirections.Down)
					{
						animations.Add(ItemAnimations.SpecialAttack1, CreateAnimation(PlayerTypePrefix, "SpecialAttack", dirPrefix, 0.075f, 0, 1));
						animations.Add(ItemAnimations.SpecialAttack2, CreateAnimation(PlayerTypePrefix, "SpecialAttack", dirPrefix, 0.075f, 1, 2));
						// Reina's middle range is only two frames, so it repeats 16 times.
						animations.Add(ItemAnimations.ExtraIdle, 
                            new CCSequence(
                                CreateAnimation(PlayerTypePrefix + "_Idle_Extra", 0.15f, 0, 1),
                                new CCCallFuncND(ShowRandomBubble, 4.8f),
                                new CCRepeat(CreateAnimation(PlayerTypePrefix + "_Idle_Extra", 0.15f, 2, 3), 16),
                                    CreateAnimation(PlayerTypePrefix + "_Idle_Extra", 0.15f, 4, 5),
                                new CCCallFunc(ExtraIdleFinished)));
                        animations.Add(ItemAnimations.Celebrate, 
                            new CCSequence(
                                CreateAnimation(PlayerTypePrefix, "Celebrate", dirPrefix, 0.15f, 0, 5),
                                CreateAnimation(PlayerTypePrefix, "Celebrate", dirPrefix, 0.15f, 0, 5),
                                CreateAnimation(PlayerTypePrefix, "Celebrate", dirPrefix, 0.15f, 0, 5),
                                CreateAnimation(PlayerTypePrefix, "Celebrate", dirPrefix, 0.15f, 0, 5),
                                CreateAnimation(PlayerTypePrefix, "Celebrate", dirPrefix, 0.15f, 0, 5)));
					}
					break;
				case PlayerTypes.Daiki:
					animations.Add(ItemAnimations.Block, new CCRepeatForever(CreateAnimation(PlayerTypePrefix, "Block", dirPrefix, 0.2f, 0, 0)));
					animations.Add(ItemAnimations.Jump, (CreateAnimation(PlayerTypePrefix, "Jump", dirPrefix, 0.05f, 0, 7)));
					animations.Add(ItemAnimations.Lean, CreateAnimation(PlayerTypePrefix, "ChargeLean", dirPrefix, float.MaxValue, 0, 0));
					if (direction == ItemDirections.Down)
					{
						animations.Add(ItemAnimations.SpecialAttack1, CreateAnimation(PlayerTypePrefix, "SpecialAttack", dirPrefix, 0.075f, 0, 1));
						animations.Add(ItemAnimations.SpecialAttack2, CreateAnimation(PlayerTypePrefix, "SpecialAttack", dirPrefix, 0.075f, 1, 2));
						// Daiki's extra idle shows the bubble first and uses a single sheet for
						// all four passes: three repeated and one final pass before
						// ExtraIdleFinished.
						animations.Add(ItemAnimations.ExtraIdle, 
                            new CCSequence(
                                new CCCallFuncND(ShowRandomBubble, 4.8f),
                                new CCRepeat(CreateAnimation(PlayerTypePrefix + "_IdleExtra_Down", 0.15f, 0, 7), 3),
                                    CreateAnimation(PlayerTypePrefix + "_IdleExtra_Down", 0.15f, 0, 7),
                                new CCCallFunc(ExtraIdleFinished)));
                        // Daiki and Tarou celebrate in three passes over longer ranges instead of
                        // five.
                        animations.Add(ItemAnimations.Celebrate, 
                            new CCSequence(
                                CreateAnimation(PlayerTypePrefix, "Celebrate", dirPrefix, 0.15f, 0, 9),
                                CreateAnimation(PlayerTypePrefix, "Celebrate", dirPrefix, 0.15f, 0, 9),
                                CreateAnimation(PlayerTypePrefix, "Celebrate", dirPrefix, 0.15f, 0, 9)));
					}
					break;
				case PlayerTypes.Tarou:
					animations.Add(ItemAnimations.Block, new CCRepeatForever(CreateAnimation(PlayerTypePrefix, "Block", dirPrefix, 0.2f, 0, 0)));
					animations.Add(ItemAnimations.Jump, (CreateAnimation(PlayerTypePrefix, "Jump", dirPrefix, 0.05f, 0, 7)));
					animations.Add(ItemAnimations.Lean, CreateAnimation(PlayerTypePrefix, "ChargeLean", dirPrefix, float.MaxValue, 0, 0));
					if (direction == ItemDirections.Down)
					{
						animations.Add(ItemAnimations.SpecialAttack1, CreateAnimation(PlayerTypePrefix, "SpecialAttack", dirPrefix, 0.075f, 0, 1));
						animations.Add(ItemAnimations.SpecialAttack2, CreateAnimation(PlayerTypePrefix, "SpecialAttack", dirPrefix, 0.075f, 1, 2));
						// Tarou loops frames 2 to 9 four times between a two-frame intro and
						// outro.
						animations.Add(ItemAnimations.ExtraIdle, 
                            new CCSequence(
                                CreateAnimation(PlayerTypePrefix + "_Idle_Extra", 0.15f, 0, 1),
                                new CCCallFuncND(ShowRandomBubble, 4.8f),
                                new CCRepeat(CreateAnimation(PlayerTypePrefix + "_Idle_Extra", 0.15f, 2, 9), 4),
                                    CreateAnimation(PlayerTypePrefix + "_Idle_Extra", 0.15f, 10, 11),
                                new CCCallFunc(ExtraIdleFinished)));
						animations.Add(ItemAnimations.Celebrate, 
                            new CCSequence(
                                CreateAnimation(PlayerTypePrefix, "Celebrate", dirPrefix, 0.15f, 0, 8),
                                CreateAnimation(PlayerTypePrefix, "Celebrate", dirPrefix, 0.15f, 0, 8),
                                CreateAnimation(PlayerTypePrefix, "Celebrate", dirPrefix, 0.15f, 0, 8)));
					}
					break;
				default:
					break;
			}
		}

        /// <summary>
        /// Target of every CCCallFuncND in the table. The data argument must be a boxed
        /// ItemAnimations, or the cast below throws.
        /// </summary>
        public void ActionEnded(CCNode sender, object data)
        {
            // While paused with commands queued, the finished action is left alone so the queued
            // commands decide what comes next.
            if (Paused && Commands.Count > 0)
            {
                return;
            }

            // Stops every running action before deciding the next state, so the idle or block
            // started below does not overlap anything still running.
            StopAllActions();

            ItemAnimations action = (ItemAnimations)data;
                
            // Restores full shadow opacity and visibility when the finished action was Stand.
            if (action == ItemAnimations.Stand)
            {
                ShadowSprite.Opacity = 255;
                ShadowSprite.Visible = true;
                Visible = true;
            }

            // Marking X as released after a tumble means the button must be pressed again before
            // it counts as pressed.
            if (CurrentPlayerAction == PlayerActions.Tumble)
            {
                MyButtonStates[Buttons.X] = CCGamePadButtonStatus.Released;
            }

            ResetPlayerRunCounter();

            // An attack made during a paused jump resumes the jump unless a charge is still
            // pending and something was hit.
            if (CurrentPlayerAction == PlayerActions.Attack && MyJumpPaused)
            {
                if (MyChargeAttackCount == 0 || HitItems.Count == 0)
                {
                    MyJumpPaused = false;
					CurrentPlayerAction = PlayerActions.Jump;

					// MyAirAttackEnemyId is -1 when there is no target; otherwise that enemy's
					// jump pause is also lifted before the id is cleared.
					if (MyAirAttackEnemyId > -1)
                    {
                        CNItemSpriteBase item = AI.GetMultiPlayerItem(MyAirAttackEnemyId);

                        if (item != null)
                        {
							((CNEnemySpriteBase)item).SetJumpPauseState(false);
						}

                        MyAirAttackEnemyId = -1;
                    }
                }
            }
            
            // The combo advances only when the attack hit something; a miss falls to the else
            // branch and restarts at attack 1.
            if (CurrentPlayerAction == PlayerActions.Attack && HitItems.Count > 0)
            {
                MyRecentAttacks.Add(MyCurrentAttackType);
                NextAttack++;

                // Example: NextAttack 4 becomes 5, which is over 4, so it wraps to 1. Finishing
                // Attack4 also wraps to 1 even if NextAttack was lower.
                if (NextAttack > 4 || action == ItemAnimations.Attack4)
                {
                    NextAttack = 1;
                    MyRecentAttacks.Clear();
                }

                // if charged, keep attacking until charge count reaches 0
                if (MyChargeAttackState == ChargeAttackState.Active && MyChargeAttackCount > 0 && action != ItemAnimations.JumpAttack)
                {
                    // Each finished hit uses up one charge. A count of 3 yields three more
                    // scheduled attacks before this branch stops being taken.
                    MyChargeAttackCount--;

                    CCDelayTime delay = new CCDelayTime(0.075f);
                    CCCallFunc callfunc = new CCCallFunc(CallAttackPlayer);

                    // The return skips the idle and block handling below, because CallAttackPlayer
                    // starts the next attack after 0.075 seconds.
                    RunAction(new CCSequence(delay, callfunc));

                    return;
                }
                else
                {
                    if (MyChargeAttackState == ChargeAttackState.Active)
                    {
                        MyChargeAttackState = ChargeAttackState.None;
                    }

					// After the last hit in a chain the charge state is dropped and a 0.1 second
					// walk delay is set.
					MyPlayerWalkDelayCounter = 0.1f;
				}
            }
            else
            {
                // Any non-attack end, or an attack that hit nothing, resets the combo and drops an
                // active charge.
                NextAttack = 1;

                if (MyChargeAttackState == ChargeAttackState.Active)
                {
                    MyChargeAttackState = ChargeAttackState.None;
                }

                MyRecentAttacks.Clear();
            }

            // Slide shadows are switched off and their last position is reset whenever an attack
            // or jump attack ends.
            if (CurrentPlayerAction == PlayerActions.Attack || CurrentPlayerAction == PlayerActions.JumpAttack)
            {
                MyShouldCreateSlideShadow = false;
                MyLastSlideShadowPosition = CCPoint.Zero;
            }
			
            // Holding RightShoulder when the action ends goes straight into blocking, if blocking
            // is currently available.
            if (MyButtonStates[Buttons.RightShoulder] == CCGamePadButtonStatus.Pressed && GetPlayerActionAvailability(PlayerActions.Block))
            {
                BlockPlayer(true);
            }
            else if (MyJumpTimer == -1)
            {
                // The idle comes from the table for the current Direction, so turning changes
                // which frames it uses.
                RunAction(GetActionListFromDirection(Direction, false)[ItemAnimations.Idle]);

				PlayerAnimation = ItemAnimations.Idle;
				CurrentPlayerAction = PlayerActions.Idle;
            }
        }
	}
}
