/*
 * Runs the scripted events of levels 3 and 4 by chaining cocos2d actions on sprites and layers.
 * Ambient effects (bird flocks, hovering birds, ghosts, lightning) each renew themselves: their
 * final action calls the method that created them, so each chain keeps running once started. The
 * boss entries pause players and scroll, move the camera, and queue string commands on the first
 * enemy of a given AI type. A delayed callback then ends the cutscene and calls
 * ResumeLevelAfterAnimation. The methods share state through TaggedItems/PTaggedItems, AI.Members,
 * the polygon tables, ScrollPosition and the stored snake sound id.
 */
using Cocos2D;
using CocosDenshion;
using System;
using System.Globalization;
using System.Linq;

namespace SyteVik
{
	public partial class CNLevel : CCLayerColor
	{
		private void RunCaveFallingPlatformAnimationPart2()
		{
			ShakeScreen(10000, 1);
			// On mobile games the camera targets the next scroll point instead of the current one.
			MoveScreenToEventPoint(-ScrollPoints[CurrentScrollPointIndex + (General.IsMobileGame ? 1 : 0)].Position + General.GameAreaSize / 2, 1, 0, true);

			CNSprite t = PTaggedItems[ItemTags.CaveFallingPlatform];
			// Lifts the platform one screen height plus its own height above its place; a1 later
			// moves it down by exactly that amount, so it lands where it started.
			t.PositionY += General.GameAreaSize.Height + t.ContentSize.Height;
			t.Opacity = byte.MaxValue;

			CCDelayTime d1 = new CCDelayTime(1);
			CNEaseSineIn a1 = new CNEaseSineIn(new CCMoveBy(1, new CCPoint(0, -(General.GameAreaSize.Height + t.ContentSize.Height))));
			t.RunAction(new CCSequence(d1, a1));

			CNSprite s = new CNSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Falling_Platform_Splash_0.png"));
			s.AnchorPoint = new CCPoint(0.5f, 0);
			// Uses the lifted Y minus the same offset, so the splash sits 25 units above the
			// platform's resting position.
			s.Position = new CCPoint(t.PositionX, t.PositionY - General.GameAreaSize.Height - t.ContentSize.Height + 25);
			s.Visible = false;
			PGroundLayer.AddChild(s);

			// The splash starts at 1.9 s, just before the platform finishes its 1 s delay and 1 s
			// fall.
			CCDelayTime d2 = new CCDelayTime(1.9f);
			CNPlaySound sn = new CNPlaySound("SplashIn", Settings.PlaySound);
			CCShow a2 = new CCShow();
			CCAnimate a3 = General.CreateAnimation("Falling_Platform_Splash", 0.1f, 0, 12);
			CCRemoveSelf a4 = new CCRemoveSelf();
			s.RunAction(new CCSequence(d2, sn, a2, a3, a4));

			// Returns the camera one second after the splash animation ends.
			MoveScreenToEventPoint(ScrollPosition, 1, d2.Duration + a3.Duration + 1, true);

			// Resumes one second after the camera starts returning.
			CCDelayTime dt = new CCDelayTime(d2.Duration + a3.Duration + 2);
			CCCallFunc cf = new CCCallFunc(ResumeAfterCaveFallingPlatformAnimation);
			PPlayAreaLayer.RunAction(new CCSequence(dt, cf));
		}

		private void ResumeAfterCaveFallingPlatformAnimation()
		{
			// Moves the first border polygon with Id 1 into the JumpOver list. The break is needed
			// because RemoveAt shifts the later indices. If no polygon has Id 1, nothing is moved.
			for (int b = 0; b < Polygons[PolygonTypes.Border].Count; b++)
			{
				Collision c = Polygons[PolygonTypes.Border][b];
				if (c.Id == 1)
				{
					Polygons[PolygonTypes.Border].RemoveAt(b);
					Polygons[PolygonTypes.JumpOver].Add(c);
					break;
				}
			}

			ResumeLevelAfterAnimation();
		}

		private void CreateNightBackgroundBirdFlockAnimation()
		{
			CNSprite s = TaggedItems[ItemTags.NightSky];

			CCAnimation a = new CCAnimation();
			a.DelayPerUnit = 0.15f;

			for (int b = 0; b <= 5; b++)
				a.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("BirdFlock_" + b + ".png"));

