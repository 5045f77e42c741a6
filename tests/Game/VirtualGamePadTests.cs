using System;
using System.Collections.Generic;
using Android.Views;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using SlashYourWay;
using SyteVik;
using Xunit;

namespace Tests.Game
{
    public class VirtualGamePadTests
    {
        // The pad with its touches given by the test instead of a touch screen.
        internal class TestGamePad : VirtualGamePadComponent
        {
            public List<TouchLocation> Touches = new List<TouchLocation>();

            public TestGamePad() : base(null)
            {
            }

            protected override List<TouchLocation> GetTouches()
            {
                return new List<TouchLocation>(Touches);
            }

            public GamePadState Touch(params TouchLocation[] touches)
            {
                Touches = new List<TouchLocation>(touches);
                Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16)));
                return GetGamePadState();
            }
        }

        internal static TestGamePad CreatePad()
        {
            if (MainActivity.Instance == null)
            {
                typeof(MainActivity).GetProperty("Instance").SetValue(null, new MainActivity());
            }
            TestGamePad pad = new TestGamePad();
            pad.TraditionalDrawScale = 2;
            pad.GamePadScale = 10;
            pad.InitTraditionalItems();
            pad.GamePadEnabled = true;
            return pad;
        }

        [Fact]
        public void TouchesGiveTheStickAndTheButtonsAndTheCustomizationRoundTrips()
        {
            TestGamePad pad = CreatePad();
            int width = Display.ScreenWidth, height = Display.ScreenHeight;

            // The stick: a touch on the left half dragged right and up.
            Vector2 start = new Vector2(width / 10, height / 2);
            Assert.Equal(Vector2.Zero, pad.Touch(new TouchLocation(1, TouchLocationState.Pressed, start)).ThumbSticks.Left);
            GamePadState state = pad.Touch(new TouchLocation(1, TouchLocationState.Moved, start + new Vector2(100, -100)));
            Assert.True(state.ThumbSticks.Left.X > 0.5f && state.ThumbSticks.Left.Y > 0.5f, state.ThumbSticks.Left.ToString());
            Assert.Equal(ButtonState.Released, state.Buttons.A);
            Assert.Equal(Vector2.Zero, pad.Touch().ThumbSticks.Left);

            // A, the jump button in the bottom right corner.
            state = pad.Touch(new TouchLocation(2, TouchLocationState.Pressed, new Vector2(width - 60, height - 40)));
            Assert.True(state.IsButtonDown(Buttons.A));
            Assert.False(state.IsButtonDown(Buttons.B));
            Assert.False(pad.Touch().IsButtonDown(Buttons.A));

            // Customization: scale, fixed stick and B moved to the middle of the screen, restored into another pad.
            pad.SetCustomizationData("Scale=4|FixedStick=True|B=0.5,0.5");
            string data = pad.GetCustomizationData();
            Assert.DoesNotContain("#", data);
            Assert.DoesNotContain(":", data);
            TestGamePad restored = CreatePad();
            restored.SetCustomizationData(data);
            Assert.Equal(4, restored.GamePadScale);
            Assert.True(restored.FixedStick);
            Assert.Equal(data, restored.GetCustomizationData());
            Assert.True(restored.Touch(new TouchLocation(3, TouchLocationState.Pressed, new Vector2(width / 2, height / 2))).IsButtonDown(Buttons.B));
        }
    }
}
