using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Cocos2D;
using SlashYourWay;
using SyteVik;
using Xunit;

namespace Tests.Game
{
	// The in-game menus of a campaign section: game over (Try Again), pause (Continue, Store, Exit with its
	// confirmation) and the demo's end.
	public class CampaignMenuTests : IDisposable
	{
		static CNPlayerSprite Player { get { return CampaignPlay.Player; } }

		static GameScene Scene { get { return CampaignPlay.Scene; } }

		static readonly List<string> Dialogs = new List<string>();

		// Answers the game's dialogs (the MessageBox stand-in compiled into the game) with the button of this text.
		static void Answer(string button)
		{
			Func<string, string, IList<string>, int?> answer = null;
			if (button != null)
			{
				answer = (title, text, buttons) =>
				{
					lock (Dialogs)
					{
						Dialogs.Add(title + ": " + string.Join("/", buttons));
					}
					return buttons.IndexOf(button);
				};
			}
			GameHarness.AnswerDialogs(answer);
		}

		// Steps while the dialog's answer comes back from its task.
		static bool StepUntil(CampaignPad pad, Func<bool> condition, float maxSeconds)
		{
			for (float time = 0; time < maxSeconds; time += 1 / 60f)
			{
				if (condition())
				{
					return true;
				}
				Thread.Sleep(1);
				pad.Step(1 / 60f);
			}
			return condition();
		}

		public void Dispose()
		{
			Answer(null);
			CCDirector.SharedDirector.Resume();
		}

		// Kills the player: on its last life, with less energy than a hit takes, it waits for the section's soldier,
		// whose hit ends it, answering No to the revival's "Watch Ad".
		static CNPlayerSprite KillPlayer(CampaignPad pad)
		{
			Assert.True(pad.StepUntil(() => !Player.Paused && AI.GetEnemyCount(true) > 0, 10));
			CNPlayerSprite player = Player;
			lock (Dialogs)
			{
				Dialogs.Clear();
			}
			Answer("No");
			player.SetPlayerLifeCount(0);
			player.Energy = 5;
			string revival = Translation.Sentences[SentenceDefinitions.VideoAdWait] + ": " + Translation.Sentences[SentenceDefinitions.WatchAd] + "/No";
			Assert.True(StepUntil(pad, () => { lock (Dialogs) { return Dialogs.Contains(revival); } }, 30), "alive with " + player.Energy);
			Assert.True(StepUntil(pad, () => player.IsGameOverForPlayer() && CampaignPlay.Level.IsGameOver(), 10));
			return player;
		}

		[Fact]
		public void TheLastLifeLostIsGameOverAndTheGameGoesBackToTheSavedSection()
		{
			using CampaignPad pad = CampaignPad.Install();
			CampaignPlay.StartSection(1, 2);
			List<string> lines = CampaignPlay.CaptureOutput();
			GameScene over = Scene;
			KillPlayer(pad);
			Assert.True(StepUntil(pad, () => lines.Contains("Scene: MenuScene"), 15));
			Assert.True(pad.StepUntil(() => Scene != null && Scene != over, 1));
			Assert.Equal(2, Settings.SectionNo);
			Assert.True(pad.StepUntil(() => !Player.Paused, 10));
			Assert.False(Player.IsGameOverForPlayer());
		}

		[Fact]
		public void AfterAnOnlineGameTheGameOverMenuOffersTryAgain()
		{
			using CampaignPad pad = CampaignPad.Install();
			CampaignPlay.StartSection(1, 2);
			GameScene over = Scene;
			over.WasOnlineGame = true;
			KillPlayer(pad);
			CCLayer gameOver = CampaignPlay.Field<CCLayer>(over, "MyMobileGameOverLayer");
			Assert.True(StepUntil(pad, () => gameOver.Visible, 15));
			pad.Step(1);
			CampaignPlay.Field<CCMenuItem>(over, "MyMobileGameOverTryAgainMenuItem").Activate();
			Assert.True(pad.StepUntil(() => Scene != over && Scene != null, 3));
			Assert.Equal(2, Settings.SectionNo);
			Assert.True(pad.StepUntil(() => !Player.Paused, 10));
			Assert.False(Player.IsGameOverForPlayer());
		}

