/*
 * Builds the player's scripted movement actions (tumble, delay, walk, jump), attaches and detaches
 * the sprite from the level layers, and runs the soul, revive, continue and game-over flow. Each
 * scripted movement ends either with a CNPause, when Commands is empty at build time, or with a
 * call to ProcessCommands, so queued commands run one after another. After the soul animation,
 * RunReleaseSoulAnimationPart2 chooses between a revive offer for a secondary or bot player, the
 * continue prompt, a rewarded-ad question for a primary player, or game over. Revive offers close
 * through EndRevivalState, which is reached from the off-screen check, the ad reward callback or
 * the declined path.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Cocos2D;
using CocosDenshion;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Xamarin.Essentials;

namespace SyteVik
{
	public partial class CNPlayerSprite : CNItemSpriteBase
	{
		/// <summary>
		/// Moves the sprite by distance over 0.4 s with the sound played first. The tumble frame
		/// animation runs as a separate action alongside this sequence, not inside it.
		/// </summary>
		private void CreateTumbleAction(CCPoint distance)
		{
			Direction = GetDirectionFromRatio(distance.X, distance.Y, false);
			Paused = true;
			Visible = true;
			CurrentPlayerAction = PlayerActions.Idle;

			CNPlaySound psTumble = new CNPlaySound("PlayerTumble", Settings.PlaySound);

			CCSpeed spFrames = (CCSpeed)GetActionListFromDirection(Direction, true)[ItemAnimations.TumbleFront];
			CNMoveBy mbTumble = new CNMoveBy(0.4f, distance, LevelLayer, true);
			CCFiniteTimeAction cfaNext = null;
            // The ending is chosen when the action is built. In the empty branch the ternary
            // always yields false, and a command queued during the move does not switch this
            // ending to ProcessCommands.
            if (Commands.Count == 0)
				cfaNext = new CNPause(Commands.Count == 0 ? false : true);
			else
				cfaNext = new CCCallFunc(ProcessCommands);
			CCSequence sTumblePlayer = new CCSequence(psTumble, mbTumble, cfaNext);

			RunAction(spFrames);
			RunAction(sTumblePlayer);
		}

		/// <summary>
		/// Waits delay seconds, hidden by default, and then ends the same way as the other scripted
		/// moves.
		/// </summary>
		private void CreateDelayAction(float delay, bool hide = true)
		{
			Paused = true;
			Visible = !hide;
			CurrentPlayerAction = PlayerActions.Idle;

			CCDelayTime dtTumble = new CCDelayTime(delay);

			CCFiniteTimeAction cfaNext = null;
			if (Commands.Count == 0)
				cfaNext = new CNPause(Commands.Count == 0 ? false : true);
			else
				cfaNext = new CCCallFunc(ProcessCommands);
			CCSequence sIdlePlayer = new CCSequence(dtTumble, cfaNext);

			RunAction(sIdlePlayer);
		}

		/// <summary>
		/// Moves the sprite by distance with the walk animation at speed 0.75. The move time is
		/// scaled by that speed: dist 90 with MoveSpeed 60 gives 90 / 60 / 0.75 = 2 s. Entry walks
		/// ease out at the end.
		/// </summary>
		private void CreateWalkAnimation(CCPoint distance, bool entry, bool dark, float darkDistance)
		{
			MoveRatio = CCPoint.Zero;
			TumbleRatio = CCPoint.Zero;

			Direction = GetDirectionFromRatio(distance.X, distance.Y, false);
			Paused = true;
			Visible = true;

			CCSpeed spWalkActions = (CCSpeed)GetActionListFromDirection(Direction, true)[ItemAnimations.Walk];
			spWalkActions.Speed = 0.75f;

			CCFiniteTimeAction mbWalk = null;
			float dist = distance.Length;
			if (entry)
				mbWalk = new CNEaseSineOut(new CNMoveBy(dist / MoveSpeed / spWalkActions.Speed, distance, LevelLayer, true));
			else
				mbWalk = new CNMoveBy(dist / MoveSpeed / spWalkActions.Speed, distance, LevelLayer, true);

			CCFiniteTimeAction cfaNext = null;
			if (Commands.Count == 0)
				cfaNext = new CNPause(Commands.Count == 0 ? false : true);
			else
				cfaNext = new CCCallFunc(ProcessCommands);

			CCSequence sWalkPlayer = new CCSequence(mbWalk, cfaNext);

			RunAction(spWalkActions);
			RunAction(sWalkPlayer);

			if (dark)
			{
				// c is read before Color changes. On entry the sprite starts black and tints back
				// to a gray of its old red component. Otherwise it tints from its current color to
				// black.
				byte c = (entry ? Color.R : (byte)0);
				if (entry)
					Color = new CCColor3B(0, 0, 0);
				else
					Color = Color;

				// This value is a delay in seconds, not a distance. When darkDistance is -1 the
				// tint spans the whole walk. Otherwise it covers only the last darkDistance of the
				// path: dist 100, darkDistance 25 and a 2 s walk give a 1.5 s delay and a 0.5 s
				// tint.
				float walkDistance = (darkDistance == -1 ? 0 : ((dist - darkDistance) / dist * mbWalk.Duration));
				CCDelayTime dtDark = new CCDelayTime(walkDistance);
				CCTintTo tintPlayerDark = new CCTintTo(mbWalk.Duration - walkDistance, c, c, c);
				RunAction(new CCSequence(dtDark, tintPlayerDark));
			}
		}

		/// <summary>
		/// Same pattern as the walk, but the move lasts General.JumpTimer and any dark tint spans
		/// the full jump duration with no delay.
		/// </summary>
		private void CreateJumpAnimation(CCPoint distance, bool entry, bool dark)
		{
			MoveRatio = CCPoint.Zero;
			TumbleRatio = CCPoint.Zero;

			Direction = GetDirectionFromRatio(distance.X, distance.Y, false);
			Paused = true;
			Visible = true;

			CCFiniteTimeAction mbJump = new CNMoveBy(General.JumpTimer, distance, LevelLayer, true);
			JumpPlayer(1.0f);

			CCFiniteTimeAction cfaNext = null;
			if (Commands.Count == 0)
				cfaNext = new CNPause(Commands.Count == 0 ? false : true);
			else
				cfaNext = new CCCallFunc(ProcessCommands);

			CCSequence sJumpPlayer = new CCSequence(mbJump, cfaNext);

			RunAction(sJumpPlayer);

			if (dark)
			{
				byte c = (entry ? Color.R : (byte)0);
				if (entry)
					Color = new CCColor3B(0, 0, 0);
				else
					Color = Color;

				CCTintTo tintPlayerDark = new CCTintTo(mbJump.Duration, c, c, c);
				RunAction(tintPlayerDark);
			}
		}

		/// <summary>
		/// Snapshots the values the mobile game compares against later. The energy total counts
		/// whole lives plus current energy: 2 lives × 100 + 40 gives 240.
		/// </summary>
		public void AttachToLevel()
		{
            MyMobileHitBonus = 0;
            MyMobileStartEnergy = MyLifeCount * MyFullEnergy + Energy;
			MyMobileStartSkillScore = MySkillScore;

            Color = new CCColor3B(255, 255, 255);

			LevelLayer.PlayAreaLayer.AddChild(this);
			LevelLayer.GroundLayer.AddChild(ShadowSprite);

			// A charge attack left in progress is cancelled and its sprite hidden, so the new
			// level starts without one.
			if (MyChargeAttackState != ChargeAttackState.None)
			{
				MyChargeAttackState = ChargeAttackState.None;
				MyChargeAttackSprite.StopAction(MyChargeAttackAction);
				MyChargeAttackSprite.Visible = false;
			}

			if (Settings.PlaySound)
			{
				// A loop sound id of -1 means none is playing; the id is reset after stopping so
				// it is not stopped twice.
				if (MyChargeAttackLoopSoundId > -1)
				{
					CCSimpleAudioEngine.SharedEngine.StopEffect(MyChargeAttackLoopSoundId);
					MyChargeAttackLoopSoundId = -1;
				}
			}
		}

		/// <summary>
		/// Stops the actions and pauses the sprite before unparenting it, so it stays inert until
		/// it is attached again.
		/// </summary>
		public void DetachFromLevel()
		{
			StopAllActions();
			Paused = true;
            // IsMPReady is cleared on every non-mobile detach, but on mobile only at level 1,
            // section 1.
            if (!General.IsMobileGame || (Settings.LevelNo == 1 && Settings.SectionNo == 1))
            {
                IsMPReady = false;
            }

			// Cleanup is false, so the nodes are unparented without the engine's cleanup step,
			// which lets them be re-added by AttachToLevel.
			RemoveFromParentAndCleanup(false);
			if (ShadowSprite != null)
				ShadowSprite.RemoveFromParentAndCleanup(false);
			// The punch effect may not be on any layer, so its Parent is checked before removal.
			if (MyGroundPunchEffectSprite.Parent != null)
				MyGroundPunchEffectSprite.RemoveFromParentAndCleanup(false);
		}

		/// <summary>
		/// Creates the soul sprite at the player's position, anchor and z-order, then plays its
		/// appear frames. It floats four times while bobbing 1 point up and down over 1.2 s, then
		/// hands off to RunReleaseSoulAnimationPart2.
		/// </summary>
		private void RunReleaseSoulAnimation()
		{
			UpdateUIOpacity();

			MySoulSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(PlayerTypePrefix + "_SoulAppear_0.png"));
			MySoulSprite.AnchorPoint = AnchorPoint;
			MySoulSprite.Position = Position; 
			// UserData false marks the soul as not yet rising; RunSoulRaiseAnimation sets it to
			// true.
			MySoulSprite.UserData = false;
			LevelLayer.PlayAreaLayer.AddChild(MySoulSprite, ZOrder);

			// animations
			CCAnimate aSoulAppear = CreateAnimation(PlayerTypePrefix + "_SoulAppear", 0.075f, 0, 3);

			CCRepeat rSoulFloat = new CCRepeat(CreateAnimation(PlayerTypePrefix + "_SoulFloat", 0.15f, 0, 1), 4);

			CCMoveBy mbSoulUp = new CCMoveBy(0.6f, new CCPoint(0, 1));
			CCMoveBy mbSoulDown = new CCMoveBy(0.6f, new CCPoint(0, -1));

			CCSequence sMove = new CCSequence(mbSoulUp, mbSoulDown);
			CCCallFunc cfSoulEnd = new CCCallFunc(RunReleaseSoulAnimationPart2);

			CCSequence sSoul = new CCSequence(aSoulAppear, new CCSpawn(rSoulFloat, sMove), cfSoulEnd);

			MySoulSprite.RunAction(sSoul);
		}

		/// <summary>
		/// Replaces the floating actions with a looping rise animation. The soul moves to the top
		/// edge of the visible screen over 10 s while fading to opacity 64, then
		/// EndSoulRiseAnimation runs.
		/// </summary>
		private void RunSoulRaiseAnimation()
		{
			MySoulSprite.StopAllActions();
			MySoulSprite.UserData = true;

			CCRepeatForever rfSoulRise = new CCRepeatForever(CreateAnimation(PlayerTypePrefix + "_SoulRise", 0.15f, 0, 1));
			MySoulSprite.RunAction(rfSoulRise);

			float distance = LevelLayer.GetVisibleScreenRect().MaxY - MySoulSprite.PositionY;
			CCMoveBy mbSoulUp = new CCMoveBy(10, new CCPoint(0, distance));
			CCFadeTo ftSoulDissappear = new CCFadeTo(mbSoulUp.Duration, 64);

			CCCallFunc cfListenInput = new CCCallFunc(EndSoulRiseAnimation);

			MySoulSprite.RunAction(new CCSequence(new CCSpawn(mbSoulUp, ftSoulDissappear), cfListenInput));
		}

		/// <summary>
		/// Swaps the HUD for a blinking revive prompt. The text depends on whether the index is a
		/// bot index (at or above the virtual gamepad index). Every node created here goes into
		/// MyBotReviveItems so that EndRevivalState can remove them all.
		/// </summary>
		private void ShowBotOrSecondaryPlayerReviveOpportunity()
		{
			MyScoreLabel.Visible = false;
			MyLifeLabel.Visible = false;
			MyNameLabel.Visible = false;
			MyEnergyBarSprite.Visible = false;
			MyChargeAttackMeterBackgroundSprite.Visible = false;
			MySpecialAttackMeterSprite.Visible = false;
			MyThrowItemSprite.Visible = false;
			MyThrowItemXLabel.Visible = false;
			MyThrowItemCountLabel.Visible = false;

			string[] stToSpawn;
			if (PlayerIndex >= General.VirtualGamePadPlayerIndex)
				stToSpawn = Translation.Sentences[SentenceDefinitions.BotRevive].Split("\n");
			else
				stToSpawn = Translation.Sentences[SentenceDefinitions.PlayerRevive].Split("\n");

			// Lines stack downward from the score label's height, each centred in the HUD width
			// left after the portrait.
			float height = MyScoreLabel.PositionY;

			foreach (string s in stToSpawn)
			{
				CCLabelBMFont lbBotRevive = new CCLabelBMFont(s.ToUpperInvariant().Replace("İ", "I"), "InGameNameFont" + Translation.FileExtension);
				lbBotRevive.AnchorPoint = new CCPoint(0, 0);
				lbBotRevive.IsAntialiased = false;
				LevelLayer.UILayer.AddChild(lbBotRevive);
				MyBotReviveItems.Add(lbBotRevive);

				lbBotRevive.Position = new CCPoint(MyNameLabel.PositionX + (General.UIItemsWidth - MyPortraitSprite.ContentSize.Width - lbBotRevive.ContentSize.Width) / 2, height);
				height -= lbBotRevive.ContentSize.Height;

				CCBlink blBotRevive = new CCBlink(1, 1);
				lbBotRevive.RunAction(new CCRepeatForever(blBotRevive));

				// A '#' in a line marks where a button icon belongs. The label's glyph sprites are
				// tagged with their character index, so the glyph at the '#' position is looked
				// up.
				if (s.Contains("#"))
				{
					CCSprite spInput = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(General.SelectButtonFrame2Small));
					spInput.AnchorPoint = new CCPoint(0.5f, 0.5f);
					spInput.IsAntialiased = false;
					LevelLayer.UILayer.AddChild(spInput);
					MyBotReviveItems.Add(spInput);

					CCSprite sp = (CCSprite)lbBotRevive.GetChildByTag(s.IndexOf('#'));
					// The glyph's position minus its anchor offset gives its bottom-left corner.
					// Half its size is added to reach its centre, which is scaled by the label's
					// scale and offset from the label's bottom-left, which is its position because
					// its anchor is zero.
					spInput.Position = lbBotRevive.Position + (sp.Position - new CCPoint(sp.ContentSize.Width * sp.AnchorPoint.X, sp.ContentSize.Height * sp.AnchorPoint.Y)
						+ sp.ContentSize * 0.5f) * lbBotRevive.Scale;
					spInput.PositionY += 2;

					CCRepeatForever rfBotReviveInput = new CCRepeatForever(new CCBlink(1, 1));
					spInput.RunAction(rfBotReviveInput);
				}
			}

			// Only the virtual-gamepad player gets a looping thumb demo. The thumb slides down
			// from the screen top over 1.5 s, shows pressed with a tap effect for 0.5 s, slides
			// back over 1.5 s, hides, and waits 10 s, making a 13.5 s cycle.
			if (PlayerIndex == General.VirtualGamePadPlayerIndex)
			{
				CCSprite spPress = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Thumb_Default.png"));
				spPress.Visible = false;
				spPress.FlipY = true;
				spPress.IsAntialiased = false;
				spPress.AnchorPoint = CCPoint.Zero;
				spPress.Position = new CCPoint(MyPortraitSprite.PositionX + General.UIItemsWidth / 2, General.ScreenSize.Height);
				LevelLayer.UILayer.AddChild(spPress, 1000);
				MyBotReviveItems.Add(spPress);

				CCShow cfShow = new CCShow();
				CNEaseSineIn mbPressMoveIn = new CNEaseSineIn(new CCMoveTo(1.5f, new CCPoint(spPress.PositionX, MyPortraitSprite.PositionY + MyPortraitSprite.ContentSize.Height / 2)));
				CCCallFuncND cfPressDownChange = new CCCallFuncND(ChangeSpriteFrame, "Thumb_Pressed.png");
				CCCallFuncN cfPressAction = new CCCallFuncN(TapThumbAction);
				CCDelayTime dtPress = new CCDelayTime(0.5f);
				CCCallFuncND cfPressUpChange = new CCCallFuncND(ChangeSpriteFrame, "Thumb_Default.png");
				CNEaseSineOut mbPressMoveOut = new CNEaseSineOut(new CCMoveTo(1.5f, new CCPoint(spPress.PositionX, General.ScreenSize.Height)));
				CCHide cfHide = new CCHide();
				CCDelayTime dtPress2 = new CCDelayTime(10);

				CCSequence sThumb = new CCSequence(cfShow, mbPressMoveIn, cfPressDownChange, cfPressAction, dtPress, cfPressUpChange, mbPressMoveOut, cfHide, dtPress2);
				spPress.RunAction(new CCRepeatForever(sThumb));
			}

			// animations
			CCRepeatForever rfSoulFloat = new CCRepeatForever(CreateAnimation(PlayerTypePrefix + "_SoulFloat", 0.15f, 0, 1));

			CCMoveBy mbSoulUp = new CCMoveBy(0.6f, new CCPoint(0, 1));
			CCMoveBy mbSoulDown = new CCMoveBy(0.6f, new CCPoint(0, -1));

			// While the offer is open, the soul floats and bobs with no end, unlike the bounded
			// sequence in RunReleaseSoulAnimation.
			MySoulSprite.RunAction(rfSoulFloat);
			MySoulSprite.RunAction(new CCRepeatForever(new CCSequence(mbSoulUp, mbSoulDown)));

			IsWaitingRevival = true;
			// Checked every frame; the offer lapses as unrevived once the player leaves the
			// visible screen.
			Schedule(UpdateBotRevievalState);
		}

		/// <summary>
		/// data carries the sprite frame name passed through CCCallFuncND.
		/// </summary>
		private void ChangeSpriteFrame(CCNode item, object data)
		{
			((CCSprite)item).DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName((string)data);
		}

		/// <summary>
		/// Plays a one-shot press effect under the thumb (z 999 against the thumb's 1000) in the
		/// thumb's parent layer; the effect removes itself when done.
		/// </summary>
		private void TapThumbAction(CCNode item)
		{
			CCSprite spThumbPress = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("ThumbPress_0.png"));
			spThumbPress.AnchorPoint = new CCPoint(0.5f, 0.5f);
			spThumbPress.Position = item.Position;
			item.Parent.AddChild(spThumbPress, 999);

			CCAnimate aPress = General.CreateAnimation("ThumbPress", 0.1f, 0, 4);
			CCRemoveSelf rsPress = new CCRemoveSelf();
			spThumbPress.RunAction(new CCSequence(aPress, rsPress));
		}

		private void UpdateBotRevievalState(float time)
		{
			CCRect screenRect = LevelLayer.GetVisibleScreenRect();
			if (!screenRect.IntersectsRect(BoundingBox))
			{
				Unschedule(UpdateBotRevievalState);

				EndRevivalState(false);
			}
		}

		/// <summary>
		/// Removes all revive prompt nodes, then either raises the soul with game over or returns
		/// the soul. IsWaitingRevival is cleared and the per-frame check stopped on both paths.
		/// </summary>
		public void EndRevivalState(bool revived)
		{
			while (MyBotReviveItems.Count > 0)
			{
				MyBotReviveItems[0].RemoveFromParentAndCleanup(true);
				MyBotReviveItems.RemoveAt(0);
			}

			if (!revived)
			{
				RunSoulRaiseAnimation();
				ShowGameOverText();
			}
			else
			{
				// MyDidReviveBefore makes later offers random in RunReleaseSoulAnimationPart2.
				MyDidReviveBefore = true;
				RunReturnSoulAnimation();

				// Only non-primary players get the HUD back here.
				if (!General.IsPrimaryPlayerIndex(PlayerIndex))
				{
					MyScoreLabel.Visible = true;
					MyLifeLabel.Visible = true;
					MyNameLabel.Visible = true;
					MyEnergyBarSprite.Visible = true;
					MyChargeAttackMeterBackgroundSprite.Visible = true;
					MySpecialAttackMeterSprite.Visible = true;
					MyThrowItemSprite.Visible = true;
					MyThrowItemXLabel.Visible = true;
					MyThrowItemCountLabel.Visible = true;
				}

				// With no rewarded video left, any other player still waiting is ended unrevived.
				// Stepping i back re-examines the same index; that player is no longer waiting
				// afterwards, so it is not ended twice.
				if (!AdManager.Instance.HasRewardedVideo)
				{
					for (int i = 0; i < AI.Players.Count; i++)
					{
						if (AI.Players[i] != this && AI.Players[i].IsWaitingRevival)
						{
							AI.Players[i].EndRevivalState(false);
							i--;
						}
					}
				}
			}

			IsWaitingRevival = false;
			Unschedule(UpdateBotRevievalState);
		}

		/// <summary>
		/// Pauses the director and asks on a background task. Button 0 watches the ad:
		/// General.AdPlayer records this player for the reward callback, and ProcessVideoAdReward
		/// later resumes the director.
		/// </summary>
		public void AskForRevival()
		{
			CCDirector.SharedDirector.Pause();
			Task.Run(async () =>
			{
				var result = await Microsoft.Xna.Framework.Input.MessageBox.Show(Translation.Sentences[SentenceDefinitions.VideoAdWait], Translation.Sentences[SentenceDefinitions.VideoAdContinueText],
					new[] { Translation.Sentences[SentenceDefinitions.WatchAd], General.ToTitleCase(Translation.Sentences[SentenceDefinitions.No]) });

				if (result == 0)
				{
					General.AdPlayer = this;
					AdManager.Instance.ShowVideo(RewardedAdLocations.GameOver);
				}
				else
				{
					CCDirector.SharedDirector.Resume();
					// The declined handler is scheduled with zero delay, so it runs from the
					// scheduler rather than on the background task.
					ScheduleOnce(GameOverWatchAdDeclined, 0);
				}
			});
		}

		/// <summary>
		/// Disables the virtual gamepad for its own player; ProcessVideoAdReward re-enables it.
		/// </summary>
		private void RunReleaseSoulAnimationPart2()
		{
			if (CNMenuManager.InputType == MenuInputTypes.VirtualGamePad && PlayerIndex == General.VirtualGamePadPlayerIndex)
				General.VirtualGamePad.GamePadEnabled = false;

			// A secondary player gets an offer only in local single-session play without removed
			// ads and with a rewarded video ready. After a first revive, an offer also needs
			// CCRandom.Next(100) above 50.
			if (Settings.IsLocalPlay() && MultiPlayerNo == -1 && !General.IsPrimaryPlayerIndex(PlayerIndex) && !Settings.RemoveAds && AdManager.Instance.HasRewardedVideo &&
				(!MyDidReviveBefore || CCRandom.Next(100) > 50))
			{
				ShowBotOrSecondaryPlayerReviveOpportunity();
			}
			else
			{
				RunSoulRaiseAnimation();

				// While the player still has continues left, the continue prompt replaces any ad
				// question.
				if (!IsGameOverForPlayer())
				{
					ShowContinueText();
					return;
				}


				// Same gate for the primary player, who is also excluded when invited to an online
				// game. Music is paused only if enabled, and is resumed by the declined or reward
				// handlers.
				if (Settings.IsLocalPlay() && MultiPlayerNo == -1 && !CNOnlineManager.IsInvitedToGame && !Settings.RemoveAds && General.IsPrimaryPlayerIndex(PlayerIndex) && AdManager.Instance.HasRewardedVideo &&
					(!MyDidReviveBefore || CCRandom.Next(100) > 50))
				{
					if (Settings.PlayMusic)
					{
						CCSimpleAudioEngine.SharedEngine.PauseBackgroundMusic();
						CCSimpleAudioEngine.SharedEngine.PlayEffect("AbruptStop");
					}

					AskForRevival();
				}
				else
				{
					ShowGameOverText();
				}
			}
		}

		private void GameOverWatchAdDeclined(float time)
		{
			if (Settings.PlayMusic)
				CCSimpleAudioEngine.SharedEngine.ResumeBackgroundMusic();

			// Indexes up to the virtual-gamepad index go through ProcessPlayerDeathPart2; higher,
			// bot indexes close their revive offer unrevived.
			if (PlayerIndex <= General.VirtualGamePadPlayerIndex)
				ProcessPlayerDeathPart2();
			else
				EndRevivalState(false);
		}

		/// <summary>
		/// Runs after a rewarded video. A visible mobile shop takes the result and returns before
		/// the music, General.AdPlayer and General.IsRewarded resets below.
		/// </summary>
		public void ProcessVideoAdReward(float time)
		{
			CCDirector.SharedDirector.Resume();

			if (General.IsMobileGame && MyMobileShop.Visible)
			{
				MyMobileShop.ProcessAfterRewardedVideo();
				return;
			}

			if (Settings.PlayMusic)
				CCSimpleAudioEngine.SharedEngine.ResumeBackgroundMusic();

			// General.IsRewarded decides between reviving and the declined path. Both flags are
			// cleared afterwards so the next ad starts from a clean state.
			if (General.IsRewarded)
				EndRevivalState(true);
			else
				GameOverWatchAdDeclined(0);

			General.AdPlayer = null;
			General.IsRewarded = false;

			if (CNMenuManager.InputType == MenuInputTypes.VirtualGamePad)
				General.VirtualGamePad.GamePadEnabled = true;
		}
        /// <summary>
        /// Resumes the director; outside a visible mobile shop, it saves settings and plays a cheer
        /// if sound is on.
        /// </summary>
        public void ProcessOfferWallReward(float time)
        {
            CCDirector.SharedDirector.Resume();

            if (General.IsMobileGame && MyMobileShop.Visible)
                MyMobileShop.ProcessAfterOfferWall();
            else
            {
                Settings.SaveSettings();

                if (Settings.PlaySound)
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("MiniGameCheer");
            }
        }

        /// <summary>
        /// Both store callbacks act only while the shop exists and is visible.
        /// </summary>
        public void ProcessInAppPurchase(float time)
		{
            if (MyMobileShop != null && MyMobileShop.Visible)
				MyMobileShop.ProcessPurchaseResult();
		}

		public void ProcessInAppRestore(float time)
		{
            if (MyMobileShop != null && MyMobileShop.Visible)
				MyMobileShop.ProcessRestoreResult();
		}

		/// <summary>
		///  implement continue text
		/// </summary>
		private void ShowContinueText()
		{
			// Builds the prompt from six nodes: the question, the remaining count in parentheses,
			// and yes and no labels, each with an input icon.
			MyContinueLabel = new CCLabelBMFont(Translation.Sentences[SentenceDefinitions.Continue].ToUpperInvariant().Replace("İ", "I") + "?",
				"InGameNameFont" + Translation.FileExtension);
			MyContinueLabel.AnchorPoint = new CCPoint(0, 0);
			MyContinueLabel.IsAntialiased = false;
			LevelLayer.UILayer.AddChild(MyContinueLabel);

			MyContinueCountLabel = new CCLabelBMFont("(" + MyContinueCount.ToString() + ")", "InGameNameFont" + Translation.FileExtension);
			MyContinueCountLabel.AnchorPoint = new CCPoint(0, 0);
			MyContinueCountLabel.IsAntialiased = false;
			LevelLayer.UILayer.AddChild(MyContinueCountLabel);

			MyContinueYesLabel = new CCLabelBMFont(Translation.Sentences[SentenceDefinitions.Yes].ToUpperInvariant().Replace("İ", "I"),
				"InGameNameFont" + Translation.FileExtension);
			MyContinueYesLabel.AnchorPoint = new CCPoint(0, 0);
			MyContinueYesLabel.IsAntialiased = false;
			LevelLayer.UILayer.AddChild(MyContinueYesLabel);

			MyContinueNoLabel = new CCLabelBMFont(Translation.Sentences[SentenceDefinitions.No].ToUpperInvariant().Replace("İ", "I"), "InGameNameFont" + Translation.FileExtension);
			MyContinueNoLabel.AnchorPoint = new CCPoint(0, 0);
			MyContinueNoLabel.IsAntialiased = false;
			LevelLayer.UILayer.AddChild(MyContinueNoLabel);

			// The keyboard player gets key sprites, whose drawn width is read back from UserData
			// as a float during layout. Other players get button frame sprites sized by
			// ContentSize.
			if (PlayerIndex == General.KeyboardPlayerIndex)
			{
				MyContinueYesInput = General.CreateKeyboardSprite(Keys.Enter.ToString().ToUpperInvariant().Replace("OEM", ""));
				MyContinueNoInput = General.CreateKeyboardSprite(Keys.Back.ToString().ToUpperInvariant().Replace("OEM", ""));
			}
			else
			{
				MyContinueYesInput = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(General.SelectButtonFrameSmall));
				MyContinueNoInput = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(General.BackButtonFrameSmall));
			}
			MyContinueYesInput.AnchorPoint = new CCPoint(0, 0);
			MyContinueYesInput.IsAntialiased = false;
			LevelLayer.UILayer.AddChild(MyContinueYesInput);
			MyContinueNoInput.AnchorPoint = new CCPoint(0, 0);
			MyContinueNoInput.IsAntialiased = false;
			LevelLayer.UILayer.AddChild(MyContinueNoInput);

			// The question and count are centred as a pair within the portrait height. With a
			// portrait height of 40 and labels of 10, the question sits at portrait Y + 20 and the
			// count at Y + 10.
			MyContinueLabel.Position = new CCPoint(MyNameLabel.PositionX + (General.UIItemsWidth - MyPortraitSprite.ContentSize.Width - MyContinueLabel.ContentSize.Width) / 2,
				MyPortraitSprite.PositionY + MyPortraitSprite.ContentSize.Height - MyContinueLabel.ContentSize.Height - (MyPortraitSprite.ContentSize.Height - MyContinueLabel.ContentSize.Height - MyContinueCountLabel.ContentSize.Height) / 2);
			MyContinueCountLabel.Position = new CCPoint(MyNameLabel.PositionX + (General.UIItemsWidth - MyPortraitSprite.ContentSize.Width - MyContinueCountLabel.ContentSize.Width) / 2,
				MyContinueLabel.PositionY - MyContinueCountLabel.ContentSize.Height);
			// Yes and no each take half of UIItemsWidth below the portrait, with their input icons
			// directly beneath.
			MyContinueYesLabel.Position = new CCPoint(MyPortraitSprite.PositionX + (General.UIItemsWidth / 2 - MyContinueYesLabel.ContentSize.Width) / 2,
				MyPortraitSprite.PositionY - MyContinueYesLabel.ContentSize.Height);
			MyContinueNoLabel.Position = new CCPoint(MyPortraitSprite.PositionX + General.UIItemsWidth / 2 + (General.UIItemsWidth / 2 - MyContinueNoLabel.ContentSize.Width) / 2,
				MyContinueYesLabel.PositionY);
			MyContinueYesInput.Position = new CCPoint(MyPortraitSprite.PositionX + (General.UIItemsWidth / 2 - (PlayerIndex == General.KeyboardPlayerIndex ? (float)MyContinueYesInput.UserData : MyContinueYesInput.ContentSize.Width)) / 2,
				MyContinueYesLabel.PositionY - MyContinueYesInput.ContentSize.Height);
			MyContinueNoInput.Position = new CCPoint(MyPortraitSprite.PositionX + General.UIItemsWidth / 2 + (General.UIItemsWidth / 2 - (PlayerIndex == General.KeyboardPlayerIndex ? (float)MyContinueNoInput.UserData : MyContinueNoInput.ContentSize.Width)) / 2,
				MyContinueYesInput.PositionY);

			// Remote players keep the labels but have no local input icons shown.
			if (PlayerManager == PlayerManagers.Remote)
			{
				MyContinueYesInput.Visible = false;
				MyContinueNoInput.Visible = false;
			}

			MyScoreLabel.Visible = false;
			MyLifeLabel.Visible = false;
			MyNameLabel.Visible = false;
			MyEnergyBarSprite.Visible = false;
			MyChargeAttackMeterBackgroundSprite.Visible = false;
			MySpecialAttackMeterSprite.Visible = false;
			MyThrowItemSprite.Visible = false;
			MyThrowItemXLabel.Visible = false;
			MyThrowItemCountLabel.Visible = false;
		}

		/// <summary>
		///  hide continue text
		/// </summary>
		private void HideContinueText()
		{
			// Fields are nulled after removal, so ShowGameOverText's null check on MyContinueLabel
			// tells whether a prompt is up.
			MyContinueLabel.RemoveFromParentAndCleanup(true);
			MyContinueCountLabel.RemoveFromParentAndCleanup(true);
			MyContinueYesLabel.RemoveFromParentAndCleanup(true);
			MyContinueYesInput.RemoveFromParentAndCleanup(true);
			MyContinueNoLabel.RemoveFromParentAndCleanup(true);
			MyContinueNoInput.RemoveFromParentAndCleanup(true);
			MyContinueLabel = null;
			MyContinueCountLabel = null;
			MyContinueYesLabel = null;
			MyContinueYesInput = null;
			MyContinueNoLabel = null;
			MyContinueNoInput = null;

			MyLifeLabel.Visible = true;
			MyNameLabel.Visible = true;
			MyScoreLabel.Visible = true;
			MyEnergyBarSprite.Visible = true;
			MyChargeAttackMeterBackgroundSprite.Visible = true;
			MySpecialAttackMeterSprite.Visible = true;
			MyThrowItemSprite.Visible = true;
			MyThrowItemXLabel.Visible = true;
			MyThrowItemCountLabel.Visible = true;
		}

		/// <summary>
		/// MyGameOverTextShown lets this run once even though the revive, decline and soul paths
		/// can each call it.
		/// </summary>
		public void ShowGameOverText()
		{
			if (MyGameOverTextShown)
				return;

			// Campaign play shows a centred label 8 points above the portrait's bottom and hides
			// the continue prompt and HUD elements. Other modes freeze the portrait on its first
			// blink frame.
			if (Settings.IsCampaignPlay())
			{
				CCLabelBMFont lbGameOver = new CCLabelBMFont(Translation.Sentences[SentenceDefinitions.GameOver], "InGameNameFont" + Translation.FileExtension, -1, CCTextAlignment.Center);
				lbGameOver.AnchorPoint = new CCPoint(0, 0);
				lbGameOver.Position = new CCPoint(MyPortraitSprite.PositionX + (General.UIItemsWidth - lbGameOver.ContentSize.Width) / 2, MyPortraitSprite.PositionY + 8);
				lbGameOver.IsAntialiased = false;
				LevelLayer.UILayer.AddChild(lbGameOver);

				if (MyContinueLabel != null)
				{
					MyContinueLabel.Visible = false;
					MyContinueCountLabel.Visible = false;
					MyContinueYesLabel.Visible = false;
					MyContinueYesInput.Visible = false;
					MyContinueNoLabel.Visible = false;
					MyContinueNoInput.Visible = false;
				}

				foreach (ICCRGBAProtocol node in MyUIElements)
					((CCNode)node).Visible = false;
			}
			else
			{
				MyPortraitSprite.StopAllActions();
				MyPortraitSprite.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(PlayerTypePrefix + "_Portrait_Blink_0.png");
			}

			RemovePlayerFromGame();

			MyGameOverTextShown = true;
		}
	}
}
