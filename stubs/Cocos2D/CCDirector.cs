// Stand-in for Cocos2D-XNA's CCDirector: runs one scene at a time, steps the scheduler and actions each frame,
// and hands the input that CCApplication reads to the running scene's enabled nodes. Writes "Scene: Name" on each scene change.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Cocos2D
{
	public class CCDirector
	{
		private static CCDirector PSharedDirector;

		private CCScene MyNextScene;
		private KeyboardState MyLastKeyboardState;
		private readonly Dictionary<PlayerIndex, GamePadState> MyLastGamePadStates = new Dictionary<PlayerIndex, GamePadState>();
		private readonly Dictionary<int, CCNode> MyTouchOwners = new Dictionary<int, CCNode>();

		public CCDirector()
		{
			ActionManager = new CCActionManager();
			Scheduler = new CCScheduler();
		}

		public static CCDirector SharedDirector { get { return PSharedDirector ?? (PSharedDirector = new CCDirector()); } }
		public CCActionManager ActionManager { get; private set; }
		public CCScheduler Scheduler { get; private set; }
		public CCScene RunningScene { get; private set; }
		public bool IsPaused { get; private set; }
		public CCSize WinSize { get { return CCDrawManager.DesignResolutionSize; } }

		public void RunWithScene(CCScene scene) { SetScene(scene); }

		// The scene changes at the end of the next Update, as in the engine; right away when none runs.
		public void ReplaceScene(CCScene scene)
		{
			if (RunningScene == null)
			{
				SetScene(scene);
			}
			else
			{
				MyNextScene = scene;
			}
		}

		public void Pause() { IsPaused = true; }

		public void Resume() { IsPaused = false; }

		// One frame: actions and scheduled calls (unless paused), then a pending scene change.
		public void Update(float dt)
		{
			if (!IsPaused)
			{
				ActionManager.Update(dt);
				Scheduler.Update(dt);
			}
			if (MyNextScene != null)
			{
				CCScene next = MyNextScene;
				MyNextScene = null;
				SetScene(next);
			}
		}

		// Leaves the running scene and starts afresh (new action manager and scheduler); for tests.
		public void End()
		{
			SetScene(null);
			MyNextScene = null;
			IsPaused = false;
			MyTouchOwners.Clear();
			ActionManager = new CCActionManager();
			Scheduler = new CCScheduler();
		}

		private void SetScene(CCScene scene)
		{
			CCScene old = RunningScene;
			if (old != null)
			{
				old.OnExit();
				old.Cleanup();
			}
			MyTouchOwners.Clear();
			RunningScene = scene;
			if (scene != null)
			{
				CCLog.Write("Scene: " + scene.GetType().Name);
				scene.OnEnter();
			}
		}

		#region Input

		// The running scene's nodes that are on stage, in tree order.
		private List<CCNode> RunningNodes()
		{
			List<CCNode> nodes = new List<CCNode>();
			if (RunningScene != null)
			{
				AddRunningNodes(RunningScene, nodes);
			}
			return nodes;
		}

		private static void AddRunningNodes(CCNode node, List<CCNode> nodes)
		{
			if (!node.IsRunning)
			{
				return;
			}
			nodes.Add(node);
			foreach (CCNode child in node.Children.ToArray())
			{
				AddRunningNodes(child, nodes);
			}
		}

		// KeyPressed for each key that went down since the last call, and KeyboardCurrentState every call.
		public void DispatchKeyboardState(KeyboardState state)
		{
			List<Keys> pressed = new List<Keys>();
			foreach (Keys key in state.GetPressedKeys())
			{
				if (MyLastKeyboardState.IsKeyUp(key))
				{
					pressed.Add(key);
				}
			}
			MyLastKeyboardState = state;
			foreach (CCNode node in RunningNodes())
			{
				if (!node.KeyboardEnabled || !node.IsRunning)
				{
					continue;
				}
				if (node.KeyboardMode != CCKeyboardMode.KeyboardState)
				{
					foreach (Keys key in pressed)
					{
						node.KeyPressed(key);
					}
				}
				if (node.KeyboardMode != CCKeyboardMode.KeyPressed)
				{
					node.KeyboardCurrentState(state);
				}
			}
		}

		// One pad's state: buttons when any button changed since the last call (all current statuses), and the D-pad,
		// sticks and triggers every call.
		public void DispatchGamePadState(GamePadState state, PlayerIndex player)
		{
			GamePadState last;
			MyLastGamePadStates.TryGetValue(player, out last);
			MyLastGamePadStates[player] = state;
			Buttons[] order = { Buttons.Back, Buttons.Start, Buttons.BigButton, Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.LeftShoulder, Buttons.RightShoulder };
			CCGamePadButtonStatus[] buttons = new CCGamePadButtonStatus[order.Length];
			bool buttonsChanged = false;
			for (int i = 0; i < order.Length; i++)
			{
				buttons[i] = Status(state.IsButtonDown(order[i]));
				buttonsChanged |= state.IsButtonDown(order[i]) != last.IsButtonDown(order[i]);
			}
			CCGameStickStatus left = Stick(state.ThumbSticks.Left, state.IsButtonDown(Buttons.LeftStick));
			CCGameStickStatus right = Stick(state.ThumbSticks.Right, state.IsButtonDown(Buttons.RightStick));
			foreach (CCNode node in RunningNodes())
			{
				if (!node.GamePadEnabled || !node.IsRunning)
				{
					continue;
				}
				if (buttonsChanged)
				{
					node.DispatchGamePadButtons(buttons, player);
				}
				node.DispatchGamePadDPad(Status(state.DPad.Left == ButtonState.Pressed), Status(state.DPad.Up == ButtonState.Pressed),
					Status(state.DPad.Right == ButtonState.Pressed), Status(state.DPad.Down == ButtonState.Pressed), player);
				node.DispatchGamePadSticks(left, right, player);
				node.DispatchGamePadTriggers(state.Triggers.Left, state.Triggers.Right, player);
			}
		}

		private static CCGamePadButtonStatus Status(bool down) { return down ? CCGamePadButtonStatus.Pressed : CCGamePadButtonStatus.Released; }

		private static CCGameStickStatus Stick(Vector2 stick, bool isDown)
		{
			CCGameStickStatus status = new CCGameStickStatus();
			status.Direction = new CCPoint(stick.X, stick.Y);
			status.Magnitude = stick.Length();
			status.IsDown = isDown;
			return status;
		}

		// Menus are asked first, then the other touch-enabled nodes in tree order; the first that returns true owns the touch.
		public void DispatchTouchBegan(CCTouch touch)
		{
			List<CCNode> nodes = RunningNodes().FindAll(n => n.TouchEnabled && n is CCMenu);
			nodes.AddRange(RunningNodes().FindAll(n => n.TouchEnabled && !(n is CCMenu)));
			foreach (CCNode node in nodes)
			{
				if (node.IsRunning && node.TouchBegan(touch))
				{
					MyTouchOwners[touch.Id] = node;
					return;
				}
			}
		}

		public void DispatchTouchMoved(CCTouch touch)
		{
			CCNode owner;
			if (MyTouchOwners.TryGetValue(touch.Id, out owner) && owner.IsRunning)
			{
				owner.TouchMoved(touch);
			}
		}

		public void DispatchTouchEnded(CCTouch touch)
		{
			CCNode owner;
			if (MyTouchOwners.TryGetValue(touch.Id, out owner))
			{
				MyTouchOwners.Remove(touch.Id);
				if (owner.IsRunning)
				{
					owner.TouchEnded(touch);
				}
			}
		}

		#endregion
	}
}

