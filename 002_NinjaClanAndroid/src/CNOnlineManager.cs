/*
 * Wraps a Google Play games helper for achievements, leaderboards, sign-in and the player's name,
 * and builds shareable multiplayer invites. Most helper calls are posted to the main thread and do
 * nothing when the player is signed out; demo mode also suppresses achievements and scores.
 * Sign-in starts only once the GET_ACCOUNTS permission is granted. Sending an invite starts a
 * background thread that pushes the multiplayer commands waiting to be sent, until
 * UpdateMultiplayerFlag is cleared. A slide-in banner can also be drawn over the running Cocos2D
 * scene.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Text;
using Android.OS;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Android.Content;
using Cocos2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using GooglePlay.Services.Helpers;
using SlashYourWay;
using Xamarin.Essentials;
using Android.Widget;

namespace SyteVik
{
	public class CNOnlineManager
	{
		/// <summary>
		/// Placed between the fields of the invite payload built in ShowInviteFriendsDialog.
		/// </summary>
		public static String GameDataSeparator = "$";

		

		private static bool MyOnlineAvailability = true;


		public static bool IsInvitedToGame { get; set; } = false;
		public static string InvitationData { get; set; } = null;
		public static GameHelper GooglePlayHelper = null;

		/// <summary>
		/// Loop condition for UpdateMultiplayer; once it is set false, the polling thread stops
		/// within about one 100 ms sleep.
		/// </summary>
		public static bool UpdateMultiplayerFlag = true;

		/// <summary>
		/// Runs once, before the first use of any member, so MainActivity.Instance must already
		/// exist by then; helper popups appear at the top centre.
		/// </summary>
		static CNOnlineManager()
		{
            GooglePlayHelper = new GameHelper(MainActivity.Instance);

            GooglePlayHelper.GravityForPopups = Android.Views.GravityFlags.CenterHorizontal | Android.Views.GravityFlags.Top;
        }

		public static void UnlockAchievement(string achievementId)
		{
			if (Settings.DemoMode)
				return;

			// The signed-out check runs when the posted action executes on the main thread, not
			// when it is queued.
			MainThread.BeginInvokeOnMainThread(() =>
				{
					if (!GooglePlayHelper.SignedOut)
					{
						GooglePlayHelper.UnlockAchievement(achievementId);
					}
			});
		}

		/// <summary>
		/// The banner is a dark layer twice as wide as it is tall, with the trophy at the bottom
		/// left and the text centred at 5/8 of its width. For a 40-high trophy and a SizeConstant
		/// of 10, it is 60 high and 120 wide, with the text at x 75. It starts below the scene
		/// origin, slides up by its height divided by ScreenScale (matching its own scale), stays 5
		/// s, slides back and removes itself.
		/// </summary>
		private static void ShowLocalAchievementOverlay(string achievementText)
		{
			CCScene runningScene = CCDirector.SharedDirector.RunningScene;
			if (runningScene != null)
			{
				CCSprite noneAdBackSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Trophy.png"));

				float heightOfAds = noneAdBackSprite.ContentSize.Height + General.SizeConstant * 2;
				float widthOfAds = heightOfAds * 2;

				CCLayerColor noneAdBack = new CCLayerColor(new CCColor4B(48, 49, 46), widthOfAds, heightOfAds);

				noneAdBack.AnchorPoint = new CCPoint(0, 1);
				noneAdBack.Scale = 1 / General.ScreenScale;

				noneAdBackSprite.AnchorPoint = CCPoint.Zero;
				noneAdBackSprite.Position = new CCPoint(General.SizeConstant, General.SizeConstant);
				noneAdBack.AddChild(noneAdBackSprite);

				CCLabelBMFont achievementOverlay = new CCLabelBMFont(achievementText, "InGameNameFont.fnt", -1, CCTextAlignment.Center);

				achievementOverlay.AnchorPoint = new CCPoint(0.5f, 0.5f);
				achievementOverlay.Position = new CCPoint(widthOfAds * 5 / 8, heightOfAds / 2);

				noneAdBack.AddChild(achievementOverlay);

				noneAdBack.Position = new CCPoint(0, -heightOfAds);

				runningScene.AddChild(noneAdBack);

				CNEaseSineOut moveOut = new CNEaseSineOut(new CCMoveBy(0.5f, new CCPoint(0, heightOfAds / General.ScreenScale)));
				CCDelayTime stay = new CCDelayTime(5);
				CNEaseSineIn moveIn = new CNEaseSineIn(new CCMoveBy(0.5f, new CCPoint(0, -heightOfAds / General.ScreenScale)));
				CCRemoveSelf autoRemove = new CCRemoveSelf();

				noneAdBack.RunAction(new CCSequence(moveOut, stay, moveIn, autoRemove));
			}
		}

		public static void SetLeaderboardScore(string leaderboardId, int score)
		{
			if (Settings.DemoMode)
				return;

			MainThread.BeginInvokeOnMainThread(() =>
			{
				if (!GooglePlayHelper.SignedOut)
				{
					GooglePlayHelper.SubmitScore(leaderboardId, score);
				}
			});
        }

		/// <summary>
		/// Reports SigningIn while a sign-in is under way, even though the helper is no longer
		/// signed out.
		/// </summary>
		public static UserSignInState GetUserSignInState()
		{
			if (!GooglePlayHelper.SignedOut)
			{
				if (!GooglePlayHelper.SigningIn)
					return UserSignInState.SignedIn;
				else
					return UserSignInState.SigningIn;
			}
			return UserSignInState.SignedOut;
		}

		/// <summary>
		/// This call signs in only if GET_ACCOUNTS is already granted. Otherwise it requests the
		/// permission, first showing an explanatory message box when Android says a rationale is
		/// due, and the helper's SignIn is not called on that pass.
		/// </summary>
		public static void SignInUser()
		{
            MainThread.BeginInvokeOnMainThread(() =>
            {
                bool signIn = false;

                try
                {
                    if (HasAndroidGetAccountsPermission())
                    {
                        signIn = true;
                    }
                    else if (ActivityCompat.ShouldShowRequestPermissionRationale(MainActivity.Instance, Android.Manifest.Permission.GetAccounts))
                    {
                        // The menu is paused while the message box is open and resumed afterwards,
                        // but only if the running scene is still a MenuScene.
                        if (CCDirector.SharedDirector.RunningScene is MenuScene)
                        {
                            CCDirector.SharedDirector.Pause();
                        }

                        Task.Run(async () =>
                        {
                            await MessageBox.Show("Account Permission", "Account permission is required to sign in to Google Play.", new string[] { "Ok" });

                            if (CCDirector.SharedDirector.RunningScene is MenuScene)
                            {
                                CCDirector.SharedDirector.Resume();
                            }

                            ActivityCompat.RequestPermissions(MainActivity.Instance, new string[] { Android.Manifest.Permission.GetAccounts }, 9999);
                        });
                    }
                    else
                    {
                        ActivityCompat.RequestPermissions(MainActivity.Instance, new string[] { Android.Manifest.Permission.GetAccounts }, 9999);
                    }
                }
                catch { }

                // Exceptions from the permission steps are discarded, so if the permission check
                // throws, signIn stays false and no sign-in is attempted.
                if (signIn)
                {
                    GooglePlayHelper.SignIn();
                }
            });
        }

        public static bool HasAndroidGetAccountsPermission()
        {
            return (ContextCompat.CheckSelfPermission(MainActivity.Instance, Android.Manifest.Permission.GetAccounts) == Android.Content.PM.Permission.Granted);
        }

		/// <summary>
		/// Falls back to "Player" while signed out.
		/// </summary>
		public static string GetUserName()
		{
			if (!GooglePlayHelper.SignedOut)
				return GooglePlayHelper.GetUserName();
			return "Player";
		}

		public static void ShowGamerProfile(string profileId)
		{

		}

		public static void ShowInviteFriendsDialog()
		{
            Task.Run(async () =>
            {
                // Fields are joined by GameDataSeparator: room name, game type, campaign type,
                // level (0 for a new game) and section (1 for a new game). For example, room "R1",
                // game type 2, campaign 1 and a new game give "R1$2$1$0$1". This text is
                // XOR-encrypted with PlatformCode, and its ASCII bytes are Base64-encoded into the
                // link path.
                string stringToShare = CNMultiPlayer.RoomName + GameDataSeparator
                   + ((int)General.GameType).ToString() + GameDataSeparator
                   + ((int)Settings.CampaignType).ToString() + GameDataSeparator
                   + (Settings.IsNewGame ? 0 : Settings.LastLevelNo).ToString() + GameDataSeparator
                   + (Settings.IsNewGame ? 1 : Settings.LastSectionNo).ToString();

                // Each call starts a new polling thread, before the share sheet opens, so outgoing
                // commands keep flowing while the player shares.
                Thread updateMultiplayerThread = new Thread(new ThreadStart(UpdateMultiplayer));
                updateMultiplayerThread.Start();

                await Share.RequestAsync(new ShareTextRequest
                {
                    Uri = $"http://www.game-invites.example/joingame/{new string(General.Base64Encoding(Encoding.ASCII.GetBytes(General.XOREncrypt(stringToShare, General.PlatformCode))))}",
                    Title = "Let's play 'SyteVik' together!",
                    Text = "Let's play 'SyteVik' together, follow this link : ",
                    Subject = "Let's play 'SyteVik' together!"
                });
            });
        }

		/// <summary>
		/// forceUpdate is ignored; the stored flag starts as true.
		/// </summary>
		public static bool IsOnlineAvailable(bool forceUpdate = false)
		{
			return MyOnlineAvailability;
		}

		public static bool IsNetworkAvailable()
		{
			return true;
		}

		public static void CheckGameInvitation()
		{
		}

		public static void ShowLeaderboards()
		{
			MainThread.BeginInvokeOnMainThread(() =>
			{
				if (!GooglePlayHelper.SignedOut)
				{
					GooglePlayHelper.ShowAllLeaderBoardsIntent();
				}
			});
        }

		public static void ShowAchievements()
		{
			MainThread.BeginInvokeOnMainThread(() =>
			{
				if (!GooglePlayHelper.SignedOut)
				{
					GooglePlayHelper.ShowAchievements();
				}
			});
		}

		/// <summary>
		/// The flag is set true on entry, so a false written before this thread starts is
		/// overwritten.
		/// </summary>
		public static void UpdateMultiplayer()
		{
			UpdateMultiplayerFlag = true;
			while (UpdateMultiplayerFlag)
			{
				CNMultiPlayer.UpdateOutgoingCommands();
				Thread.Sleep(100);
			}
		}
	}
}
