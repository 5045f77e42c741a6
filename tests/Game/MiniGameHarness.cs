using System;
using System.IO;
using Cocos2D;
using SyteVik;

namespace Tests.Game
{
	// Starts a campaign section the way a returning player does (a saved progress file, then MenuScene →
	// GameScene): the player that the program creates, on the virtual pad's player index.
	public sealed class MiniGameRun : IDisposable
	{
		public GameScene Scene { get; private set; }
		int MyFirstLine;
		string MyProgress;
		Action<string> MyOutput;

		public static MiniGameRun Start(int levelNo, int sectionNo)
		{
			GameHarness.Boot();
			string progress = General.HasGameProgress() ? File.ReadAllText(ProgressFile) : null;
			File.WriteAllText(ProgressFile, General.XOREncrypt("Version:1\nLevel:" + levelNo + "\nSection:" + sectionNo + "\n", General.SortString("Progress")));
			MiniGameRun run = Start(GameModes.LocalCampaign, GameType.Main);
			run.MyProgress = progress;
			return run;
		}

		static string ProgressFile
		{
			get { return General.GetSavePath() + "Progress.svf"; }
		}

		// The stand-alone mini-game: what the lost mini-game menu would set before the game scene (LoadLevel then
		// reads MiniGame{n}.xml).
		public static MiniGameRun StartStandAlone(GameType gameType)
		{
			GameHarness.Boot();
			string progress = General.HasGameProgress() ? File.ReadAllText(ProgressFile) : null;
			MiniGameRun run = Start(GameModes.MiniGame, gameType);
			run.MyProgress = progress;
			return run;
		}

		static MiniGameRun Start(GameModes gameMode, GameType gameType)
		{
			Settings.GameMode = gameMode;
			General.GameType = gameType;
			MiniGameRun run = new MiniGameRun();
			run.MyOutput = CCLog.Output;
			CCLog.Output = GameHarness.Printed.Add;
			run.MyFirstLine = GameHarness.Printed.Count;
			// Whatever an earlier test left running ends first; the random numbers start over.
			CCDirector.SharedDirector.End();
			CCRandom.Seed((int)gameType);
			AI.Players.Clear();
			AI.DeadPlayers.Clear();
			General.SelectedCharacters.Clear();
			CCDirector.SharedDirector.RunWithScene(new MenuScene());
			GameHarness.StepUntil(() => CCDirector.SharedDirector.RunningScene is GameScene, 2);
			run.Scene = (GameScene)CCDirector.SharedDirector.RunningScene;
			return run;
		}

		public static MiniGameAIBase MiniGame
		{
			get { return AI.GetMiniGameAI(); }
		}

		// The scene and label lines the stand-in printed since this run started.
		public System.Collections.Generic.List<string> Lines
		{
			get { return GameHarness.Printed.GetRange(MyFirstLine, GameHarness.Printed.Count - MyFirstLine); }
		}

		// Whether the named mini-game is the one running now (some of the mini-game classes are internal).
		public static bool Runs(string aiType)
		{
			return MiniGame != null && MiniGame.GetType().Name == aiType;
		}

		public bool Printed(string text)
		{
			return Lines.Exists(line => line.Contains(text));
		}

		public void Dispose()
		{
			Settings.GameMode = GameModes.LocalCampaign;
			General.GameType = GameType.Main;

			// leave the game as booting left it: a new game's scene from the menu, then the saved progress as it was
			File.Delete(ProgressFile);
			CCDirector.SharedDirector.End();
			AI.Players.Clear();
			AI.DeadPlayers.Clear();
			General.SelectedCharacters.Clear();
			CCDirector.SharedDirector.RunWithScene(new MenuScene());
			GameHarness.StepUntil(() => CCDirector.SharedDirector.RunningScene is GameScene, 2);
			if (MyProgress != null)
				File.WriteAllText(ProgressFile, MyProgress);
			CCLog.Output = MyOutput;
		}
	}
}
