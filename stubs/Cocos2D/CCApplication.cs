// Stand-in for Cocos2D-XNA's CCApplication: a MonoGame component that each frame reads the keyboard, game pads and
// touch panel (on the host, the mouse stands for the finger), hands them to CCDirector's running scene, then steps the director.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Cocos2D
{
	public class CCApplication : DrawableGameComponent
	{
		private readonly Dictionary<int, CCTouch> MyTouches = new Dictionary<int, CCTouch>();

		public CCApplication(Game game, GraphicsDeviceManager graphics) : base(game)
		{
			Graphics = graphics;
			CCDrawManager.InitializeDisplay(game, graphics, DisplayOrientation.LandscapeLeft | DisplayOrientation.LandscapeRight);
		}

		public GraphicsDeviceManager Graphics { get; private set; }
		public virtual bool ApplicationDidFinishLaunching() { return true; }

		public override void Initialize()
		{
			base.Initialize();
			CCDrawManager.CreateSpriteBatch();
			ApplicationDidFinishLaunching();
		}

		// The state of one player's pad; a subclass may answer for a virtual pad.
		protected virtual GamePadState GetGamePadState(PlayerIndex player) { return GamePad.GetState(player); }

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
			CCDirector director = CCDirector.SharedDirector;
			director.DispatchKeyboardState(Keyboard.GetState());
			for (PlayerIndex player = PlayerIndex.One; player <= PlayerIndex.Four; player++)
			{
				GamePadState state = GetGamePadState(player);
				if (state.IsConnected)
				{
					director.DispatchGamePadState(state, player);
				}
			}
			DispatchTouches(director);
			director.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
		}

		public override void Draw(GameTime gameTime)
		{
			if (GraphicsDevice != null)
			{
				GraphicsDevice.Clear(Color.Black);
			}
			base.Draw(gameTime);
		}

		private void DispatchTouches(CCDirector director)
		{
			HashSet<int> seen = new HashSet<int>();
			foreach (TouchLocation location in TouchPanel.GetState())
			{
				if (location.State == TouchLocationState.Invalid)
				{
					continue;
				}
				seen.Add(location.Id);
				CCPoint point = ToDesign(location.Position);
				CCTouch touch;
				if (!MyTouches.TryGetValue(location.Id, out touch))
				{
					touch = new CCTouch(location.Id, point);
					MyTouches[location.Id] = touch;
					director.DispatchTouchBegan(touch);
				}
				else if (touch.Location != point)
				{
					touch.SetLocation(point);
					director.DispatchTouchMoved(touch);
				}
				if (location.State == TouchLocationState.Released)
				{
					MyTouches.Remove(location.Id);
					director.DispatchTouchEnded(touch);
				}
			}
			foreach (CCTouch touch in new List<CCTouch>(MyTouches.Values))
			{
				if (!seen.Contains(touch.Id))
				{
					MyTouches.Remove(touch.Id);
					director.DispatchTouchEnded(touch);
				}
			}
		}

		// Window pixels (y down) to design coordinates (y up).
		private static CCPoint ToDesign(Vector2 position)
		{
			CCSize size = CCDirector.SharedDirector.WinSize;
			float width = TouchPanel.DisplayWidth > 0 ? TouchPanel.DisplayWidth : size.Width;
			float height = TouchPanel.DisplayHeight > 0 ? TouchPanel.DisplayHeight : size.Height;
			return new CCPoint(position.X * size.Width / width, size.Height - position.Y * size.Height / height);
		}
	}
}