			CCAnimate a1 = new CCAnimate(a);

			CCSprite c = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("BirdFlock_0.png"));
			c.Visible = false;
			s.AddChild(c);

			// The travel distance is the sky width plus the flock width, so the flock enters from
			// off one edge and leaves past the other.
			var p = new CCPoint(s.ContentSize.Width + c.ContentSize.Width, 0);

			// Keeps the flock in the upper half of the sky, raised by a random offset bounded by a
			// quarter of the height.
			float y = s.ContentSize.Height / 2 + MyRandom.Next((int)s.ContentSize.Height / 4);

			if (MyRandom.Next(100) > 50)
			{
				// Anchored at its right edge on x = 0, the flock starts just off the left side and
				// moves right.
				c.AnchorPoint = new CCPoint(1, 0.5f);
				c.Position = new CCPoint(0, y);
			}
			else
			{
				c.AnchorPoint = new CCPoint(0, 0.5f);
				c.Position = new CCPoint(s.ContentSize.Width, y);
				// The mirrored case starts off the right edge, moves left and is flipped to face
				// that way.
				p *= -1;
				c.FlipX = true;
			}

			CCDelayTime d1 = new CCDelayTime((float)MyRandom.NextDouble() * 15);
			CCShow a2 = new CCShow();
			// A larger random divisor shortens the duration. Because the distance is about the sky
			// width, the speed works out to roughly 4 + k units per second.
			CCMoveBy m = new CCMoveBy(s.ContentSize.Width / (4 + MyRandom.Next(8)), p);
			// Starts the next flock before this one removes itself, so one flock per chain is
			// always pending or flying.
			CCCallFunc a3 = new CCCallFunc(CreateNightBackgroundBirdFlockAnimation);
			CCRemoveSelf a4 = new CCRemoveSelf();
			CCSequence q = new CCSequence(d1, a2, m, a3, a4);
			c.RunAction(q);
			// The wing-flap loop runs as its own action alongside the movement sequence.
			c.RunAction(new CCRepeatForever(a1));
		}

		private void CreateNightBackgroundBirdHoverAnimation()
		{
			CNSprite s = TaggedItems[ItemTags.NightSky];

			CCAnimation ac = new CCAnimation();
			ac.DelayPerUnit = 0.15f;

			for (int i =0;i <= 5; i++)
				ac.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("HoveringBird_" + i + ".png"));

			CCAnimate a6 = new CCAnimate(ac);

			CCSprite c = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("HoveringBird_0.png"));
			c.Visible = false;
			s.AddChild(c);

			// y is the upward drift distance, a random amount between one and two sixteenths of
			// the sky height.
			float y = s.ContentSize.Height / 16 + MyRandom.Next((int)s.ContentSize.Height / 16);

			// Despite its name, x holds the starting height (half the sky height); xv is the
			// random horizontal position, kept inside the sky so the sprite fits.
			float x = s.ContentSize.Height / 2;
			float xv = MyRandom.Next((int)(s.ContentSize.Width - c.ContentSize.Width));

			c.Position = new CCPoint(xv, x);

			CCDelayTime d1 = new CCDelayTime((float)MyRandom.NextDouble() * 15);
			CCShow a7 = new CCShow();
			// Drifts upward over 15 s plus a random number of extra seconds.
			CCEaseSineIn u = new CCEaseSineIn(new CCMoveBy(15 + MyRandom.Next(20), new CCPoint(0, y)));
			CCCallFunc a8 = new CCCallFunc(CreateNightBackgroundBirdHoverAnimation);
			CCRemoveSelf a9 = new CCRemoveSelf();
			CCSequence v = new CCSequence(d1, a7, u, a8, a9);
			c.RunAction(v);
			c.RunAction(new CCRepeatForever(a6));
		}

		private void CreateNextGhostWanderingAnimation()
		{
			// Waits 5 to 30 seconds before trying to spawn the next ghost.
			CCDelayTime d1 = new CCDelayTime(5 + (float)MyRandom.NextDouble() * 25);
			CCCallFunc a2 = new CCCallFunc(AnimateGhostWandering);
			PGamePlayLayer.RunAction(new CCSequence(d1, a2));
		}

		private void AnimateGhostWandering()
		{
			CCRect p = GetVisibleScreenRect();
			// Picks a random point inside the visible screen rectangle.
			CCPoint v = new CCPoint(p.MinX + MyRandom.Next((int)General.GameAreaSize.Width), p.MinY + MyRandom.Next((int)General.GameAreaSize.Height));

			bool b = false;

			// A ghost may appear only if the point lies inside one of the Custom1 polygons.
			foreach (Collision a in PPolygons[PolygonTypes.Custom1])
				if (a.IsPointInPolygon(v, a.Points.ToArray()))
				{
					b = true;
					break;
				}

			if (b)
			{
				const float Mv = 10;
				// The travel distance is 10 plus up to 50 units; it points in a random direction.
				float cM = Mv + (float)MyRandom.NextDouble() * 50;
				float cA = (float)MyRandom.NextDouble() * 360;

				CCPoint r = new CCPoint(cM, 0);
				r = CCPoint.RotateByAngle(r, CCPoint.Zero, cA);

				CNEnemySpriteBase s = new CNEnemySpriteBase(this);
				s.AnchorPoint = new CCPoint(0.5f, 0);
				s.Position = v;
				s.Opacity = 0;
				// A lower Y gives a higher z-order, so sprites nearer the bottom draw in front.
				PlayAreaLayer.AddChild(s, General.ZOrderStart - (int)s.PositionY);

				ItemDirections d = s.GetDirectionFromRatio(r, false);

				string t = string.Empty;
				switch (d)
				{
					case ItemDirections.Up:
					case ItemDirections.UpRight:
					case ItemDirections.Right:
					case ItemDirections.DownRight:
					case ItemDirections.Down: t = s.GetDirectionPrefix(d, true); break;
					// The left-facing directions reuse the right-facing frame sets with FlipX.
					case ItemDirections.DownLeft: t = "DownRight"; s.FlipX = true; break;
					case ItemDirections.Left: t = "Left"; s.FlipX = true; break;
					case ItemDirections.UpLeft: t = "UpRight"; s.FlipX = true; break;
				}

				s.Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Ghost_Shadow.png");
				s.Shadow.Visible = false;

				CCAnimation a = new CCAnimation();
				a.DelayPerUnit = 0.5f;

				for (int b1 = 0; b1 <= 1; b1++)
					a.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Ghost_0_Idle_" + t + "_" + b1 + ".png"));

				CCAnimate a5 = new CCAnimate(a);
				s.RunAction(new CCRepeatForever(a5));

				// The duration is the distance divided by a tenth of MoveSpeed.
				CNMoveBy m = new CNMoveBy(cM / (s.MoveSpeed / 10), r, this, false, int.MinValue);
				s.RunAction(m);

				CCFadeTo a2 = new CCFadeTo(0.25f, 255);
				CCCallFuncND f3 = new CCCallFuncND(SetGhostShadowVisibility, true);
				// Fade-in 0.25 s, hold m.Duration − 0.5 s and fade-out 0.25 s add up to
				// m.Duration. The ghost is therefore removed just as its movement ends; for a 3 s
				// move, the hold is 2.5 s.
				CCDelayTime d2 = new CCDelayTime(m.Duration - 0.5f);
				CCCallFuncND f4 = new CCCallFuncND(SetGhostShadowVisibility, false);
				CCFadeTo a4 = new CCFadeTo(0.25f, 0);
				CCRemoveSelf a3 = new CCRemoveSelf();
				CCSequence q = new CCSequence(a2, f3, d2, f4, a4, a3);
				s.RunAction(q);

				// A successful spawn stops any per-frame retry and starts the random wait for the
				// next ghost.
				PGamePlayLayer.Unschedule(RecallAnimateGhostWandering);
				CreateNextGhostWanderingAnimation();
			}
			else
				PGamePlayLayer.Schedule(RecallAnimateGhostWandering);
		}

		private void SetGhostShadowVisibility(CCNode sender, object value)
		{
			((CNEnemySpriteBase)sender).Shadow.Visible = (bool)value;
		}

		private void RecallAnimateGhostWandering(float time)
		{
			AnimateGhostWandering();
		}

		private void RunLevel3EndBossEntry()
		{
			AI.PausePlayers(true, true);
			PauseScroll = true;

			if (Settings.PlayMusic)
			{
				CNFadeMusic m = new CNFadeMusic(0, true, 0.05f);
				PGamePlayLayer.RunAction(m);
			}

			#region Turn WereWolves into Ground WereWolves

			CNWereWolfSprite p = null;
			// Requires a WereWolfAI in AI.Members; otherwise p stays null and the next line
			// throws. Only that group's first member is used.
			foreach (AIBase a in AI.Members)
				if (a.GetType() == typeof(WereWolfAI))
				{
					p = (CNWereWolfSprite)a.Members[0];
					break;
				}

			p.Paused = true;

			CCRect e = GetVisibleScreenRect();
			// Shifts the camera by the werewolf's height above the top of the visible rectangle,
			// so the werewolf comes into view.
			MoveScreenToEventPoint(ScrollPosition - new CCPoint(0, p.PositionY - e.MaxY), 1, 0, true);

			p.Commands.Add(new CNCommand("Action", "Delay,1"));
			p.Commands.Add(new CNCommand("Action", "Walk,0.5,0x-85"));
			p.Commands.Add(new CNCommand("Action", "Walk,0.25,0x-30"));
			p.Commands.Add(new CNCommand("Action", "TransformToWereWolf"));
			p.ProcessCommands();

			if (Settings.PlaySound)
			{
				// tW sums the commands' timings: the 1 s delay, plus 85 units at a 0.5 speed
				// factor, plus 30 units at a 0.25 speed factor.
				float tW = 1 + 85 / p.MoveSpeed / 0.5f + 30 / p.MoveSpeed / 0.25f;

				// Growl count is 1 + 2 × players. With two players, five growls fall at tW/5,
				// 2tW/5 … tW, each delayed by up to one extra random second.
				int c = 1 + AI.Players.Count * 2;
				for (int a = 0; a < c; a++)
				{
					CCDelayTime d = new CCDelayTime(tW / c * (a + 1) + (float)CCRandom.NextDouble());
					CNPlaySound s = new CNPlaySound("WolfGrowl", Settings.PlaySound);
					PGamePlayLayer.RunAction(new CCSequence(d, s));
				}
			}

			p.StartPlayerStaring();

			#endregion Turn WereWolves into Ground WereWolves
		}

		public void EndLevel3EndBossEntry()
		{
			CNWereWolfSprite p = null;
			foreach (AIBase a in AI.Members)
				if (a.GetType() == typeof(WereWolfAI))
				{
					p = (CNWereWolfSprite)a.Members[0];
					break;
				}

			p.StopPlayerStaring();

			// Unpauses the werewolf after a one-second delay in its own command queue.
			p.Commands.Add(new CNCommand("Delay", "1"));
			p.Commands.Add(new CNCommand("Paused", bool.FalseString));
			p.ProcessCommands();

			MoveScreenToEventPoint(ScrollPosition, 1, 0, true);

			CCDelayTime d1 = new CCDelayTime(1);
			CCCallFunc a1 = new CCCallFunc(ResumeLevelAfterAnimation);
			PGamePlayLayer.RunAction(new CCSequence(d1, a1));
		}

		private void CreateSamuraiPointAnimation(CCPoint startPoint, CCPoint endPoint)
		{
			CNWereWolfSprite s = new CNWereWolfSprite(this);
			s.RealPosition = startPoint;
			PPlayAreaLayer.AddChild(s, General.ZOrderStart - (int)s.PositionY);

			CCPoint d = endPoint - startPoint;
			// Offsets are written with the invariant culture so the decimal separator is always
			// '.', since ',' already separates the command fields.
			s.Commands.Add(new CNCommand("Action", "Walk,0.5," + d.X.ToString(CultureInfo.InvariantCulture) + "x" + d.Y.ToString(CultureInfo.InvariantCulture)));
			s.Commands.Add(new CNCommand("Animation", "Point"));
			s.Commands.Add(new CNCommand("Animation", "Point"));
			// Walks back by the negated offset, returning the sprite to startPoint before it
			// removes itself.
			s.Commands.Add(new CNCommand("Action", "Walk,0.5," + (-1 * d.X).ToString(CultureInfo.InvariantCulture) + "x" + (-1 * d.Y).ToString(CultureInfo.InvariantCulture)));
			s.Commands.Add(new CNCommand("Remove", ""));
			s.ProcessCommands();

			// Covers the outward walk at the 0.5 speed factor plus half a second.
			float t = 0.5f + d.Length / (s.MoveSpeed * 0.5f);

			// Only the first WolfAI group's members are frozen; ResumeAllWolfItems unfreezes that
			// same group when t elapses.
			foreach (AIBase w in AI.Members)
				if (w.GetType() == typeof(WolfAI))
				{
					foreach (CNItemSpriteBase q in w.Members)
						q.PauseSchedulerAndActions();
					break;
				}

			CCDelayTime d1 = new CCDelayTime(t);
			CCCallFunc f = new CCCallFunc(ResumeAllWolfItems);
			PGamePlayLayer.RunAction(new CCSequence(d1, f));
		}

		private void ResumeAllWolfItems()
		{
			foreach (AIBase w in AI.Members)
				if (w.GetType() == typeof(WolfAI))
				{
					foreach (CNItemSpriteBase q in w.Members)
						q.ResumeSchedulerAndActions();
					break;
				}
		}

		public float RunSnakeBossTeaseAnimation(CCPoint startPoint, CCPoint endPoint)
		{
			float gS = General.SizeConstant / 2;
			float t = 0;

			CCPoint d = endPoint - startPoint;
			// Normalises the direction to unit length, so each step below is exactly gS long.
			d /= d.Length;

			CCPoint p = startPoint;

			if (Settings.PlaySound)
				MySnakeUnderGroundTrailSoundId = CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("VolcanoCrumbleHigh", true, 0.5f);

			while (true)
			{
				CCSprite s = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Snake_UndergroundTrail_0.png"));
				s.Visible = false;
				s.AnchorPoint = new CCPoint(0.5f, 0);
				s.Position = p;
				PGroundLayer.AddChild(s);

				// Each trail sprite appears 0.15 s after the previous one, so the trail spreads
				// from start toward end.
				CCDelayTime d2 = new CCDelayTime(t);
				CCShow a1 = new CCShow();
				CCAnimate a2 = General.CreateAnimation("Snake_UndergroundTrail", 0.075f, 0, 8);
				CCRemoveSelf a3 = new CCRemoveSelf();
				s.RunAction(new CCSequence(d2, a1, a2, a3));

				p += d * gS;

				// Stops once the next point has passed endPoint on both axes; an axis with a zero
				// direction counts as passed. For start (0,0), end (100,0) and gS 25, sprites go
				// at 0, 25, 50, 75 and 100, and t is 0.6 at the break.
				if (d.X == 0 || (d.X > 0 && p.X > endPoint.X) || (d.X < 0 && p.X < endPoint.X))
					if (d.Y == 0 || (d.Y > 0 && p.Y > endPoint.Y) || (d.Y < 0 && p.Y < endPoint.Y))
					{
						if (Settings.PlaySound)
						{
							// Stops the looping sound when the last trail sprite's animation ends.
							CCDelayTime d1 = new CCDelayTime(t + a2.Duration);
							CCCallFunc sn = new CCCallFunc(StopSnakeUnderGroundSound);
							RunAction(new CCSequence(d1, sn));
						}

						break;
					}

				t += 0.15f;
			}

			// The return value tells the caller how long the tease lasts; for the example above,
			// 1.275 s.
			return t + 0.675f;
		}

		private void StopSnakeUnderGroundSound()
		{
			CCSimpleAudioEngine.SharedEngine.StopEffect(MySnakeUnderGroundTrailSoundId);
		}

		private void RunDragonsFlyByAnimation()
		{
			const float ms = 0.25f;

			CNLevelLayer l = GetLevelLayerWithName("Hill");
			CNSprite hB = PTaggedItems[ItemTags.VillageBackgroundBushes];

			// The first dragon starts two SizeConstant units left of the bushes' left edge.
			float x = hB.PositionX - hB.ContentSize.Width * hB.AnchorPoint.X - General.SizeConstant * 2;

			foreach (CNPlayerSprite p in AI.Players)
			{
				CCSprite s = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(p.GetDragonColorPrefix() + "Dragon_NoRider_Fly_0.png"));
				s.AnchorPoint = CCPoint.Zero;
				s.Position = new CCPoint(x, hB.PositionY + General.ScreenSize.Height * 3 / 4);
				l.AddChild(s, int.MaxValue);

				CNPlaySound n = new CNPlaySound("DragonFlap", Settings.PlaySound, 0.25f);
				// Each bob rises SizeConstant in 0.25 s and sinks back in 0.55 s, with a flap
				// sound each cycle. A random delay of under a second keeps the dragons out of
				// step.
				CNEaseSineOut a = new CNEaseSineOut(new CCMoveBy(ms, new CCPoint(0, General.SizeConstant)));
				CNEaseSineIn a1 = new CNEaseSineIn(new CCMoveBy(ms * 2.2f, new CCPoint(0, -General.SizeConstant)));
				CCRepeatForever rF = new CCRepeatForever(new CCSequence(n, a, a1));
				s.RunAction(new CCSequence(new CCDelayTime((float)MyRandom.NextDouble()), rF));

				CCAnimate a2 = General.CreateAnimation(p.GetDragonColorPrefix() + "Dragon_NoRider_Fly", ms / 5, 0, 3);
				CCRepeat rF1 = new CCRepeat(General.CreateAnimation(p.GetDragonColorPrefix() + "Dragon_NoRider_Idle", 0.075f, 0, 1), 4);
				s.RunAction(new CCRepeat(new CCSequence(a2, rF1), 100));

				float w = General.ScreenSize.Width - x + s.ContentSize.Width * 2;
				// Dividing the distance by MySeaWaveWidth makes the dragons move at MySeaWaveWidth
				// units per second. They travel until two widths past the right screen edge, then
				// remove themselves.
				CCMoveBy m = new CCMoveBy(w / MySeaWaveWidth, new CCPoint(w, 0));
				CCRemoveSelf rMSE = new CCRemoveSelf();

				s.RunAction(new CCSequence(m, rMSE));

				// Each later player's dragon starts 1.5 widths further left, forming a staggered
				// line.
				x -= s.ContentSize.Width * 1.5f;
			}
		}

		private void AnimateSleepingDragons()
		{
			// All four resting dragons are hidden first; only those matched to a player are shown
			// again below.
			TaggedItems[ItemTags.Dragon1].Opacity = 0;
			TaggedItems[ItemTags.Dragon2].Opacity = 0;
			TaggedItems[ItemTags.Dragon3].Opacity = 0;
			TaggedItems[ItemTags.Dragon4].Opacity = 0;

			// Players map in order to consecutive tags starting at Dragon1.
			int s = (int)ItemTags.Dragon1;

			foreach (CNPlayerSprite p in AI.Players)
			{
				CCSprite a = TaggedItems[(ItemTags)s];

				string dP = p.GetDragonColorPrefix();
				a.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(dP + "Dragon_Resting_0.png");

				CCDelayTime d1 = new CCDelayTime(1 + (float)MyRandom.NextDouble());

				CCAnimation f = new CCAnimation();
				f.DelayPerUnit = 0.5f;

				for (int t = 0; t <= 3; t++)
					f.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(dP + "Dragon_Resting_" + t + ".png"));

				// Ends the breathing cycle on frame 0, so each loop returns to the resting pose
				// before the random 1–2 s pause.
				f.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(dP + "Dragon_Resting_0.png"));

				CCAnimate a1 = new CCAnimate(f);

				a.Opacity = byte.MaxValue;
				a.RunAction(new CCRepeatForever(new CCSequence(d1, a1)));

				s++;
			}
		}

		private void RunLevel4MidBossEntry()
		{
			AI.PausePlayers(true, true);
			PauseScroll = true;

			#region Turn all HammerMen into StaringHammerMen

			CNHammerManSprite h = null;
			// As in the level 3 entry, this needs a HammerManAI group in AI.Members and uses its
			// first member.
			foreach (AIBase a in AI.Members)
				if (a.GetType() == typeof(HammerManAI))
				{
					h = (CNHammerManSprite)a.Members[0];
					break;
				}

			h.Paused = true;

			CCRect r = GetVisibleScreenRect();
			MoveScreenToEventPoint(ScrollPosition + new CCPoint(0, General.SizeConstant), 1, 0, true);

			h.Commands.Add(new CNCommand("Action", "PlayerStaring,Start,50"));

			h.Commands.Add(new CNCommand("Action", "Walk,0.75,0x50"));
			h.Commands.Add(new CNCommand("Action", "Walk,0.5,0x50"));
			h.Commands.Add(new CNCommand("Action", "Walk,0.5,-5x5"));
			h.Commands.Add(new CNCommand("Action", "FirstEntry"));
			h.ProcessCommands();

			MoveScreenToEventPoint(ScrollPosition, 2, 1.5f, false);

			// Waits for two 50-unit walks at the 0.5 and 0.75 speed factors, plus one second,
			// before ending the entry.
			CCDelayTime d1 = new CCDelayTime((50 / h.MoveSpeed / 0.5f) + (50 / h.MoveSpeed / 0.75f) + 1);
			CCCallFunc a1 = new CCCallFunc(EndLevel4MidBossEntry);
			PGamePlayLayer.RunAction(new CCSequence(d1, a1));

			if (Settings.PlayMusic)
				CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.25f;

			#endregion Turn all HammerMen into StaringHammerMen
		}

		private void EndLevel4MidBossEntry()
		{
			CNHammerManSprite h = null;
			foreach (AIBase a in AI.Members)
				if (a.GetType() == typeof(HammerManAI))
				{
					h = (CNHammerManSprite)a.Members[0];
					break;
				}

			h.StopPlayerStaring();
			AI.PausePlayers(false, false);
			AI.PauseEnemies(false, false);

			MoveScreenToEventPoint(ScrollPosition, 1, 0, true);

			CCDelayTime d1 = new CCDelayTime(1);
			CCCallFunc a1 = new CCCallFunc(ResumeLevelAfterAnimation);
			PGamePlayLayer.RunAction(new CCSequence(d1, a1));

			if (Settings.PlayMusic)
				CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.5f;
		}

		private void CreateNextLightningAnimation()
		{
			// The next lightning strike comes after 0.5 to 15 seconds.
			CCDelayTime d1 = new CCDelayTime(0.5f + (float)MyRandom.NextDouble() * 14.5f);
			CCCallFunc a1 = new CCCallFunc(ShowLightningAnimation);
			PGamePlayLayer.RunAction(new CCSequence(d1, a1));
		}

		private void ShowLightningAnimation()
		{
			CNLevelLayer l = GetLevelLayerWithName("Sea");
			CNSprite s = TaggedItems[ItemTags.SeaWave];

			// Picks a random horizontal offset, from half a screen width left of zero to half a
			// screen width right of it.
			float x = MyRandom.Next((int)General.ScreenSize.Width) - General.ScreenSize.Width / 2;

			CCSprite ln = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Lightning_" + MyRandom.Next(4) + ".png"));
			ln.AnchorPoint = new CCPoint(0.5f, 1.0f);
			// Puts the bolt's top at the top of the game area, converted into the Sea layer's
			// coordinates.
			ln.Position = new CCPoint(x, General.GameAreaSize.Height - l.PositionY);

			// If the bolt would reach below the top of the sea wave, it is raised until its bottom
			// sits on the wave's top.
			if (ln.PositionY - ln.ContentSize.Height < s.PositionY + s.ContentSize.Height)
				ln.Position = new CCPoint(ln.PositionX, s.PositionY + s.ContentSize.Height + ln.ContentSize.Height);

			ln.Opacity = 0;
			l.AddChild(ln);

			CCDelayTime d1 = new CCDelayTime(0.375f);
			CCRemoveSelf r1 = new CCRemoveSelf();
			ln.RunAction(new CCSequence(d1, r1));

			// Fade-in 0.075 s, hold 0.15 s and fade-out 0.15 s add up to 0.375 s, the same time
			// after which the bolt is removed.
			CCFadeTo f = new CCFadeTo(0.075f, 255);
			CCDelayTime d2 = new CCDelayTime(0.15f);
			CCFadeTo f1 = new CCFadeTo(0.15f, 0);
			ln.RunAction(new CCSequence(f, d2, f1));

			CCAnimation a = new CCAnimation();
			a.DelayPerUnit = d1.Duration;
			// The clouds show the lit frame for 0.375 s, then get their previous frame back.
			a.RestoreOriginalFrame = true;
			a.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Clouds_Lightning.png"));
			CCAnimate a1 = new CCAnimate(a);
			TaggedItems[ItemTags.SeaClouds].RunAction(a1);

			if (Settings.PlaySound)
				CCSimpleAudioEngine.SharedEngine.PlayEffect("Lightning" + (1 + MyRandom.Next(2)));

			// Queues the next strike, so lightning keeps repeating once started.
			CreateNextLightningAnimation();
		}
	}
}
