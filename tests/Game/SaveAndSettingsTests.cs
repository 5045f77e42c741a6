using System;
using System.IO;
using System.Linq;
using Cocos2D;
using CocosDenshion;
using SyteVik;
using Xunit;

namespace Tests.Game
{
    // Save and load, settings, achievements and leaderboards.
    [Collection("Game")]
    public class SaveAndSettingsTests : IDisposable
    {
        private readonly string MySavePath = Environment.GetEnvironmentVariable("NINJACLAN_SAVE_PATH");
        private readonly CNPlayerSprite[] MyPlayers = AI.Players.ToArray();

        // The game booted as the host does; the saves go to a fresh temp folder.
        internal static string UseTempSaveFolder()
        {
            global::Tests.Game.GameHarness.Boot();
            string folder = Path.Combine(Path.GetTempPath(), "NinjaClanTests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("NINJACLAN_SAVE_PATH", folder);
            return folder;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("NINJACLAN_SAVE_PATH", MySavePath);
            AI.Players.Clear();
            AI.Players.AddRange(MyPlayers);
        }

        // A local player in a level inside a scene, as GameScene adds it
        internal static CNPlayerSprite AddLocalPlayer()
        {
            var level = new CNLevel();
            new CCScene().AddChild(level);
            var player = new CNPlayerSprite(PlayerTypes.Ninja, General.VirtualGamePadPlayerIndex, level, PlayerManagers.Local);
            AI.AddPlayerToAI(player);
            return player;
        }

        [Fact]
        public void SettingsSurviveARestart()
        {
            string folder = UseTempSaveFolder();
            Settings.RemoveAds = true;
            Settings.PreOrdered = true;
            Settings.ExtraPowerGems = 3500;
            Settings.OfferWallCredits = 7;
            Settings.PlaySound = false;
            Settings.PlayMusic = false;
            Settings.VibrateGamePad = false;
            Settings.Difficulty = Difficulties.Hard;
            Settings.HighScores[GameType.FlappyDragon] = 4321;
            General.VirtualGamePad.GamePadScale = 3;
            General.VirtualGamePad.FixedStick = true;
            Settings.SaveSettings();
            Assert.True(File.Exists(Path.Combine(folder, "Settings.svf")));

            // A restart: everything back to its start value, then the start's LoadSettings
            Settings.RemoveAds = Settings.PreOrdered = false;
            Settings.ExtraPowerGems = Settings.OfferWallCredits = 0;
            Settings.PlaySound = Settings.PlayMusic = Settings.VibrateGamePad = true;
            Settings.Difficulty = Difficulties.Normal;
            Settings.HighScores[GameType.FlappyDragon] = -1;
            General.VirtualGamePad.GamePadScale = 6;
            General.VirtualGamePad.FixedStick = false;
            Settings.LoadSettings();

            Assert.True(Settings.RemoveAds);
            Assert.True(Settings.PreOrdered);
            Assert.Equal(3500, Settings.ExtraPowerGems);
            Assert.Equal(7, Settings.OfferWallCredits);
            Assert.False(Settings.PlaySound);
            Assert.False(Settings.PlayMusic);
            Assert.False(Settings.VibrateGamePad);
            Assert.Equal(Difficulties.Hard, Settings.Difficulty);
            Assert.Equal(4321, Settings.HighScores[GameType.FlappyDragon]);
            Assert.Equal(3, General.VirtualGamePad.GamePadScale);
            Assert.True(General.VirtualGamePad.FixedStick);
            Settings.RemoveAds = Settings.PreOrdered = false;
            Settings.ExtraPowerGems = Settings.OfferWallCredits = 0;
            Settings.PlaySound = Settings.PlayMusic = Settings.VibrateGamePad = true;
            Settings.Difficulty = Difficulties.Normal;
            Settings.HighScores[GameType.FlappyDragon] = -1;
            General.VirtualGamePad.GamePadScale = 6;
            General.VirtualGamePad.FixedStick = false;
        }

        [Fact]
        public void ProgressSurvivesARestart()
        {
            UseTempSaveFolder();
            General.IsMobileGame = true;
            AI.Players.Clear();
            var player = AddLocalPlayer();
            player.SetPlayerState("PlayerVersion:2#Life:4#Continue:1#Throw:33#Special:3#Score:12345#SkillScore:42.5#Abilities:" +
                                  string.Join(",", player.MyPlayerAbilities.Keys.Select(key => (int)key + "," + ((int)key + 2))));
            string saved = player.GetPlayerState();
            Settings.LevelNo = 1;
            Settings.SectionNo = 4;
            General.SaveGameProgress(true);
            Assert.True(General.HasGameProgress());

            // A restart: new game state, a new player, then GameScene's LoadGameProgress
            Settings.LevelNo = 0;
            Settings.SectionNo = 1;
            AI.Players.Clear();
            var loaded = AddLocalPlayer();
            General.LoadGameProgress();

            Assert.Equal(1, Settings.LevelNo);
            Assert.Equal(5, Settings.SectionNo);
            Assert.Equal(12345, loaded.GetPlayerCurrentScore());
            Assert.Equal(42.5f, loaded.MySkillScore);
            Assert.Equal(saved, loaded.GetPlayerState());

            General.ResetGameProgress();
            Assert.False(General.HasGameProgress());
            Assert.Equal(0, Settings.LevelNo);
        }

        [Fact]
        public void SettingsTakeEffectWhereRead()
        {
            UseTempSaveFolder();
            Settings.Language = Languages.English;
            Settings.SaveSettings();
            Settings.LoadSettings();
            Assert.Equal(Languages.English, Settings.Language);
            Assert.NotEmpty(Translation.Sentences[SentenceDefinitions.TotalScore]);
            Assert.Equal(".fnt", Translation.FileExtension);
            Settings.Language = Languages.Japanese;
            Assert.Equal("_Japanese.fnt", Translation.FileExtension);
            Settings.Language = Languages.English;

            var sprite = new CCSprite();
            var manager = new CCActionManager();
            int played = CCSimpleAudioEngine.SharedEngine.PlayedEffects.Count;
            Settings.PlaySound = false;
            manager.AddAction(new CNPlaySound("Gong", Settings.PlaySound), sprite, false);
            manager.Update(0.1f);
            Assert.Equal(played, CCSimpleAudioEngine.SharedEngine.PlayedEffects.Count);
            Settings.PlaySound = true;
            manager.AddAction(new CNPlaySound("Gong", Settings.PlaySound), sprite, false);
            manager.Update(0.1f);
            Assert.Equal("Gong", CCSimpleAudioEngine.SharedEngine.PlayedEffects.Last());
        }

        [Fact]
        public void AchievementsAndLeaderboardsAreRefusedWhenSignedOut()
        {
            UseTempSaveFolder();
            bool demo = Settings.DemoMode;
            Settings.DemoMode = false;
            int calls = CNOnlineManager.GooglePlayHelper.Calls.Count;
            AI.Players.Clear();
            var player = AddLocalPlayer();
            player.SetPlayerCurrentScore(9000);
            General.GameType = GameType.Main;
            Settings.HighScores[GameType.Main] = -1;
            player.LevelLayer.SubmitHighScore();
            Assert.Equal(9000, Settings.HighScores[GameType.Main]);
            Settings.HighScores[GameType.Main] = -1;
            CNOnlineManager.UnlockAchievement(General.OnlineItemIds[OnlineItems.CampaignCompleted]);
            CNOnlineManager.SetLeaderboardScore(General.OnlineItemIds.Values.First(), 1000);
            CNOnlineManager.ShowLeaderboards();
            CNOnlineManager.ShowAchievements();
            Settings.DemoMode = demo;

            Assert.Equal(UserSignInState.SignedOut, CNOnlineManager.GetUserSignInState());
            Assert.Equal("Player", CNOnlineManager.GetUserName());
            Assert.Equal(calls, CNOnlineManager.GooglePlayHelper.Calls.Count);
        }
    }
}
