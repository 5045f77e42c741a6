using Android.App;
using Android.Content.Res;
using Android.OS;
using Cocos2D;
using CocosDenshion;
using Com.Ironsource.Mediationsdk;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.Xna.Framework;
using SyteVik;

namespace SlashYourWay
{
	public class MainActivity : AndroidGameActivity
	{
		public static Activity Instance { get; private set; }

		protected override void OnCreate(Bundle bundle)
		{
			Instance = this;
			General.KeyboardAvailable = Resources.Configuration.Keyboard == KeyboardType.Qwerty;
			base.OnCreate(bundle);
			AppCenter.Start(typeof(Analytics));
			Game = new Game1();
		}

		protected override void OnResume()
		{
			base.OnResume();
			IronSource.OnResume(this);
			CCDirector.SharedDirector.Resume();
			CCSimpleAudioEngine.SharedEngine.ResumeBackgroundMusic();
		}

		public override void OnBackPressed()
		{
			(CCDirector.SharedDirector.RunningScene as GameScene)?.ProcessPauseRequest();
		}

		protected override void OnPause()
		{
			(CCDirector.SharedDirector.RunningScene as GameScene)?.ProcessPauseRequest();
			CCSimpleAudioEngine.SharedEngine.PauseBackgroundMusic();
			CCDirector.SharedDirector.Pause();
			IronSource.OnPause(this);
			base.OnPause();
		}
	}
}