		[Fact]
		public void PausingShowsTheMenuContinueResumesStoreOpensAndExitAsksFirst()
		{
			using CampaignPad pad = CampaignPad.Install();
			CampaignPlay.StartSection(1, 2);
			CCLayer pause = CampaignPlay.Field<CCLayer>(Scene, "MyPauseLayer");
			Assert.True(pad.StepUntil(() => !CampaignPlay.Field<CCLayer>(Scene, "MyTopBlackLayer").Visible, 10));

			// The activity is paused (the app leaves the screen) and comes back: the game waits in its pause menu.
			MainActivity activity = (MainActivity)MainActivity.Instance;
			activity.PerformPause();
			Assert.True(CCDirector.SharedDirector.IsPaused);
			activity.PerformResume();
			pad.Step(1);
			Assert.True(pause.Visible);
			Assert.True(Player.Paused);
			Assert.False(General.VirtualGamePad.GamePadEnabled);

			CampaignPlay.Field<CCMenuItem>(Scene, "MyMobilePauseBackMenuItem").Activate();
			pad.Step(1);
			Assert.False(pause.Visible);
			Assert.False(Player.Paused);
			Assert.True(General.VirtualGamePad.GamePadEnabled);

			activity.OnBackPressed();
			pad.Step(1);
			Answer(General.ToTitleCase(Translation.Sentences[SentenceDefinitions.No], false));
			CampaignPlay.Field<CCMenuItem>(Scene, "MyMobilePauseExitGameMenuItem").Activate();
			StepUntil(pad, () => false, 0.5f);
			Assert.True(pause.Visible);

			GameScene paused = Scene;
			Answer(General.ToTitleCase(Translation.Sentences[SentenceDefinitions.Yes], false));
			CampaignPlay.Field<CCMenuItem>(Scene, "MyMobilePauseExitGameMenuItem").Activate();
			Assert.True(StepUntil(pad, () => Scene != paused && Scene != null, 5));
			Assert.Equal(2, Settings.SectionNo);

			Assert.True(pad.StepUntil(() => !Player.Paused && General.VirtualGamePad.GamePadEnabled, 10));
			Scene.ProcessPauseRequest();
			pad.Step(1);
			CampaignPlay.Field<CCMenuItem>(Scene, "MyMobilePauseStoreMenuItem").Activate();
			Assert.True(CampaignPlay.Field<bool>(Scene, "MyMobileShopActive"));
		}

		[Fact]
		public void ClearingTheDemosLastSectionEndsTheDemoSavesLevelOneAndGoesBackToTheMenu()
		{
			using CampaignPad pad = CampaignPad.Install();
			CampaignPlay.StartSection(1, 10);
			Assert.True(Settings.DemoMode);
			List<string> lines = CampaignPlay.CaptureOutput();
			Assert.True(pad.StepUntil(() => AI.GetEnemyCount(true) > 0 && !Player.Paused, 10));
			GameScene demo = Scene;
			for (float time = 0; time < 60 && !lines.Contains("Label: To be Continued..."); time += 0.25f)
			{
				foreach (CNEnemySpriteBase enemy in AI.Members.OfType<EnemyAIBase>().SelectMany(ai => ai.Members).Cast<CNEnemySpriteBase>().Where(enemy => enemy.Energy > 0 && !enemy.Paused).ToList())
				{
					enemy.AnimatePlayerHit(Player, 40, true, false);
				}
				pad.Step(0.25f);
			}
			Assert.Contains("Label: To be Continued...", lines);
			Assert.False(CampaignPlay.Field<CCLayer>(demo, "MyMobileResultsLayer").Visible);
			Assert.Equal(1, Settings.LastLevelNo);
			Assert.Equal(1, Settings.LastSectionNo);
			Assert.True(pad.StepUntil(() => lines.Contains("Scene: MenuScene"), 15));
			Assert.True(pad.StepUntil(() => Scene != null && Scene != demo, 1));
			Assert.Equal(1, Settings.LevelNo);
			Assert.Equal(1, Settings.SectionNo);
		}

		[Fact]
		public void InTheDemoTheGiantSpidersShoutEndsItToo()
		{
			using CampaignPad pad = CampaignPad.Install();
			CampaignPlay.StartSection(1, 11);
			Assert.True(Settings.DemoMode);
			List<string> lines = CampaignPlay.CaptureOutput();
			GameScene demo = Scene;
			Assert.True(pad.StepUntil(() => lines.Contains("Label: To be Continued..."), 30));
			Assert.True(pad.StepUntil(() => lines.Contains("Scene: MenuScene"), 15));
			Assert.True(pad.StepUntil(() => Scene != null && Scene != demo, 1));
		}
	}
}
