// Stand-in for Android's touch screen: the mouse's left button is a finger on it, handed to MonoGame's touch panel
// each frame before the game reads it, through the panel's own (internal) AddEvent that MonoGame's Android build
// calls for each touch; its desktop build makes no touches of its own.
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace AndroidHost
{
	public class MouseFinger : GameComponent
	{
		private static readonly MethodInfo AddEvent = typeof(TouchPanel).GetMethod("AddEvent", BindingFlags.NonPublic | BindingFlags.Static, new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) });
		private ButtonState MyLastButton = ButtonState.Released;

		public MouseFinger(Game game) : base(game)
		{
		}

		public override void Update(GameTime gameTime)
		{
			MouseState mouse = Mouse.GetState();
			if (mouse.LeftButton == ButtonState.Pressed)
			{
				AddEvent.Invoke(null, new object[] { 1, MyLastButton == ButtonState.Pressed ? TouchLocationState.Moved : TouchLocationState.Pressed, mouse.Position.ToVector2() });
			}
			else if (MyLastButton == ButtonState.Pressed)
			{
				AddEvent.Invoke(null, new object[] { 1, TouchLocationState.Released, mouse.Position.ToVector2() });
			}
			MyLastButton = mouse.LeftButton;
		}
	}
}
