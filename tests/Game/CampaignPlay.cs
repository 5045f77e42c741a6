using System;
using System.Linq;
using System.Reflection;
using Cocos2D;
using SyteVik;

namespace Tests.Game
{
	// Starts campaign sections the way the program does (progress saved, MenuScene, GameScene) on the game
	// that GameHarness booted, and reads the scene's state.
	public static class CampaignPlay
	{
		public static GameScene Scene
		{
			get { return CCDirector.SharedDirector.RunningScene as GameScene; }
		}

		public static CNLevel Level
		{
			get { return Field<CNLevel>(Scene, "MyLevelLayer"); }
		}

		public static CNPlayerSprite Player
		{
			get { return AI.Players.FirstOrDefault(); }
		}

		// Boots the game and plays to the first GameScene (a new game: level 0).
		public static void BootToGame()
		{
			GameHarness.Boot();
			GameHarness.StepUntil(() => Scene != null, 15);
		}

		// Continue from saved progress at level/section: the demo's way (MenuScene forces DemoMode and the Ninja) or,
		// past the demo, a GameScene begun behind the demo check (the test sets DemoMode itself) with this hero. The game's
		// random numbers start from seed (by default level * 100 + section).
		public static GameScene StartSection(int level, int section, bool demoMode = true, PlayerTypes hero = PlayerTypes.Ninja, int? seed = null)
		{
			BootToGame();
			CCRandom.Seed(seed ?? level * 100 + section);
			CCDirector.SharedDirector.End();
			AI.Players.Clear();
			AI.DeadPlayers.Clear();
			General.SelectedCharacters.Clear();
			General.GameType = GameType.Main;
			Settings.LevelNo = level;
			Settings.SectionNo = section;
			General.SaveGameProgress(false);
			if (demoMode)
			{
				CCDirector.SharedDirector.RunWithScene(new MenuScene());
				GameHarness.StepUntil(() => Scene != null, 1);
			}
			else
			{
				Settings.DemoMode = false;
				Settings.IsNewGame = false;
				General.SelectedCharacters.Add(General.VirtualGamePadPlayerIndex, hero);
				CCDirector.SharedDirector.RunWithScene(new GameScene());
			}
			return Scene;
		}

		// Steps until the players' entry is over and the pad is live.
		public static void WaitForPlay()
		{
			GameHarness.StepUntil(() => !Player.Paused && General.VirtualGamePad.GamePadEnabled, 10);
		}

		// The lines the stand-in writes (scenes, labels) from now on.
		public static System.Collections.Generic.List<string> CaptureOutput()
		{
			System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
			CCLog.Output = line => lines.Add(line);
			return lines;
		}

		public static T Field<T>(object target, string name)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (field != null)
				{
					return (T)field.GetValue(target);
				}
			}
			throw new MissingFieldException(target.GetType().Name, name);
		}
	}
}
