using System;
using System.IO;
using Cocos2D;
using SyteVik;

namespace Tests.Game
{
	// Starts a campaign section the way a returning player does (a saved progress file, then MenuScene →
	// GameScene) with the local player handed to the game's own test AI (LevelTest.ControlPlayersByAI):
	// PlayerAI drives it through the running mini-game's UpdatePlayerAI.
	public sealed class MiniGameRun : IDisposable
	{
		public GameScene Scene { get; private set; }
		public readonly System.Collections.Generic.List<string> Lines = new System.Collections.Generic.List<string>();

		public static MiniGameRun Start(int levelNo, int sectionNo, bool aiPlayer = true)
		{
			GameHarness.Boot();
			File.WriteAllText(General.GetSavePath() + "Progress.svf", General.XOREncrypt("Version:1\nLevel:" + levelNo + "\nSection:" + sectionNo + "\n", General.SortString("Progress")));
			Settings.GameMode = GameModes.LocalCampaign;
			General.GameType = GameType.Main;
			if (aiPlayer)
			{
				// gamepad indexes lie below the virtual pad's; player 0 has no gamepad connected, so PlayerAI takes it
				General.VirtualGamePadPlayerIndex = 4;
				LevelTest.ControlPlayersByAI = true;
				MultiPlayerTest.ControlSecondaryPlayerByAI = true;
			}
			MiniGameRun run = new MiniGameRun();
			CCLog.Output = line => run.Lines.Add(line);
			CCDirector.SharedDirector.ReplaceScene(new MenuScene());
			GameHarness.StepUntil(() => CCDirector.SharedDirector.RunningScene is GameScene, 2);
			run.Scene = (GameScene)CCDirector.SharedDirector.RunningScene;
			return run;
		}

		public static MiniGameAIBase MiniGame
		{
			get { return AI.GetMiniGameAI(); }
		}

		public bool Printed(string text)
		{
			return Lines.Exists(line => line.Contains(text));
		}

		public void Dispose()
		{
			CCLog.Output = line => { };
			General.VirtualGamePadPlayerIndex = 0;
			LevelTest.ControlPlayersByAI = false;
			MultiPlayerTest.ControlSecondaryPlayerByAI = false;
			Settings.GameMode = GameModes.LocalCampaign;
			General.GameType = GameType.Main;
		}
	}
}
