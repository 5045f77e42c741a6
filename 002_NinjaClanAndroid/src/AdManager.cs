/*
 * Connects the game to the ironSource ad SDK through one shared instance that both starts ads and
 * receives every SDK callback. Init registers the listeners, starts the SDK, loads the first
 * interstitial and builds a hidden banner on the Android main thread. ShowVideo and ShowOfferwall
 * clear the shared reward fields in General and record which screen asked. The close and credit
 * callbacks later read that screen to schedule the matching reward handler on a Cocos2D node. The
 * open callbacks pause the director or leave an online match, and the close callbacks resume the
 * director and clear the multiplayer flag.
 */
using System;
using System.Threading;
using System.IO.IsolatedStorage;
using Xamarin.Essentials;
using Cocos2D;
using Microsoft.Xna.Framework.Graphics;
using Com.Ironsource.Mediationsdk.Logger;
using Com.Ironsource.Mediationsdk.Model;
using Com.Ironsource.Mediationsdk.Sdk;
using Com.Ironsource.Mediationsdk;
using Com.Ironsource.Mediationsdk.Config;
using Com.Ironsource.Mediationsdk.Utils;
using Android.Runtime;
using Android.Widget;
using Microsoft.AppCenter.Analytics;
using SlashYourWay;

namespace SyteVik
{
	/// <summary>
	/// Deriving from Java.Lang.Object lets this C# object be handed to the Java SDK as the listener
	/// for all four ad types.
	/// </summary>
	public class AdManager : Java.Lang.Object, IInterstitialListener, IRewardedVideoListener, IOfferwallListener, IBannerListener
	{
		/// <summary>
		/// Created once by the static constructor and exposed through Instance, so every caller and
		/// every SDK callback share the same state.
		/// </summary>
		private static AdManager PAdManager;
		private RelativeLayout MyBannerLayout;
		private IronSourceBannerLayout MyBanner;
        public static AdManager Instance
		{
			get
			{
				return PAdManager;
			}
		}

		/// <summary>
		/// Starts at zero and goes up by one on each ResetCounter call, including the call made at
		/// the end of InitPart2.
		/// </summary>
		public float Counter
		{
			get; set;
		}

		/// <summary>
		/// Defaults to Shop. It tells the close and credit callbacks which screen receives the
		/// pending reward.
		/// </summary>
		public RewardedAdLocations RewardedAdLocation
		{
			get; set;
		}

        static AdManager()
		{
			PAdManager = new AdManager();
        }

		public AdManager()
		{
			RewardedAdLocation = RewardedAdLocations.Shop;
        }

		/// <summary>
		/// Call this once before any Show method or SetBannerVisibility, because the banner layout
		/// is created only inside InitPart2.
		/// </summary>
		public void Init()
		{
			InitPart2();
        }

		private void InitPart2()
		{
			// Set the Plugin Data
			ConfigFile.GetConfigFile().SetPluginData("Xamarin", IronSourceUtils.SDKVersion, "11.02.0");

			// Set Listeners
			IronSource.SetInterstitialListener(this);
			IronSource.SetRewardedVideoListener(this);
			IronSource.SetOfferwallListener(this);

			// Init and Load Interstitial
			IronSource.Init(MainActivity.Instance, "YOUR_IRONSOURCE_APP_KEY");

			// The first interstitial is loaded here. After that, OnInterstitialAdClosed loads the
			// next one, and HasInterstitial reports when one is ready.
			IronSource.LoadInterstitial();
			// Android views must be created on the UI thread, so the layout and banner are built
			// in a queued block rather than directly on the calling thread.
			MainThread.BeginInvokeOnMainThread(() => 
			{
				// Init and Show Banner
				MyBannerLayout = new RelativeLayout(MainActivity.Instance);
				// The banner starts hidden on a black background and stays hidden until
				// SetBannerVisibility(true) is called.
				MyBannerLayout.Visibility = Android.Views.ViewStates.Invisible;
				Android.Graphics.Color MyColor = new Android.Graphics.Color(0, 0, 0);
				MyBannerLayout.SetBackgroundColor(MyColor);

				MyBanner = IronSource.CreateBanner(MainActivity.Instance, ISBannerSize.Smart);
				MyBanner.SetLayoutParams(new RelativeLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.MatchParent));
				MyBanner.SetBannerListener(this);

				((MainActivity)MainActivity.Instance).AddContentView(MyBannerLayout, new RelativeLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.MatchParent));
				MyBannerLayout.AddView(MyBanner);
				IronSource.LoadBanner(MyBanner);
			});

