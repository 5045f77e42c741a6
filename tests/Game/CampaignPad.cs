using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Cocos2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using SyteVik;

namespace Tests.Game
{
	// The game's virtual pad with a finger and a keyboard played by the test: touches held on its buttons, on the stick side,
	// or taps on the play area, fed to the pad each frame before the director steps (as MonoGame does).
	public sealed class CampaignPad : VirtualGamePadComponent, IDisposable
	{
		readonly VirtualGamePadComponent MyOriginalPad;
		readonly Dictionary<int, Vector2> MyFingers = new Dictionary<int, Vector2>();
		readonly HashSet<int> MyNewFingers = new HashSet<int>();
		readonly List<TouchLocation> MyReleased = new List<TouchLocation>();
		int MyNextId = 100;
		KeyboardState MyKeys;
		bool MyKeyboard;
		int MyStickId = -1;
		int MyRightStickId = -1;
		readonly Dictionary<Buttons, int> MyButtonFingers = new Dictionary<Buttons, int>();

		// Boots the game and installs the pad as General.VirtualGamePad (the advanced layout: every button drawn)
		// until disposed.
		// Without the traditional (drawn) pad, taps anywhere walk and attack (TouchPlayerAI).
		public static CampaignPad Install(bool traditional = true)
		{
			CampaignPlay.BootToGame();
			CampaignPad pad = new CampaignPad();
			pad.TraditionalGamePad = traditional;
			return pad;
		}

		CampaignPad() : base(null)
		{
			MyOriginalPad = General.VirtualGamePad;
			TraditionalGamePadBasicLayout = false;
			GamePadEnabled = MyOriginalPad != null && MyOriginalPad.GamePadEnabled;
			InitTraditionalItems();
			General.VirtualGamePad = this;
		}

		protected override List<TouchLocation> GetTouches()
		{
			List<TouchLocation> touches = new List<TouchLocation>(MyReleased);
			foreach (KeyValuePair<int, Vector2> finger in MyFingers)
			{
				touches.Add(new TouchLocation(finger.Key, MyNewFingers.Contains(finger.Key) ? TouchLocationState.Pressed : TouchLocationState.Moved, finger.Value));
			}
			return touches;
		}

		public Vector2 ButtonCenter(Buttons button)
		{
			return CampaignPlay.Field<Dictionary<Buttons, Rectangle>>(this, "MyButtonRectangles")[button].Center.ToVector2();
		}

		public void Hold(Buttons button)
		{
			MyButtonFingers[button] = Put(ButtonCenter(button));
		}

		public void Release(Buttons button)
		{
			Lift(MyButtonFingers[button]);
			MyButtonFingers.Remove(button);
		}

		// Holds the stick in a direction (y up), or lets it go when direction is zero.
		public void Stick(Vector2 direction)
		{
			Vector2 center = new Vector2(Display.ScreenWidth / 5, Display.ScreenHeight * 3 / 5);
			if (direction == Vector2.Zero)
			{
				if (MyStickId != -1)
				{
					Lift(MyStickId);
				}
				MyStickId = -1;
				return;
			}
			if (MyStickId == -1)
			{
				MyStickId = Put(center);
				Step(2 / 60f);
			}
			MyFingers[MyStickId] = center + new Vector2(direction.X, -direction.Y) * Display.ScreenWidth / 8;
		}

		// Holds a finger on the side away from the stick, dragged in a direction (the right stick), or lifts it.
		public void RightStick(Vector2 direction)
		{
			Vector2 center = new Vector2(Display.ScreenWidth * 3 / 5, Display.ScreenHeight / 2);
			if (direction == Vector2.Zero)
			{
				Lift(MyRightStickId);
				MyRightStickId = -1;
				return;
			}
			if (MyRightStickId == -1)
			{
				MyRightStickId = Put(center);
				Step(2 / 60f);
			}
			MyFingers[MyRightStickId] = center + new Vector2(direction.X, -direction.Y) * Display.ScreenWidth / 8;
		}

		// Walks the player on the stick to a point of the level (within tolerance), then lets the stick go.
		public bool WalkTo(CNPlayerSprite player, CCPoint target, float tolerance, float maxSeconds)
		{
			for (float time = 0; time < maxSeconds; time += 1 / 60f)
			{
				CCPoint way = target - player.RealPosition;
				if (way.Length <= tolerance)
				{
					Stick(Vector2.Zero);
					Step(2 / 60f);
					return true;
				}
				Stick(new Vector2(way.X, way.Y) / way.Length);
				Frame();
			}
			Stick(Vector2.Zero);
			return false;
		}

		// A finger put down at one point, moved to another and lifted.
		public void Drag(Vector2 from, Vector2 to)
		{
			int id = Put(from);
			Step(2 / 60f);
			MyFingers[id] = to;
			Step(2 / 60f);
			Lift(id);
			Step(2 / 60f);
		}

		// A tap (down and up) at a point of the play area given in level coordinates.
		public void TapLevelPoint(CNLevel level, CCPoint point)
		{
			CCSize win = CCDirector.SharedDirector.WinSize;
			CCPoint screen = point + level.ScrollPosition;
			Vector2 position = new Vector2(screen.X / General.GameAreaSize.Width * win.Width, win.Height - screen.Y / General.GameAreaSize.Height * win.Height);
			int id = Put(position);
			Step(2 / 60f);
			Lift(id);
			Step(2 / 60f);
		}

		// Steps the game: the pad reads its touches, then the director runs a frame.
		public void Step(float seconds)
		{
			for (float time = 0; time < seconds; time += 1 / 60f)
			{
				Frame();
			}
		}

		public bool StepUntil(Func<bool> condition, float maxSeconds)
		{
			for (float time = 0; time < maxSeconds; time += 1 / 60f)
			{
				if (condition())
				{
					return true;
				}
				Frame();
			}
			return condition();
		}

		// The keys held down on an attached keyboard from now on (none to let go). Without a keyboard (a phone)
		// no keyboard state reaches the game.
		public void Keys(params Keys[] keys)
		{
			MyKeys = new KeyboardState(keys);
			MyKeyboard = true;
		}

		void Frame()
		{
			Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16)));
			MyNewFingers.Clear();
			MyReleased.Clear();
			if (MyKeyboard)
			{
				CCDirector.SharedDirector.DispatchKeyboardState(MyKeys);
			}
			CCDirector.SharedDirector.Update(1 / 60f);
		}

		int Put(Vector2 position)
		{
			int id = MyNextId++;
			MyFingers[id] = position;
			MyNewFingers.Add(id);
			return id;
		}

		void Lift(int id)
		{
			MyReleased.Add(new TouchLocation(id, TouchLocationState.Released, MyFingers[id]));
			MyFingers.Remove(id);
		}

		public new void Dispose()
		{
			if (MyOriginalPad != null)
			{
				MyOriginalPad.GamePadEnabled = GamePadEnabled;
				General.VirtualGamePad = MyOriginalPad;
			}
		}
	}
}
