/*
 * Holds the game's options, progress pointers and high scores in static properties, with defaults
 * set by the static constructor. SaveSettings writes them, along with the virtual gamepad options,
 * as "Key:value#" text, XOR-encrypts it with a key derived from "Settings" and saves it to
 * Settings.svf. LoadSettings reverses this, applies each known key, adjusts files from older
 * versions and then hands off to Translation.Initialize. StepToNextSection moves SectionNo through
 * a level and skips sections for shortened campaigns and the mobile build. The mode helpers
 * combine GameMode with CNMultiPlayer.IsHost to decide whether this instance runs the AI.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Globalization;

namespace SyteVik
{
  public static class Settings
  {
    #region - Variables -

    #region Privates

    /// <summary>
    /// Has one entry per GameType value; -1 is the default score before any is recorded.
    /// </summary>
    private static Dictionary<GameType, int> PHighScores = null;

    /// <summary>
    /// Changed only through SetMobileDifficultyRatio and exposed read-only as DifficultyRatio.
    /// </summary>
    private static float MyMobileDifficultyRatio = 1f;

    #endregion

    #region Publics

    public static bool PlaySound { get; set; }
    public static bool PlayMusic { get; set; }
    public static Difficulties Difficulty { get; set; }
    public static float DifficultyRatio { get { return MyMobileDifficultyRatio; } }
    /// <summary>
    /// LevelNo starts at 0 and indexes General.Levels in StepToNextSection, while SectionNo starts
    /// at 1.
    /// </summary>
    public static int LevelNo { get; set; }
    public static int SectionNo { get; set; }
    public static GameModes GameMode { get; set; }
    public static bool VibrateGamePad { get; set; }
    public static ScreenModes ScreenMode { get; set; }
    public static bool BloodEnabled { get; set; }
    public static bool DemoMode { get; set; }
    public static Languages Language { get; set; }
    public static bool IsNewGame { get; set; }
    public static bool IsMultiplayerGlobalPlay { get; set; }
    public static CampaignTypes CampaignType { get; set; }
    /// <summary>
    /// Sent as the LN and SN room properties by CNMultiPlayer, so online players are matched at the
    /// same progress point.
    /// </summary>
    public static int LastLevelNo { get; set; }
    public static int LastSectionNo { get; set; }

    /// <summary>
    /// Returns the live dictionary, so callers' edits go straight into what SaveSettings writes.
    /// </summary>
    public static Dictionary<GameType, int> HighScores { get { return PHighScores; } }

    //Mobile Settings from PurchaseManager
    public static bool ExtraEnemy { get; set; }
    public static bool RemoveAds { get; set; }
    public static int ExtraPowerGems { get; set; }
    public static int OfferWallCredits { get; set; }
    public static bool PreOrdered { get; set; }

    #endregion

    #endregion

    #region - Constructor -

    static Settings()
    {
      PlaySound = true;
      PlayMusic = true;
      Difficulty = Difficulties.Normal;
      LevelNo = 0;
      SectionNo = 1;
      GameMode = GameModes.LocalCampaign;
      VibrateGamePad = true;
      ScreenMode = ScreenModes.FullScreen;
      BloodEnabled = false;
      DemoMode = false;
      Language = Languages.English;
      IsNewGame = true;
      IsMultiplayerGlobalPlay = true;
      CampaignType = CampaignTypes.FullCampaign;
      LastLevelNo = 0;
      LastSectionNo = 1;

      PHighScores = new Dictionary<GameType, int>();
      // Every enum value gets an entry, so LoadSettings can index any stored type and SaveSettings
      // always has pairs to write.
      foreach (GameType gameType in Enum.GetValues(typeof(GameType)))
        PHighScores.Add(gameType, -1);

      ExtraEnemy = false;
      RemoveAds = false;
      ExtraPowerGems = 0;
      OfferWallCredits = 0;
      PreOrdered = false;
    }

    #endregion

    #region - Local Functions -

    public static bool IsLocalPlay()
    {
      return GameMode == GameModes.LocalMultiplayer || GameMode == GameModes.LocalCampaign;
    }
    public static bool IsCampaignPlay()
    {
      return GameMode == GameModes.LocalCampaign || GameMode == GameModes.OnlineCampaign;
    }
    public static bool IsAIDecider()
    {
      // Equivalent to IsLocalPlay() || CNMultiPlayer.IsHost: local games always decide the AI, and
      // online games only on the host.
      return (IsLocalPlay() || (!IsLocalPlay() && CNMultiPlayer.IsHost));
    }

    public static void StepToNextSection()
    {
      //Full Campaign
      if (Settings.CampaignType == CampaignTypes.FullCampaign ||
          Settings.SectionNo == General.Levels[Settings.LevelNo])
      {
        // The full campaign, and the section equal to the level's General.Levels entry, simply add
        // one; from that last section the result is one past General.Levels for the level.
        Settings.SectionNo++;
        return;
      }

      //Having alternative campaigns makes sections skip
      switch (Settings.LevelNo)
      {
        // Shortened campaigns jump over fixed sections per level, and the mobile build skips more.
        // Level 0 has no skips, and a level number with no case leaves SectionNo unchanged.
        case 0: Settings.SectionNo++; break;
        // Level 1: section 1 goes to 3, 4 goes to 7 on mobile and 5 elsewhere, 5 goes to 7, and
        // the rest add one.
        case 1:
          {
            switch (Settings.SectionNo)
            {
              case 1: Settings.SectionNo = 3; break;
              case 4: if (General.IsMobileGame)
                {
                  Settings.SectionNo = 7;
                  break;
                }
                Settings.SectionNo++;
                break;
              case 5: Settings.SectionNo = 7; break;
              default: Settings.SectionNo++; break;
            }
            break;
          }
        case 2:
          {
            switch (Settings.SectionNo)
            {
              // Level 2: section 2 goes to 6 on mobile and 4 elsewhere, and 4 also goes to 6.
              case 2:
                if (General.IsMobileGame)
                {
                  Settings.SectionNo = 6;
                  break;
                }
                Settings.SectionNo = 4;
                break;
              case 4: Settings.SectionNo = 6; break;
              default: Settings.SectionNo++; break;
            }
            break;
          }
        case 3:
          {
            switch (Settings.SectionNo)
            {
              // Level 3: 2 goes to 4, 4 goes to 6, and 5 goes to 7 on mobile or 6 elsewhere.
              case 2: Settings.SectionNo = 4; break;
              case 4: Settings.SectionNo = 6; break;
              case 5: if (General.IsMobileGame)
                {
                  Settings.SectionNo = 7;
                  break;
                }
                Settings.SectionNo++;
                break;
              default: Settings.SectionNo++; break;
            }
            break;
          }
        case 4:
          {
            switch (Settings.SectionNo)
            {
              // Level 4: 1 goes to 3, and 4 goes to 6 on mobile or 5 elsewhere.
              case 1: Settings.SectionNo = 3; break;
              case 4: if (General.IsMobileGame)
                {
                  Settings.SectionNo = 6;
                  break;
                }
                Settings.SectionNo++;
                break;

              default: Settings.SectionNo++; break;
            }
            break;
          }
        case 5:
          {
            switch (Settings.SectionNo)
            {
              // Level 5 skips sections 5 and 7: 4 goes to 6 and 6 goes to 8.
              case 4: Settings.SectionNo = 6; break;
              case 6: Settings.SectionNo = 8; break;
              default: Settings.SectionNo++; break;
            }
            break;
          }
        case 6:
          {
            switch (Settings.SectionNo)
            {
              // Level 6: 3 goes to 8 on mobile or 4 elsewhere, and 5 goes to 8.
              case 3: if (General.IsMobileGame)
                {
                  Settings.SectionNo = 8;
                  break;
                }
                Settings.SectionNo++;
                break;
              case 5: Settings.SectionNo = 8; break;
              default: Settings.SectionNo++; break;
            }
            break;
          }
        case 7:
          {
            switch (Settings.SectionNo)
            {
              // Level 7: 1 goes to 3 on mobile or 2 elsewhere, and 4 goes to 7.
              case 1: if (General.IsMobileGame)
                {
                  Settings.SectionNo = 3;
                  break;
                }
                Settings.SectionNo++;
                break;
              case 4: Settings.SectionNo = 7; break;
              default: Settings.SectionNo++; break;
            }
            break;
          }
      }
    }
    /// <summary>
    /// Plain setter; the value is read back through DifficultyRatio.
    /// </summary>
    public static void SetMobileDifficultyRatio(float ratio) { MyMobileDifficultyRatio = ratio; }

    #endregion

    #region - File Functions -

    public static void SaveSettings()
    {
      // Test runs return without writing, so they never overwrite the saved file.
      if (LevelTest.IsTesting || MultiPlayerTest.IsTesting)
        return;

      // Each entry is "Key:value" ended by '#', the separators LoadSettings splits on; the version
      // number lets LoadSettings adjust older files.
      string code = "Version:6#";
      code += "Sound:" + Convert.ToString(PlaySound, System.Globalization.CultureInfo.InvariantCulture) + "#";
      code += "Music:" + Convert.ToString(PlayMusic, System.Globalization.CultureInfo.InvariantCulture) + "#";
      // Enums are written by name, matching the Enum.Parse calls in LoadSettings.
      code += "Difficulty:" + Convert.ToString(Difficulty, System.Globalization.CultureInfo.InvariantCulture) + "#";
      code += "VibrateGamePad:" + Convert.ToString(VibrateGamePad, System.Globalization.CultureInfo.InvariantCulture) + "#";
      code += "ScreenMode:" + Convert.ToString(ScreenMode, System.Globalization.CultureInfo.InvariantCulture) + "#";
      code += "Language:" + Convert.ToString(Enum.GetName(typeof(Languages), Language)) + "#";
      code += "ExtraEnemy:" + Convert.ToString(ExtraEnemy, System.Globalization.CultureInfo.InvariantCulture) + "#";
      code += "RemoveAds:" + Convert.ToString(RemoveAds, System.Globalization.CultureInfo.InvariantCulture) + "#";
      code += "ExtraPowerGems:" + Convert.ToString(ExtraPowerGems, System.Globalization.CultureInfo.InvariantCulture) + "#";
      code += "PreOrdered:" + Convert.ToString(PreOrdered, System.Globalization.CultureInfo.InvariantCulture) + "#";
      code += "GamePadDirection:" + Convert.ToString(General.VirtualGamePad.OppositeDirection, System.Globalization.CultureInfo.InvariantCulture) + "#";
      code += "TraditionalGamePad:" + Convert.ToString(General.VirtualGamePad.TraditionalGamePad, System.Globalization.CultureInfo.InvariantCulture) + "#";
      code += "GamePadScale:" + Convert.ToString(General.VirtualGamePad.GamePadScale, System.Globalization.CultureInfo.InvariantCulture) + "#";
      code += "GamePadFixedStick:" + Convert.ToString(General.VirtualGamePad.FixedStick, System.Globalization.CultureInfo.InvariantCulture) + "#";
      code += "TraditionalGamePadBasicLayout:" + Convert.ToString(General.VirtualGamePad.TraditionalGamePadBasicLayout, System.Globalization.CultureInfo.InvariantCulture) + "#";

      string gamePadCustomization = General.VirtualGamePad.GetCustomizationData();
      // Written only when non-empty, so otherwise LoadSettings leaves the gamepad customization as
      // it is.
      if (gamePadCustomization != string.Empty)
        code += "GamePadCustomization:" + gamePadCustomization + "#";

      code += "OfferWallCredits:" + Convert.ToString(OfferWallCredits, System.Globalization.CultureInfo.InvariantCulture) + "#";

      //High Scores
      string highScores = string.Empty;
      // Builds "type,score," pairs from each enum's int value, for example "0,-1,1,250,".
      foreach (KeyValuePair<GameType, int> pair in PHighScores)
        highScores += Convert.ToString((int)pair.Key, System.Globalization.CultureInfo.InvariantCulture) + "," +
                      Convert.ToString(pair.Value, System.Globalization.CultureInfo.InvariantCulture) + ",";
      // The trailing comma is cut off, and since this is the last entry it gets no closing '#'.
      code += "HighScores:" + highScores.Substring(0, highScores.Length - 1);

      string path = General.GetSavePath() + "Settings.svf";
      // LoadSettings must use the same key string to decrypt.
      code = General.XOREncrypt(code, General.SortString("Settings"));
      File.WriteAllText(path, code);
    }
    public static void LoadSettings()
    {
      string all = string.Empty;
      string path = General.GetSavePath() + "Settings.svf";
      // With no file, all stays empty; splitting it gives one empty entry that matches no case, so
      // every default is kept.
      if (File.Exists(path))
        all = General.XORDecrypt(File.ReadAllText(path), General.SortString("Settings"));

      // A file without a Version entry counts as version 5, so the later fix-up only touches files
      // that state an older version.
      int currentVersion = 5;
      string[] strs = all.Split('#');
      foreach (string str in strs)
      {
        // The key is the text before the first ':' and detail[1] holds the value; keys this code
        // does not know are ignored.
        string[] detail = str.Split(':');
        switch (detail[0])
        {
          case "Version":
            currentVersion = Convert.ToInt32(detail[1], System.Globalization.CultureInfo.InvariantCulture);
            break;
          case "Sound":
            PlaySound = Convert.ToBoolean(detail[1], System.Globalization.CultureInfo.InvariantCulture);
            break;
          case "Music":
            PlayMusic = Convert.ToBoolean(detail[1], System.Globalization.CultureInfo.InvariantCulture);
            break;
          case "Difficulty":
            Difficulty = (Difficulties)Enum.Parse(typeof(Difficulties), detail[1]);
            break;
          case "VibrateGamePad":
            VibrateGamePad = Convert.ToBoolean(detail[1], System.Globalization.CultureInfo.InvariantCulture);
            break;
          case "ScreenMode":
            ScreenMode = (ScreenModes)Enum.Parse(typeof(ScreenModes), detail[1]);
            break;
          case "Language":
            Language = (Languages)Enum.Parse(typeof(Languages), detail[1]);
            break;
          case "HighScores":
            {
              // Reads the pairs back: "0,-1,1,250" sets type 0 to -1 and type 1 to 250, and types
              // missing from the string keep their current score.
              string[] values = detail[1].Split(',');
              for (int index = 0; index < values.Length; index += 2)
                PHighScores[(GameType)Convert.ToInt32(values[index], System.Globalization.CultureInfo.InvariantCulture)] = Convert.ToInt32(values[index + 1], System.Globalization.CultureInfo.InvariantCulture);
              break;
            }
          case "ExtraEnemy":
            ExtraEnemy = Convert.ToBoolean(detail[1], System.Globalization.CultureInfo.InvariantCulture);
            break;
          case "RemoveAds":
            RemoveAds = Convert.ToBoolean(detail[1], System.Globalization.CultureInfo.InvariantCulture);
            break;
          case "ExtraPowerGems":
            ExtraPowerGems = Convert.ToInt32(detail[1], System.Globalization.CultureInfo.InvariantCulture);
            break;
          case "PreOrdered":
            PreOrdered = Convert.ToBoolean(detail[1], System.Globalization.CultureInfo.InvariantCulture);
            break;
          case "GamePadDirection":
            General.VirtualGamePad.OppositeDirection = Convert.ToBoolean(detail[1], System.Globalization.CultureInfo.InvariantCulture);
            break;
          case "TraditionalGamePad":
            General.VirtualGamePad.TraditionalGamePad = Convert.ToBoolean(detail[1], System.Globalization.CultureInfo.InvariantCulture);
            break;
          case "GamePadScale":
            General.VirtualGamePad.GamePadScale = Convert.ToInt32(detail[1], System.Globalization.CultureInfo.InvariantCulture);
            break;
          case "GamePadFixedStick":
            General.VirtualGamePad.FixedStick = Convert.ToBoolean(detail[1], System.Globalization.CultureInfo.InvariantCulture);
            break;
          case "GamePadCustomization":
            General.VirtualGamePad.SetCustomizationData(detail[1]);
            break;
          case "TraditionalGamePadBasicLayout":
            General.VirtualGamePad.TraditionalGamePadBasicLayout = Convert.ToBoolean(detail[1], System.Globalization.CultureInfo.InvariantCulture);
            break;
          case "OfferWallCredits":
            // A non-zero credit count already in memory wins; the saved value is only taken while
            // credits are still 0.
            if (OfferWallCredits == 0)
              OfferWallCredits = Convert.ToInt32(detail[1], System.Globalization.CultureInfo.InvariantCulture);
            break;
        }
      }

      // Runs after the loop so the result doesn't depend on key order: a file older than version 5
      // with the traditional pad gets the basic layout turned off. Translation.Initialize runs
      // last, after Settings.Language has been loaded.
      if (currentVersion < 5 && General.VirtualGamePad.TraditionalGamePad)
        General.VirtualGamePad.TraditionalGamePadBasicLayout = false;

      //Make minigame high scores to 0 instead of being 'unlocked'
      if (LevelTest.IsMiniGameTesting)
      {
        foreach (GameType gameType in Enum.GetValues(typeof(GameType)))
        {
          // Only negative entries, such as the -1 default, are raised to 0; scores of 0 or more
          // stay as they are.
          if (PHighScores[gameType] < 0)
            PHighScores[gameType] = 0;
        }
      }

      //Initial Language select by region
      Translation.Initialize();
    }

    #endregion

    /// <summary>
    /// Aliases of CNMultiPlayerData keys for the cliff jump events.
    /// </summary>
    public const byte MultiPlayerCreatedCliffJumpItem = CNMultiPlayerData.CliffJumpItem;
    public const byte MultiPlayerInteractCliffJumpItem = CNMultiPlayerData.CliffJumpItemInteraction;
    public const byte MultiPlayerPlayerHitByCliffJumpFire = CNMultiPlayerData.CliffJumpPlayerHit;
    public const byte MultiPlayerStopCliffJump = CNMultiPlayerData.CliffJumpPlayerFinished;
  }
}
