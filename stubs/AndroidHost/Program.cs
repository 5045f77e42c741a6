// Stand-in for the Android host: does what Android does for the game and no more. It creates the
// activity, runs its lifecycle (create, resume), lets the activity's game run until its window
// closes (handing it the Back key), then pauses the activity.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SlashYourWay;

namespace AndroidHost
{
	public static class Program
	{
		public static void Main()
		{
			MainActivity activity = new MainActivity();
			activity.PerformCreate(null);
			activity.PerformResume();
			using (Game game = AndroidGameActivity.Game)
			{
				// Escape stands for the Back key, as on an Android emulator.
				game.Window.KeyDown += (sender, args) =>
				{
					if (args.Key == Keys.Escape)
					{
						activity.OnBackPressed();
					}
				};
				// The mouse is the finger on the touch screen, read before the game's own components.
				game.Components.Insert(0, new MouseFinger(game));
				game.Run();
			}
			activity.PerformPause();
		}
	}
}
