// Stand-in for the Google Play Games helper (GooglePlay.Services.Helpers.GameHelper): the player is never signed in; calls are only recorded.
using System.Collections.Generic;
using Android.App;
using Android.Views;

namespace GooglePlay.Services.Helpers
{
	public class GameHelper
	{
		public readonly List<string> Calls = new List<string>();

		public Activity Activity { get; private set; }
		public GravityFlags GravityForPopups { get; set; }
		public bool SignedOut { get { return true; } }
		public bool SigningIn { get { return false; } }

		public GameHelper(Activity activity)
		{
			Activity = activity;
		}

		public void SignIn()
		{
			Record("SignIn");
		}

		public string GetUserName()
		{
			Record("GetUserName");
			return null;
		}

		public void UnlockAchievement(string achievementId)
		{
			Record("UnlockAchievement " + achievementId);
		}

		public void SubmitScore(string leaderboardId, long score)
		{
			Record("SubmitScore " + leaderboardId + " " + score);
		}

		public void ShowAllLeaderBoardsIntent()
		{
			Record("ShowAllLeaderBoardsIntent");
		}

		public void ShowAchievements()
		{
			Record("ShowAchievements");
		}

		private void Record(string call)
		{
			lock (Calls)
				Calls.Add(call);
		}
	}
}
