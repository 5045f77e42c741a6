using System;
using Cocos2D;
using Microsoft.Xna.Framework;
using SyteVik;

namespace SlashYourWay
{
	public class AppDelegate : CCApplication
	{
		public AppDelegate(Game game, GraphicsDeviceManager graphics) : base(game, graphics)
		{
			CCDrawManager.InitializeDisplay(game, graphics, DisplayOrientation.LandscapeLeft | DisplayOrientation.LandscapeRight);
		}

		public override bool ApplicationDidFinishLaunching()
		{
			CCSize winSize = CCDirector.SharedDirector.WinSize;
			General.ScreenScale = winSize.Height / 360f;
			General.ScreenSize = new CCSize(winSize.Width / General.ScreenScale, winSize.Height / General.ScreenScale);
			General.VirtualGamePad = new VirtualGamePadComponent(Game);
			Game.Components.Add(General.VirtualGamePad);

			Settings.LoadSettings();
			IAPManager.Instance.Init();
			// A restore of its own fetches the previous purchases and checks them in one task, on a list that Init's task doesn't touch.
			new IAPManager().RestorePurchases(true);

			NewsManager.AppId = "NinjaClan";
			NewsManager.AdDataURL = Environment.GetEnvironmentVariable("NINJACLAN_NEWS_URL");
			NewsManager.LoadLocalData();
			if (!string.IsNullOrEmpty(NewsManager.AdDataURL))
			{
				NewsManager.Start();
			}

			CCDirector.SharedDirector.RunWithScene(new SplashScene());
			return true;
		}
	}
}
