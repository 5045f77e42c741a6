using System;
using System.IO;
using Cocos2D;
using Microsoft.Xna.Framework;
using SlashYourWay;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.Game
{
	// Boots the game once per test run as the host does (MainActivity.OnCreate, OnResume, the game's
	// first frame), then steps the director by hand at 60 frames a second.
	public static class GameHarness
	{
		public static readonly string SavePath = Path.Combine(Path.GetTempPath(), "ninjaclan-tests-" + Environment.ProcessId) + Path.DirectorySeparatorChar;
		static Microsoft.Xna.Framework.Game MyGame;

		public static void Boot()
		{
			if (MyGame != null)
			{
				return;
			}
			Directory.CreateDirectory(SavePath);
			Environment.SetEnvironmentVariable("NINJACLAN_SAVE_PATH", SavePath);
			CCLog.Output = line => { };
			MainActivity activity = new MainActivity();
			activity.PerformCreate(null);
			activity.PerformResume();
			MyGame = AndroidGameActivity.Game;
			MyGame.RunOneFrame();
		}

		public static void Step(float seconds)
		{
			for (float time = 0; time < seconds; time += 1 / 60f)
			{
				CCDirector.SharedDirector.Update(1 / 60f);
			}
		}

		public static bool StepUntil(Func<bool> condition, float maxSeconds)
		{
			for (float time = 0; time < maxSeconds; time += 1 / 60f)
			{
				if (condition())
				{
					return true;
				}
				CCDirector.SharedDirector.Update(1 / 60f);
			}
			return condition();
		}
	}
}