			// This runs straight away and does not wait for the queued banner block to finish.
			ResetCounter();
        }

		/// <summary>
		/// Can be called from any thread because the change is queued to the main thread. It needs
		/// Init to have run first, since MyBannerLayout is assigned in Init's queued block.
		/// </summary>
		public void SetBannerVisibility(bool visible)
		{
			MainThread.BeginInvokeOnMainThread(() =>
			{
				MyBannerLayout.Visibility = visible ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Invisible;

				if (visible)
				{
					// Bringing the layout to the front keeps the banner above the game view that
					// was added before it.
					MyBannerLayout.BringToFront();
					Analytics.TrackEvent("Show Banner");
                }
			});
        }

		public bool HasInterstitial
		{
			get
			{
				return IronSource.IsInterstitialReady;
			}
		}

        public bool HasRewardedVideo
        {
            get
            {
                return IronSource.IsRewardedVideoAvailable;
            }
        }

        public bool HasOfferwall
        {
            get
            {
                return IronSource.IsOfferwallAvailable;
            }
        }

        public void ShowInterstitial()
		{
			IronSource.ShowInterstitial();
			Analytics.TrackEvent("Show Interstitial");
		}

		/// <summary>
		/// The reward fields are cleared before the video is shown, so only
		/// OnRewardedVideoAdRewarded can set IsRewarded and AdReward for this viewing.
		/// AdVideoPlayed is set only on this path and not for the offerwall.
		/// </summary>
		public void ShowVideo(RewardedAdLocations adlocation)
		{
			RewardedAdLocation = adlocation;
			General.IsRewarded = false;
			General.AdReward = 0;
			General.AdVideoPlayed = true;
			IronSource.ShowRewardedVideo();
			Analytics.TrackEvent("Show RewardedVideo");
        }

		/// <summary>
		/// The game is not paused here. The pause happens in OnOfferwallOpened once the SDK reports
		/// that the wall is on screen.
		/// </summary>
		public void ShowOfferwall(RewardedAdLocations adlocation)
		{
			RewardedAdLocation = adlocation;
			General.IsRewarded = false;
			General.AdReward = 0;
			IronSource.ShowOfferwall();
			Analytics.TrackEvent("Show OfferWall");
		}

		public void ResetCounter(bool fullReset = true)
		{
			Counter += 1;
		}

        #region Interstitial Methods

        public void OnInterstitialAdClicked()
		{
		}

        /// <summary>
        /// This undoes OnInterstitialAdOpened: it resumes the director that was paused there,
        /// clears the multiplayer flag and loads the next interstitial. The scene callback then
        /// runs 0.25 seconds later on the Cocos2D scheduler.
        /// </summary>
        public void OnInterstitialAdClosed()
		{
			// always resume from pause
			if (CCDirector.SharedDirector.IsPaused == true)
			{
				CCDirector.SharedDirector.Resume();
			}

			if (!Settings.IsLocalPlay())
			{
				CNOnlineManager.UpdateMultiplayerFlag = false;
			}

			IronSource.LoadInterstitial();

			if (CCDirector.SharedDirector.RunningScene is GameScene MyGameScene)
			{
				// let out who was blocked during showing ad
				MyGameScene.ScheduleOnce(MyGameScene.InterstitialAdClosed, 0.25f);
			} 
		}

        public void OnInterstitialAdLoadFailed(IronSourceError p0)
		{
		}

        /// <summary>
        /// The online update runs on a new thread so that this SDK callback returns without waiting
        /// for it.
        /// </summary>
        public void OnInterstitialAdOpened()
		{
			// Pause game to wait for ad
			CCDirector.SharedDirector.Pause();

			// leave multi-player game to prevent abortion when ad opens
			if (!Settings.IsLocalPlay())
			{
				(new Thread(CNOnlineManager.UpdateMultiplayer)).Start();
			}
		}

		public void OnInterstitialAdReady()
		{
		}

        public void OnInterstitialAdShowFailed(IronSourceError p0)
		{
		}

		public void OnInterstitialAdShowSucceeded()
		{
		}

		#endregion

		#region Video Methods

		public void OnRewardedVideoAdClicked(Placement placement)
		{
		}

		/// <summary>
		/// Shop and GameOverScreen rewards go to AdPlayer, and ResultsScreen rewards go to the
		/// running GameScene. Any other location schedules nothing. Each handler runs one second
		/// later on the Cocos2D scheduler and reads General.IsRewarded and General.AdReward at that
		/// point.
		/// </summary>
		public void OnRewardedVideoAdClosed()
		{
			switch (Instance.RewardedAdLocation)
			{
				case RewardedAdLocations.Shop:
				case RewardedAdLocations.GameOverScreen:
					if (General.AdPlayer != null)
					{
						General.AdPlayer.ScheduleOnce(General.AdPlayer.ProcessVideoAdReward, 1.0f);
                    }
					break;

				case RewardedAdLocations.ResultsScreen:
					if (CCDirector.SharedDirector.RunningScene is GameScene MyGameScene)
                    {
                        MyGameScene.ScheduleOnce(MyGameScene.MobileRewardGameOverOffer, 1.0f);
                    }
					break;
			}

			// Always resume from pause
			if (CCDirector.SharedDirector.IsPaused == true)
			{
				CCDirector.SharedDirector.Resume();
			}

			if (!Settings.IsLocalPlay())
			{
				CNOnlineManager.UpdateMultiplayerFlag = false;
			}
		}

		public void OnRewardedVideoAdEnded()
		{
		}

		/// <summary>
		/// Unlike the interstitial and offerwall, opening a rewarded video does not pause the
		/// director. The close callback still resumes the director if something else paused it.
		/// </summary>
		public void OnRewardedVideoAdOpened()
		{
			// leave multi-player game to prevent abortion when ad opens
			if (!Settings.IsLocalPlay())
			{
				(new Thread(CNOnlineManager.UpdateMultiplayer)).Start();
			}
		}

        /// <summary>
        /// This is the only place that sets IsRewarded for videos. The amount comes from the
        /// placement that p0 describes.
        /// </summary>
        public void OnRewardedVideoAdRewarded(Placement p0)
        {
            General.IsRewarded = true;
            General.AdReward = p0.RewardAmount;
        }

        public void OnRewardedVideoAdShowFailed(IronSourceError error)
		{
		}

        public void OnRewardedVideoAdStarted()
		{
		}

        public void OnRewardedVideoAvailabilityChanged(bool available)
        {
        }

        #endregion

        #region Offer Wall Methods

        public void OnGetOfferwallCreditsFailed(IronSourceError error)
		{
		}

		/// <summary>
		/// When totalCreditsFlag is true, the stored total is replaced; otherwise the credits are
		/// added to it. For example, credits 50 and totalCredits 200 give 200 with the flag set,
		/// and the old value plus 50 without it. Zero credits change nothing else. Only Shop and
		/// ResultsScreen are routed here, and every call returns true.
		/// </summary>
		public bool OnOfferwallAdCredited(int credits, int totalCredits, bool totalCreditsFlag)
		{
			if (totalCreditsFlag)
			{
				Settings.OfferWallCredits = totalCredits;
			}

			if (credits > 0)
			{
				General.IsRewarded = true;
				General.AdReward = credits;

				if (!totalCreditsFlag)
				{
					Settings.OfferWallCredits += credits;
				}

				switch (Instance.RewardedAdLocation)
				{
					case RewardedAdLocations.Shop:
						if (General.AdPlayer != null)
						{
							General.AdPlayer.ScheduleOnce(General.AdPlayer.ProcessOfferWallReward, 1.0f);
                        }
						break;

					case RewardedAdLocations.ResultsScreen:
						if (CCDirector.SharedDirector.RunningScene is GameScene MyGameScene)
						{
							MyGameScene.ScheduleOnce(MyGameScene.MobileRewardOfferWall, 1.0f);
                        }
						break;
				}
			}

			return true;
		}

        public void OnOfferwallAvailable(bool isAvailable)
		{
		}

        /// <summary>
        /// After resuming the game, this asks the SDK for the credit balance. The reply arrives
        /// through OnOfferwallAdCredited or OnGetOfferwallCreditsFailed.
        /// </summary>
        public void OnOfferwallClosed()
		{
			// Always resume from pause
			if (CCDirector.SharedDirector.IsPaused == true)
			{
				CCDirector.SharedDirector.Resume();
			}

			if (!Settings.IsLocalPlay())
			{
				CNOnlineManager.UpdateMultiplayerFlag = false;
			}

            IronSource.GetOfferwallCredits();
        }

        /// <summary>
        /// The director stays paused until OnOfferwallClosed resumes it.
        /// </summary>
        public void OnOfferwallOpened()
		{
			// always pause then wait for ad to return
			CCDirector.SharedDirector.Pause();

			// leave multi-player game to prevent abortion when ad opens
			if (!Settings.IsLocalPlay())
			{
				(new Thread(CNOnlineManager.UpdateMultiplayer)).Start();
			}
		}

        public void OnOfferwallShowFailed(IronSourceError error)
		{
		}


        #endregion

		#region Banner Methods

        /// <summary>
        /// The banner callbacks do nothing, so the banner is shown and hidden only through
        /// SetBannerVisibility.
        /// </summary>
        public void OnBannerAdClicked()
        {
        }

        public void OnBannerAdLeftApplication()
        {
        }

        public void OnBannerAdLoadFailed(IronSourceError p0)
        {
        }

        public void OnBannerAdLoaded()
        {
        }
	

        public void OnBannerAdScreenDismissed()
        {
        }

        public void OnBannerAdScreenPresented()
        {
        }


        #endregion
    }
}
