using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Cocos2D;
using Com.Ironsource.Mediationsdk;
using Microsoft.Xna.Framework;
using Plugin.InAppBilling;
using SlashYourWay;
using SyteVik;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.Game
{
	// Boots the game once per test run as the host does (MainActivity.OnCreate, OnResume, the game's
	// first frame), then steps its frames by hand at 60 frames a second: each frame updates the game's
	// components (the Cocos2D application, which steps the director, and the virtual pad).
	public static class GameHarness
	{
		public static readonly string SavePath = Path.Combine(Path.GetTempPath(), "ninjaclan-tests-" + Environment.ProcessId) + Path.DirectorySeparatorChar;
		public static Microsoft.Xna.Framework.Game Game;
		public static readonly List<string> Printed = new List<string>();
		public static string BootLevel;
		public static bool BootRemoveAds;
		static TimeSpan MyTotalTime;

		// Before any test runs: the game saves into this run's own folder, empty (an earlier run with the same process id left its saves there).
		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void UseOwnSaveFolder()
		{
			if (Directory.Exists(SavePath))
			{
				Directory.Delete(SavePath, true);
			}
			Directory.CreateDirectory(SavePath);
			Environment.SetEnvironmentVariable("NINJACLAN_SAVE_PATH", SavePath);
		}

		public static void Boot()
		{
			if (Game != null)
			{
				return;
			}
			CCLog.Output = Printed.Add;
			// No interstitial gets ready by itself between sections (a load takes a day): tests stay independent of the clock.
			IronSource.InterstitialLoadTime = TimeSpan.FromDays(1);
			// The game's random numbers repeat from run to run.
			CCRandom.Seed(1);
			// The player already owns "remove ads" as the game starts; the tests after the start play unpaid.
			InAppBillingImplementation billing = (InAppBillingImplementation)CrossInAppBilling.Current;
			billing.OwnedPurchases.Add(new InAppBillingPurchase { ProductId = "iap_clnnremoveads", PurchaseToken = "owned", State = PurchaseState.Purchased });
			MainActivity activity = new MainActivity();
			activity.PerformCreate(null);
			activity.PerformResume();
			Game = AndroidGameActivity.Game;
			Game.RunOneFrame();
			StepUntil(() => CCDirector.SharedDirector.RunningScene is GameScene, 30);
			BootLevel = Settings.LevelNo + "-" + Settings.SectionNo;
			BootRemoveAds = SpinWait.SpinUntil(() => Settings.RemoveAds, TimeSpan.FromSeconds(5));
			billing.OwnedPurchases.Clear();
			Settings.RemoveAds = false;
			Settings.SaveSettings();
		}

		public static void Frame()
		{
			TimeSpan frameTime = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
			MyTotalTime += frameTime;
			GameTime gameTime = new GameTime(MyTotalTime, frameTime);
			foreach (IUpdateable component in Game.Components.OfType<IUpdateable>().ToList())
			{
				component.Update(gameTime);
			}
		}

		public static void Step(float seconds)
		{
			for (float time = 0; time < seconds; time += 1 / 60f)
			{
				Frame();
			}
		}

		// The game's dialogs (the MessageBox stand-in compiled into the game) answered by the test; null leaves them to the console.
		public static void AnswerDialogs(Func<string, string, IList<string>, int?> answer)
		{
			typeof(GameScene).Assembly.GetType("Microsoft.Xna.Framework.Input.MessageBox").GetField("Answer").SetValue(null, answer);
		}

		public static bool StepUntil(Func<bool> condition, float maxSeconds)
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
	}
}
