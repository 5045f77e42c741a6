/*
 * Runs scripted level events for a mountain eruption, a bridge collapse and two boss entries, all
 * built from Cocos2D action sequences. In the eruption, ShowExplosionAnimation2 swaps in a second
 * smoke sprite, bursts out background rocks and arms two countdowns. UpdateDistantRockFall then
 * spends elapsed time on those countdowns, spawning decorative rocks on the mountain or rocks that
 * drop onto the ground of the play area and damage whatever they hit. Every rock is kept in
 * MyDistantRocks, and its UserData holds the point where it last left a trail. The bridge and boss
 * events pause players and scrolling, move the camera, chain further steps with
 * delay-then-callback sequences on PGamePlayLayer, and end by resuming the level.
 */
using Cocos2D;
using CocosDenshion;
using ExitGames.Client.Photon;
using Microsoft.Xna.Framework;
using Plugin.InAppBilling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SyteVik
{
	public partial class CNLevel : CCLayerColor
	{
		#region Mount Fuji Level

		/// <summary>
		/// Keeps the old smoke for 3 s, which matches the 20-frame, 0.15 s eruption animation, so
		/// the new eruption covers it before it disappears.
		/// </summary>
		private void ShowExplosionAnimation2()
		{
			CNLevelLayer lMountainLayer = GetLevelLayerWithName("Mountain");
			CNSprite lMountainSmoke = PTaggedItems[ItemTags.MountainSmoke];
			CCDelayTime lDelay = new CCDelayTime(3f);
			CCRemoveSelf lRemoveSelf = new CCRemoveSelf();
			lMountainSmoke.RunAction(new CCSequence(lDelay, lRemoveSelf));

			CNSprite lExplosion2 = CreateMountainExplosionSprite("MtFuji_Eruption2_0.png");
			// Must be registered before any rock is created, because
			// CreateDistantRockFallAnimation reads this tag to find its parent sprite.
			PTaggedItems.Add(ItemTags.MountainSmoke2, lExplosion2);
			lExplosion2.Position = new CCPoint(lMountainSmoke.PositionX - 38f, lMountainSmoke.PositionY);
			lMountainLayer.AddChild(lExplosion2, int.MaxValue - 1);
			lExplosion2.RunAction(CreateMountainExplosionAnimation2());
			
			// Next(5) yields 0 to 4, so 4 to 8 background rocks burst out at once.
			int lRockCount = 4 + MyRandom.Next(5);
			for (int i = 0; i < lRockCount; i++)
			{
				CreateDistantRockFallAnimation(false);
			}

			RunThrowingLavaRocksFromMountain();
		}

		private void RunThrowingLavaRocksFromMountain()
		{
			// First play-area drop comes after 5 to 10 s plus up to DifficultyRatio/20 s; e.g. a
			// ratio of 2 adds at most 0.1 s. Later drops use a 10 to 15 s base.
			MyMountainRockGamePlayAreaFallCounter = 5f + (float)MyRandom.NextDouble() * 5f + (float)(MyRandom.NextDouble() * (Settings.DifficultyRatio / 20f));
			MyMountainRockBackgroundAreaFallCounter = (float)MyRandom.NextDouble() * 3f;
			HasBackgroundMountainRocks = true;
			HasPlayAreaMountainRocks = true;
		}

		/// <summary>
		/// Plays the 20 eruption frames once (3 s), then loops the 16 smoke frames (2.4 s per
		/// cycle) forever.
		/// </summary>
		private CCSequence CreateMountainExplosionAnimation2()
		{
			CCAnimation lAnimation = new CCAnimation();
			lAnimation.DelayPerUnit = 0.15f;
			for (int i = 0; i <= 19; i++)
			{
				lAnimation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("MtFuji_Eruption2_" + i.ToString() + ".png"));
			}

			CCAnimate lAction = new CCAnimate(lAnimation);

			CCAnimation lAnimation2 = new CCAnimation();
			lAnimation2.DelayPerUnit = 0.15f;
			for (int i = 0; i <= 15; i++)
			{
				lAnimation2.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("MtFuji_SmokeLoop2_" + i.ToString() + ".png"));
			}

			CCAnimate lAction2 = new CCAnimate(lAnimation2);

			return new CCSequence(lAction, new CCRepeatForever(lAction2));
		}

		/// <summary>
		/// Without a mountain layer no rock is shown, but a play-area rock still drops at once. The
		/// rock is a child of the second smoke sprite, so its position is relative to that sprite.
		/// It starts transparent and fades in over 0.5 s.
		/// </summary>
		private void CreateDistantRockFallAnimation(bool fallToPlayArea)
		{
			if (GetLevelLayerWithName("Mountain") == null)
			{
				if (fallToPlayArea)
				{
					FallDistanceRockIntoPlayArea();
				}
				return;
			}
			CNSprite lMountainSmokeSprite = PTaggedItems[ItemTags.MountainSmoke2];

			CCSprite lDistantRock = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("DistantRock.png"));
			lDistantRock.Opacity = 0;
			lMountainSmokeSprite.AddChild(lDistantRock, int.MaxValue - 1);

			// Next(2) picks sound variant 1 or 2, played at a tenth of the effects volume.
			CNPlaySound lPlaySound = new CNPlaySound("LavaFlakeRise" + (1 + MyRandom.Next(2)).ToString(), Settings.PlaySound, CCSimpleAudioEngine.SharedEngine.EffectsVolume / 10f);
			lDistantRock.RunAction(lPlaySound);

			CCFadeTo lFadeIn = new CCFadeTo(0.5f, 255);
			lDistantRock.RunAction(lFadeIn);

			// lXDiff is in [-25, 25), giving x from 85 to 134 inside the smoke sprite, 65 below
			// its top.
			int lXDiff = -25 + (int)(50d * MyRandom.NextDouble());
			lDistantRock.Position = new CCPoint(lXDiff + 110, lMountainSmokeSprite.ContentSize.Height - 65f);

			// The rock rises by 65 plus its own height, waits 2 s, triggers the real play-area
			// drop and then removes itself through RemoveDistantRockSprite, which also drops it
			// from MyDistantRocks.
			if (fallToPlayArea)
			{
				CCMoveBy lAction = new CCMoveBy(0.75f, new CCPoint(0f, 65f + lDistantRock.ContentSize.Height));
				CCDelayTime lTime = new CCDelayTime(2f);
				CCCallFunc lRockFall = new CCCallFunc(FallDistanceRockIntoPlayArea);
				CCCallFuncN lRemoveSelf = new CCCallFuncN(RemoveDistantRockSprite);
				CCSequence lSequence = new CCSequence(lAction, lTime, lRockFall, lRemoveSelf);
				lDistantRock.RunAction(lSequence);
			}
			else
			{
				// The horizontal jump follows the side of the start offset, so rocks fan outward.
				// For example, lXDiff -10, lMaxJump 90 and a random 0.5 give a jump of (-45, -90)
				// with height 30 + 30 = 60, lasting 1.5 to 2.5 s.
				int lMaxJump = (int)(MyRandom.NextDouble() * 130d);
				int lXJump = (int)(lMaxJump * MyRandom.NextDouble());
				if (lXDiff < 0)
				{
					lXJump *= -1;
				}
				CCJumpBy lAction = new CCJumpBy(1.5f + (float)MyRandom.NextDouble(), new CCPoint(lXJump, -lMaxJump), 30 + lMaxJump / 3, 1);

				CCAnimation lAnimation = new CCAnimation();
				lAnimation.DelayPerUnit = 0.15f;
				for (int i = 0; i <= 9; i++)
				{
					lAnimation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("DistantExplosion_" + i.ToString() + ".png"));
				}

				CNPlaySound lPlaySound1 = new CNPlaySound("LavaFlakeExplosion", Settings.PlaySound, CCSimpleAudioEngine.SharedEngine.EffectsVolume / 10f);
				CCAnimate lAction2 = new CCAnimate(lAnimation);
				CCCallFuncN lRemoveSelf = new CCCallFuncN(RemoveDistantRockSprite);
				CCSequence lSequence = new CCSequence(lAction, lPlaySound1, lAction2, lRemoveSelf);
				lDistantRock.RunAction(lSequence);

				// Runs in parallel with the jump and has the same duration, so the rock turns
				// exactly once while airborne.
				CCRotateBy lAction3 = new CCRotateBy(lAction.Duration, 360);
				lDistantRock.RunAction(lAction3);
			}
			// The last trail point starts at the origin, so a trail usually spawns on the first
			// update unless the rock lies within its own width of the origin.
			lDistantRock.UserData = CCPoint.Zero;

			MyDistantRocks.Add(lDistantRock);
		}

		private void UpdateDistantRockTrails()
		{
			// Runs for every tracked rock, whether it is a background rock or a play-area rock.
			foreach (CCSprite lSprite in MyDistantRocks)
			{
				CCPoint lPreviousPosition = (CCPoint)lSprite.UserData;
				// A trail piece is added each time the rock has moved more than its own width
				// since the last one, which spaces the pieces about one width apart. Frame keys
				// starting with "D" (DistantRock) get lava trails, and the falling-rock frames get
				// smoke trails.
				if (CCPoint.Distance(lSprite.Position, lPreviousPosition) > lSprite.ContentSize.Width)
				{
					CCSprite lTrailSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(lSprite.DisplayFrame.FrameKey.StartsWith("D") ? "DistantRock_LavaTrail_0.png" : "SmokeTrail_0.png"));
					lTrailSprite.Position = lSprite.Position;
					lTrailSprite.Opacity = lSprite.Opacity;
					lTrailSprite.Rotation = lSprite.Rotation;
					// Added to the same parent one z-step lower, so the trail shares the rock's
					// coordinates and draws behind it.
					lSprite.Parent.AddChild(lTrailSprite, lSprite.ZOrder - 1);

					CCAnimation lAnimation = new CCAnimation();
					lAnimation.DelayPerUnit = 0.15f;
					for (int i = 0; i <= 5; i++)
					{
						lAnimation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName((lSprite.DisplayFrame.FrameKey.StartsWith("D") ? "DistantRock_LavaTrail_" : "SmokeTrail_") + i.ToString() + ".png"));
					}
					CCAnimate lAnimate = new CCAnimate(lAnimation);

					CCRemoveSelf lRemoveSelf = new CCRemoveSelf();

					// Six frames at 0.15 s, so each trail piece lives 0.9 s.
					lTrailSprite.RunAction(new CCSequence(lAnimate, lRemoveSelf));

					lSprite.UserData = lSprite.Position;
				}
			}
		}

		/// <summary>
		/// Ends both kinds of rock sequences. It takes the node out of the scene and out of
		/// MyDistantRocks.
		/// </summary>
		private void RemoveDistantRockSprite(CCNode sender)
		{
			sender.RemoveFromParentAndCleanup(true);
			MyDistantRocks.Remove((CCSprite)sender);
		}

		/// <summary>
		/// Each counter loses the elapsed time. When it reaches zero or below, one rock spawns and
		/// the counter is redrawn (0 to 3 s for background rocks). A large time step still spawns
		/// only one rock per call.
		/// </summary>
		private void UpdateDistantRockFall(float time)
		{
			if (HasBackgroundMountainRocks)
			{
				MyMountainRockBackgroundAreaFallCounter -= time;
				if (MyMountainRockBackgroundAreaFallCounter <= 0f)
				{
					CreateDistantRockFallAnimation(false);
					MyMountainRockBackgroundAreaFallCounter = (float)MyRandom.NextDouble() * 3f;
				}
			}

			if (HasPlayAreaMountainRocks)
			{
				MyMountainRockGamePlayAreaFallCounter -= time;
				if (MyMountainRockGamePlayAreaFallCounter <= 0f)
				{
					CreateDistantRockFallAnimation(true);
					MyMountainRockGamePlayAreaFallCounter = 10f + (float)MyRandom.NextDouble() * 5f + (float)(MyRandom.NextDouble() * (Settings.DifficultyRatio / 20f));
				}
			}
		}

		/// <summary>
		/// Returns early unless this device is the AI decider, so only that device picks a landing
		/// point.
		/// </summary>
		private void FallDistanceRockIntoPlayArea()
		{
			if (!Settings.IsAIDecider()) { return; }
			CCRect lRect = GetVisibleScreenRect();
			// The point lies in a game-area-sized box starting at the visible rect's minimum
			// corner. Next(n) gives 0 to n-1.
			CCPoint lPoint = new CCPoint(lRect.MinX + MyRandom.Next((int)General.GameAreaSize.Width), lRect.MinY + MyRandom.Next((int)General.GameAreaSize.Height));
			bool lOnGround = false;
			// The point must fall inside a Custom1 polygon. Otherwise no rock drops and
			// HasPlayAreaFallRockInQue is set; a successful drop clears it.
			foreach (Collision lPolygon in PPolygons[PolygonTypes.Custom1])
			{
				if (lPolygon.IsPointInPolygon(lPoint, lPolygon.Points.ToArray()))
				{
					lOnGround = true;
					break;
				}
			}

			if (!lOnGround)
			{
				HasPlayAreaFallRockInQue = true;
				return;
			}
			HasPlayAreaFallRockInQue = false;
			// 0 to 49, used both as a horizontal start offset and as a tilt in degrees.
			int lXDiff = MyRandom.Next(50);
			AnimateFallDistanceRockIntoPlayArea(lPoint, lXDiff);
		}

		/// <summary>
		/// Does nothing while PauseScroll is set. The rock starts xDiff to the left and one
		/// game-area height above the target, tilted by -xDiff. Tag 9997 marks rocks that leave a
		/// burn mark in RockFallenIntoGround.
		/// </summary>
		private void AnimateFallDistanceRockIntoPlayArea(CCPoint fallPosition, float xDiff, bool showTarget = true, bool leavesMark = true)
		{
			if (PauseScroll) { return; }
			CNEnemySpriteBase lRock = new CNEnemySpriteBase(this);
			lRock.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("FallingRock_0.png");
			lRock.AnchorPoint = new CCPoint(0.5f, 0f);
			lRock.Position = new CCPoint(fallPosition.X - xDiff, fallPosition.Y + General.GameAreaSize.Height);
			lRock.Rotation = -xDiff;
			lRock.Tag = leavesMark ? 9997 : -1;
			// The z-order falls as Y rises, so rocks landing lower on screen draw in front.
			PPlayAreaLayer.AddChild(lRock, General.ZOrderStart - (int)fallPosition.Y);

			if (lRock.Shadow != null)
			{
				lRock.Shadow.Visible = false;
				lRock.Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("FallingRock_Shadow.png");
				lRock.Shadow.Scale = 0.5f;
				lRock.Shadow.Position = fallPosition;
			}

			// The shadow sits at the landing point, stays hidden for the 0.3 s pre-fall delay,
			// grows with the 1.5 s fall and then hides.
			CCDelayTime lDelay = new CCDelayTime(0.3f);
			CCShow lShow = new CCShow();
			CNEaseSineOut lGrow = new CNEaseSineOut(new CCScaleTo(1.5f, 1.25f));
			CCHide lHide = new CCHide();
			CCSequence lShadowSequence = new CCSequence(lDelay, lShow, lGrow, lHide);
			lRock.Shadow.RunAction(lShadowSequence);

			CCAnimation lAnimation = new CCAnimation();
			lAnimation.DelayPerUnit = 0.15f;
			for (int i = 0; i <= 3; i++)
			{
				lAnimation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("FallingRock_" + i.ToString() + ".png"));
			}

			CCAnimate lAnimate = new CCAnimate(lAnimation);
			// Four frames at 0.15 s repeated 3 times gives 1.8 s, which covers the 0.3 s delay
			// plus the 1.5 s fall.
			lRock.RunAction(new CCRepeat(lAnimate, 3));

			CCDelayTime lFallDelay = new CCDelayTime(0.3f);
			CNPlaySound lPlaySound = new CNPlaySound("LavaFlakeFall" + (1 + MyRandom.Next(2)).ToString(), Settings.PlaySound);
			// Moving by the difference from the current position makes the fall end exactly on
			// fallPosition.
			CNEaseSineIn lFallPosition = new CNEaseSineIn(new CCMoveBy(1.5f, new CCPoint(fallPosition.X - lRock.Position.X, fallPosition.Y - lRock.Position.Y)));
			CNEaseSineIn lFallRotation = new CNEaseSineIn(new CCRotateTo(1.5f, 0));
			CCSpawn lFall = new CCSpawn(lFallPosition, lFallRotation);
			CCCallFuncN lShakeScreen = new CCCallFuncN(RockFallenIntoGround);
			CCAnimation lExplosionAnimation = new CCAnimation();
			lExplosionAnimation.DelayPerUnit = 0.1f;
			for (int i = 0; i <= 9; i++)
			{
				lExplosionAnimation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("RockExplosion_" + i.ToString() + ".png"));
			}
			CCAnimate lExplosionAnimate = new CCAnimate(lExplosionAnimation);
			CNPlaySound lExplosionSoundPlay = new CNPlaySound("LavaFlakeExplosion", Settings.PlaySound);
			CCCallFuncN lRemoveSelf = new CCCallFuncN(RemoveDistantRockSprite);
			// Sequence: delay, fall sound, fall with straightening, impact (damage, burn mark,
			// shake), explosion sound, 10 explosion frames (1 s), then removal.
			CCSequence lSequence = new CCSequence(lFallDelay, lPlaySound, lFall, lShakeScreen, lExplosionSoundPlay, lExplosionAnimate, lRemoveSelf);
			lRock.RunAction(lSequence);
			// Falling-rock frames start with "F", so their trail pieces are smoke.
			lRock.UserData = CCPoint.Zero;

			MyDistantRocks.Add(lRock);

			if (showTarget)
			{
				// The marker blinks twice in 0.75 s, then four times in 0.75 s, and is gone after
				// 1.5 s, before the 1.8 s impact.
				CCSprite lTarget = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("FallingRock_Marker.png"));
				lTarget.Position = fallPosition;
				lTarget.IsAntialiased = false;
				PGroundLayer.AddChild(lTarget, int.MaxValue);

				CCBlink lBlink1 = new CCBlink(0.75f, 2);
				CCBlink lBlink2 = new CCBlink(0.75f, 4);
				CCRemoveSelf lRemove = new CCRemoveSelf();
				CCSequence lSequence2 = new CCSequence(lBlink1, lBlink2, lRemove);
				lTarget.RunAction(lSequence2);
			}

			// In online play the host sends the landing point and offset so other devices can
			// replay the same drop.
			if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
			{
				MyMPData.Add(ParameterCode.X, fallPosition.X);
				MyMPData.Add(ParameterCode.Y, fallPosition.Y);
				MyMPData.Add(ParameterCode.RockFallDistance, xDiff);
				SendMultiPlayerData(OtherGameEvents.DropDistanceRock, true, false);
			}
		}

		/// <summary>
		/// Players are hit only if they are player-managed, not paused, not falling and not dead. A
		/// cheap bounding-box test comes before the precise FallingRock_Attack shape test. Damage
		/// is 100 - DifficultyRatio * 25, truncated; a ratio of 1.5 gives 100 - 37 = 63. The hit
		/// point is the midpoint between rock and target.
		/// </summary>
		private void RockFallenIntoGround(CCNode node)
		{
			CNEnemySpriteBase lRock = (CNEnemySpriteBase)node;
			foreach (CNPlayerSprite lPlayer in AI.Players)
			{
				if (lPlayer.PlayerManager == PlayerManagers.Player && !lPlayer.Paused && lPlayer.CurrentPlayerAction != PlayerActions.Fall && lPlayer.CurrentPlayerAction != PlayerActions.Death)
				{
					if (lRock.BoundingBox.IntersectsRect(lPlayer.BoundingBox) && lRock.CheckShapeCollision(lRock.Position, lPlayer.Position, lRock.Collision, lPlayer.Collision, lRock.FlipX, lPlayer.FlipX, CNShapeCache.SharedShapeCache.ShapeFromKey("FallingRock_Attack"), lPlayer.GetBodyPolygons()))
					{
						HitLevelItemToPlayer(lPlayer, (lRock.Position + lPlayer.RealPosition) / 2f, 100 - (int)(Settings.DifficultyRatio * 25f));
					}
				}
			}

			// Enemies are only checked on the AI decider, and only members of EnemyAIBase AIs.
			if (Settings.IsAIDecider())
			{
				foreach (AIBase lAi in AI.Members)
				{
					if (lAi is EnemyAIBase)
					{
						foreach (CNEnemySpriteBase lEnemy in lAi.Members)
						{
							if (!lEnemy.Paused)
							{
								if (lRock.BoundingBox.IntersectsRect(lEnemy.BoundingBox) && lRock.CheckShapeCollision(lRock.Position, lEnemy.Position, lRock.Collision, lEnemy.Collision, lRock.FlipX, lEnemy.FlipX, CNShapeCache.SharedShapeCache.ShapeFromKey("FallingRock_Attack"), lEnemy.GetBodyPolygons()))
								{
									HitLevelItemToEnemy(lEnemy, (lRock.Position + lEnemy.RealPosition) / 2f, 100 - (int)(Settings.DifficultyRatio * 25f));
								}
							}
						}
					}
				}
			}

			// The bridge-collapse drop passes leavesMark false, so it leaves no burn mark.
			if (lRock.Tag == 9997)
			{
				CCSprite lBurnMark = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("BurnMark.png"));
				lBurnMark.Position = node.Position;
				PGroundLayer.AddChild(lBurnMark, int.MaxValue);
			}
			ShakeScreen(0.25f, 1f, 1f);
		}

		/// <summary>
		/// Loops by calling itself last: wait 5 to 15 s, drop dust, play a sound, shake hard then
		/// light for 0.5 s each, and queue the next round. Tag 9995 identifies the running sequence
		/// on PGamePlayLayer.
		/// </summary>
		private void RunMountainShakeAnimation()
		{
			CCDelayTime lWait = new CCDelayTime(5f + (float)MyRandom.NextDouble() * 10f);
			CCCallFunc lShowParticles = new CCCallFunc(ShowNextCaveDustParticlesBatch);
			CNPlaySound lShakeSound = new CNPlaySound("MountainShake", Settings.PlaySound);
			CNShake lShakeScreenHard = new CNShake(0.5f, 1f);
			CNShake lShakeScreenLight = new CNShake(0.5f, 0.5f);
			CCCallFunc lContinueEvents = new CCCallFunc(RunMountainShakeAnimation);
			CCSequence lSequence = new CCSequence(lWait, lShowParticles, lShakeSound, lShakeScreenHard, lShakeScreenLight, lContinueEvents);
			lSequence.Tag = 9995;
			PGamePlayLayer.RunAction(lSequence);
		}

		/// <summary>
		/// Spawns 5 to 9 dust particles across the visible width, starting in the upper half of the
		/// visible rect.
		/// </summary>
		private void ShowNextCaveDustParticlesBatch()
		{
			CCRect lRect = GetVisibleScreenRect();
			int lNrOfParticles = 5 + MyRandom.Next(5);
			CCAnimation lAnimation = new CCAnimation();
			lAnimation.DelayPerUnit = 0.075f;
			for (int i = 0; i <= 2; i++)
			{
				lAnimation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Cave_DustParticle_" + i.ToString() + ".png"));
			}
			CCAnimate lAnimate = new CCAnimate(lAnimation);

			while (lNrOfParticles > 0)
			{
				CCSprite lParticle = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Cave_DustParticle_0.png"));
				lParticle.AnchorPoint = new CCPoint(0.5f, 1);
				lParticle.Visible = false;
				PPlayAreaLayer.AddChild(lParticle, int.MaxValue);
				// Each particle gets its own copy because a Cocos2D action instance can only drive
				// one node at a time.
				lParticle.RunAction(new CCRepeatForever((CCAnimate)lAnimate.Copy()));

				int lTopX = MyRandom.Next((int)lRect.Size.Width) + (int)lRect.Origin.X;
				int lTopY = MyRandom.Next((int)lRect.Size.Height / 2) + (int)lRect.MidY;
				// The drop is a quarter to a half of the visible height; a height of 320 gives 80
				// + Next(80), that is 80 to 159.
				float lDropLength = (lRect.Size.Height / 4f) + MyRandom.Next((int)(lRect.Size.Height / 4f));
				float lWaitTime = (float)MyRandom.NextDouble();
				lParticle.Position = new CCPoint(lTopX, lTopY);

				CCDelayTime lWait = new CCDelayTime(lWaitTime);
				CCShow lShow = new CCShow();
				CCMoveBy lMove = new CCMoveBy(1f, new CCPoint(0f, -lDropLength));
				CCCallFuncN lRemove = new CCCallFuncN(RemoveDustParticle);
				CCSequence lSequence = new CCSequence(lWait, lShow, lMove, lRemove);
				lParticle.RunAction(lSequence);

				lNrOfParticles--;
			}

			// Play dust drop sound
			if (Settings.PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect("DustDrop");
			}
		}

		/// <summary>
		/// Stops the looping fall frames, plays burst frames 3 to 5 (0.225 s) and then removes the
		/// particle.
		/// </summary>
		private void RemoveDustParticle(CCNode sender)
		{
			CCSprite lSprite = (CCSprite)sender;
			lSprite.StopAllActions();
			CCAnimation lAnimation = new CCAnimation();
			lAnimation.DelayPerUnit = 0.075f;
			for (int i = 3; i <= 5; i++)
			{
				lAnimation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Cave_DustParticle_" + i.ToString() + ".png"));
			}
			CCAnimate lAnimate = new CCAnimate(lAnimation);
			
			CCRemoveSelf lRemove = new CCRemoveSelf();
			CCSequence lSequence = new CCSequence(lAnimate, lRemove);
			lSprite.RunAction(lSequence);
		}

		#endregion

		#region Morning Bridge Level (Enbua)

		/// <summary>
		/// Part 1 of the bridge collapse. lToPoint is the layer offset that puts the bridge's
		/// vertical middle at screen centre; a centre of (400, 300) with a 480x320 game area gives
		/// (-160, -140). Part 2 starts after the 1 s camera move.
		/// </summary>
		private void RunBridgeCollapseAnimation()
		{
			// Stop game play
			AI.PausePlayers(true, true);
			PauseScroll = true;

			// Bridge
			CNSprite lSpriteBridge = PTaggedItems[ItemTags.Bridge];
			CNSprite lSpriteBridgeShadow = PTaggedItems[ItemTags.BridgeShadow];

			// Move screen to middle of bridge
			CCPoint lBridgeSpriteCenter = new CCPoint(lSpriteBridge.PositionX, lSpriteBridge.PositionY + (lSpriteBridge.ContentSize.Height / 2));
			CCPoint lToPoint = (lBridgeSpriteCenter * -1) + (General.GameAreaSize / 2);
			MoveScreenToEventPoint(lToPoint, 1f, 0f);

			// Continue with part 2
			CCDelayTime lDelay = new CCDelayTime(1f);
			CCCallFunc lPart2 = new CCCallFunc(RunBridgeCollapseAnimationPart2);
			PGamePlayLayer.RunAction(new CCSequence(lDelay, lPart2));

			// Lower sound, allowing sound effects
			if (Settings.PlayMusic)
			{
				// Music drops to 0.25 here, and part 3 restores it to 0.5.
				CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.25f;
			}
		}

		/// <summary>
		/// Negating lToPoint and adding half the area gives back the bridge centre (-(-c + s/2) +
		/// s/2 = c), so the rock lands 15 units above it. PauseScroll is cleared just for the call
		/// because AnimateFallDistanceRockIntoPlayArea returns while it is set. No marker or burn
		/// mark is used.
		/// </summary>
		private void RunBridgeCollapseAnimationPart2()
		{
			// Bridge
			CNSprite lSpriteBridge = PTaggedItems[ItemTags.Bridge];

			// Move screen to middle of bridge
			CCPoint lBridgeSpriteCenter = new CCPoint(lSpriteBridge.PositionX, lSpriteBridge.PositionY + (lSpriteBridge.ContentSize.Height / 2));
			CCPoint lToPoint = (lBridgeSpriteCenter * -1) + (General.GameAreaSize / 2);

			PauseScroll = false;
			AnimateFallDistanceRockIntoPlayArea(lToPoint * -1 + General.GameAreaSize / 2 + new CCPoint(0f, 15f), MyRandom.Next(50), false, false);
			PauseScroll = true;

			// 1.8 s matches the rock's 0.3 s delay plus its 1.5 s fall, so part 3 begins at
			// impact.
			CCDelayTime lHitBridgeDelay = new CCDelayTime(1.8f);
			CCCallFunc lPart3 = new CCCallFunc(RunBridgeCollapseAnimationPart3);
			PGamePlayLayer.RunAction(new CCSequence(lHitBridgeDelay, lPart3));
		}

		/// <summary>
		/// The bridge plays 12 frames (1.8 s) and its shadow 6 frames (0.9 s). The level resumes 3
		/// s later.
		/// </summary>
		private void RunBridgeCollapseAnimationPart3()
		{
			// Animate bridge falling
			CCAnimation lBridgeAnimation = new CCAnimation();
			lBridgeAnimation.DelayPerUnit = 0.15f;
			for (int i = 0; i <= 11; i++)
			{
				lBridgeAnimation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("FallingBridge_" + i.ToString() + ".png"));
			}

			CCAnimate lBridgeAnimate = new CCAnimate(lBridgeAnimation);

			CCAnimation lBridgeAnimation2 = new CCAnimation();
			lBridgeAnimation2.DelayPerUnit = 0.15f;
			for (int i = 0; i <= 5; i++)
			{
				lBridgeAnimation2.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("FallingBridge_" + i.ToString() + "_Shadow.png"));
			}
			CCAnimate lBridgeAnimate2 = new CCAnimate(lBridgeAnimation2);

			// Remove upper and lower rails
			CNSprite lSpriteBridge = PTaggedItems[ItemTags.Bridge];
			CNSprite lSpriteBridgeShadow = PTaggedItems[ItemTags.BridgeShadow];
			CNSprite lSpriteBridgeUpperRail = PTaggedItems[ItemTags.BridgeUpperRail];
			CNSprite lSpriteBridgeLowerRail = PTaggedItems[ItemTags.BridgeLowerRail];
			// The rails are dropped from PTaggedItems and from the scene, so later lookups of
			// these tags will not find them.
			PTaggedItems.Remove(ItemTags.BridgeUpperRail);
			PTaggedItems.Remove(ItemTags.BridgeLowerRail);
			lSpriteBridgeUpperRail.RemoveFromParentAndCleanup(true);
			lSpriteBridgeLowerRail.RemoveFromParentAndCleanup(true);
			
			lSpriteBridge.RunAction(lBridgeAnimate);
			lSpriteBridgeShadow.RunAction(lBridgeAnimate2);

			MoveScreenToEventPoint(ScrollPosition, 1f, 2f);
			CCDelayTime lContinueDelay = new CCDelayTime(3f);
			CCCallFunc lContinue = new CCCallFunc(ResumeLevelAfterAnimation);
			PGamePlayLayer.RunAction(new CCSequence(lContinueDelay, lContinue));

			// Restore sound level
			if (Settings.PlayMusic)
			{
				CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.5f;
			}

		}

		#endregion

		#region Level 1 (End Boss)

		/// <summary>
		/// Level 1 Main Boss entry.
		/// </summary>
		private void RunLevel1EndBossEntry()
		{
			// Stop game play
			AI.PausePlayers(true, true);
			// Precondition: AI.Members must include a GiantSpiderAI with at least one member,
			// because lSpider is used without a null check.
			PauseScroll = true;

			if (Settings.PlayMusic)
			{
				CNFadeMusic lFadeMusic = new CNFadeMusic(0f, true, 0.05f);
				PGamePlayLayer.RunAction(lFadeMusic);
			}

			CNGiantSpiderSprite lSpider = null;
			foreach (AIBase lAI in AI.Members)
			{
				if (lAI is GiantSpiderAI)
				{
					lSpider = (CNGiantSpiderSprite)lAI.Members[0];
					break;
				}
			}
			lSpider.Paused = true;
			CCRect lRect = GetVisibleScreenRect();
			// Raises the camera so the spider's top edge (PositionY plus its height) lines up with
			// the top of the visible rect.
			MoveScreenToEventPoint(ScrollPosition - new CCPoint(0f, (lSpider.PositionY + lSpider.ContentSize.Height) - lRect.MaxY), 1f, 0f);

			lSpider.Commands.Add(new CNCommand("Action", "Delay,1"));
			lSpider.Commands.Add(new CNCommand("Action", "PlayerStaring,Start,100"));
			lSpider.Commands.Add(new CNCommand("Action", "Walk,0.5,0x-25,True"));
			lSpider.Commands.Add(new CNCommand("Action", "Walk,0.75,0x-75"));
			lSpider.Commands.Add(new CNCommand("Action", "Shout"));
			lSpider.Commands.Add(new CNCommand("Action", "PlayerStaring,Stop"));
			if (!Settings.DemoMode)
			{
				lSpider.Commands.Add(new CNCommand("Paused", "False"));
			}
			lSpider.ProcessCommands();

			if (!Settings.DemoMode)
			{
				// Mirrors the scripted steps: a 1 s delay, 25 units at factor 0.5, 75 units at
				// factor 0.75, then 2 s. A MoveSpeed of 50 gives 1 + 1 + 2 + 2 = 6 s. In demo mode
				// the spider stays paused and this end step is never scheduled.
				CCDelayTime lWaitForSpider = new CCDelayTime(1f + (25f / lSpider.MoveSpeed / 0.5f) + (75f / lSpider.MoveSpeed / 0.75f) + 2f);
				CCCallFunc lContinueEvents = new CCCallFunc(EndLevel1EndBossEntry);
				PGamePlayLayer.RunAction(new CCSequence(lWaitForSpider, lContinueEvents));
			}
		}

		/// <summary>
		/// Unpauses players, returns the camera to the scroll position and resumes the level after
		/// 1 s.
		/// </summary>
		private void EndLevel1EndBossEntry()
		{
			AI.PausePlayers(false, false);
			MoveScreenToEventPoint(ScrollPosition, 1f, 0f);

			CCDelayTime lDelay = new CCDelayTime(1f);
			CCCallFunc lContinue = new CCCallFunc(ResumeLevelAfterAnimation);
			PGamePlayLayer.RunAction(new CCSequence(lDelay, lContinue));
		}

		/// <summary>
		/// Level 1 Mid Boss entry.
		/// </summary>
		private void RunLevel1MidBossEntry()
		{
			// Stop game play
			AI.PausePlayers(true, true);
			PauseScroll = true;

			CNMidSamuraiSprite lSamurai = null;
			foreach (AIBase lAI in AI.Members)
			{
				// Requires the exact MidSamuraiAI type, unlike the spider search with "is", so
				// subclasses are not matched.
				if (lAI.GetType() == typeof(MidSamuraiAI))
				{
					lSamurai = (CNMidSamuraiSprite)lAI.Members[0];
					break;
				}
			}
			lSamurai.Paused = true;
			GetVisibleScreenRect();
			MoveScreenToEventPoint(ScrollPosition - new CCPoint(0f, General.SizeConstant), 1f, 0f);

			lSamurai.Commands.Add(new CNCommand("Action", "PlayerStaring,Start,50"));
			lSamurai.Commands.Add(new CNCommand("Action", "Walk,0.75,0x-50"));
			lSamurai.Commands.Add(new CNCommand("Action", "Walk,0.5,0x-50"));
			lSamurai.Commands.Add(new CNCommand("Action", "FirstEntryAnimation"));
			lSamurai.ProcessCommands();

			if (Settings.PlaySound)
			{
				CNPlaySound lRoar1 = new CNPlaySound("MidSamuraiRoar1", Settings.PlaySound);
				// The second roar waits for the first walk (50 units at factor 0.75); a MoveSpeed
				// of 50 gives about 1.33 s.
				CCDelayTime lWait = new CCDelayTime(50 / lSamurai.MoveSpeed / 0.75f);
				CNPlaySound lRoar2 = new CNPlaySound("MidSamuraiRoar2", Settings.PlaySound);
				PGamePlayLayer.RunAction(new CCSequence(lRoar1, lWait, lRoar2));
			}

			MoveScreenToEventPoint(ScrollPosition, 3f, 1.5f, false);
			
			// Covers both walks plus 2 s: with MoveSpeed 50, 2 + 1.33 + 2 is about 5.33 s. The sum
			// is the same whichever order the walks run in.
			CCDelayTime lWaitForSamurai = new CCDelayTime(50 / lSamurai.MoveSpeed / 0.5f + (50 / lSamurai.MoveSpeed) / 0.75f + 2);
			CCCallFunc lContinueEvents = new CCCallFunc(EndLevel1MidBossEntry);
			PGamePlayLayer.RunAction(new CCSequence(lWaitForSamurai, lContinueEvents));

			// Lower sound, allowing sound effects
			if (Settings.PlayMusic)
			{
				CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.25f;
			}
		}

		#endregion
	}
}
