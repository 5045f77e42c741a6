using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Cocos2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SyteVik
{
  public static class General
  {
    #region - Variables -

    #region Privates

    private const int MyMaxOpenAnimationFrames = 16;
    private const string MyProgressFile = "Progress.svf";

    #endregion

    #region Publics

    public static CCSize ScreenSize = new CCSize(640, 360);
    public static float ScreenScale = 1f;
    public static float GameAreaScale = 2.5f;
    public static CCSize GameAreaSize = new CCSize(256, 144);
    public static float TileCellSize = 64f;
    public static CCSize TileScreenSize = new CCSize(4, 3);
    public static float SizeConstant = 32f;
    public static int ZOrderStart = 10000;
    public static BlackBarDirections BlackBarDirection = BlackBarDirections.Horizontal;

    public static float JumpTimer = 0.5f;
    public static float SpecialAttackDelay = 0.1f;
    public static float SlideRatio = 24f;
    public static float UIItemsWidth = 160f;
    public static float MobileButtonSpace = 16f;
    public static float FontYDiff = 0f;

    public static bool IsMobileGame = true;
    public static bool KeyboardAvailable = false;
    public static GameType GameType = GameType.Main;
    public static VirtualGamePadComponent VirtualGamePad;
    public static int VirtualGamePadPlayerIndex = 0;
    public static int KeyboardPlayerIndex = 0;

    //Sections per level, levels 0 (tutorial) to 7
    public static int[] Levels = new int[] { 3, 11, 8, 12, 8, 8, 8, 7 };
    public static Dictionary<OnlineItems, string> OnlineItemIds = Enum.GetValues(typeof(OnlineItems)).Cast<OnlineItems>().ToDictionary(item => item, item => item.ToString());
    public static Dictionary<int, PlayerTypes> SelectedCharacters = new Dictionary<int, PlayerTypes>();
    public static string PlatformCode = "Android";

    public static string SelectButtonFrame = "GamePad_Button_A.png";
    public static string SelectButtonFrame2 = "GamePad_Button_X.png";
    public static string SelectButtonFrame3 = "GamePad_Button_Y.png";
    public static string BackButtonFrame = "GamePad_Button_B.png";
    public static string SelectButtonFrameSmall = "GamePad_Button_A_Small.png";
    public static string SelectButtonFrame2Small = "GamePad_Button_X_Small.png";
    public static string BackButtonFrameSmall = "GamePad_Button_B_Small.png";

    //Rewarded ad state
    public static CNPlayerSprite AdPlayer;
    public static int AdReward = 0;
    public static bool IsRewarded = false;
    public static bool AdVideoPlayed = false;
    public static bool GiveExtraLife = false;
    public static bool FillHealth = false;

    #endregion

    #endregion

    #region - Animation Functions -

    public static CCAnimate CreateAnimation(string prefix, float delayPerUnit)
    {
      return CreateAnimation(prefix, delayPerUnit, 0);
    }
    public static CCAnimate CreateAnimation(string prefix, float delayPerUnit, int startIndex)
    {
      var animation = new CCAnimation();
      animation.RestoreOriginalFrame = false;
      animation.DelayPerUnit = delayPerUnit;
      for (int i = startIndex; i < startIndex + MyMaxOpenAnimationFrames; ++i)
      {
        CCSpriteFrame frame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(prefix + "_" + i + ".png");
        if (frame == null)
          break;
        animation.AddSpriteFrame(frame);
      }

      return new CCAnimate(animation);
    }
    public static CCAnimate CreateAnimation(string prefix, float delayPerUnit, int startIndex, int endIndex)
    {
      var animation = new CCAnimation();
      animation.RestoreOriginalFrame = false;
      animation.DelayPerUnit = delayPerUnit;
      int step = startIndex < endIndex ? 1 : -1;
      for (int i = startIndex; i != endIndex + step; i += step)
        animation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(prefix + "_" + i + ".png"));

      return new CCAnimate(animation);
    }
    public static CCAnimate CreateAnimation(string itemTypePrefix, string framePrefix, string directionPrefix, float delayPerUnit, int startIndex, int endIndex)
    {
      return CreateAnimation(itemTypePrefix + "_" + framePrefix + "_" + directionPrefix, delayPerUnit, startIndex, endIndex);
    }

    public static void AnimateMobileMenuItem(CCNode item, ItemDirections direction, bool entry, float delay, float duration)
    {
      CCPoint offset = CCPoint.Zero;
      switch (direction)
      {
        case ItemDirections.Left: offset = new CCPoint(-ScreenSize.Width, 0); break;
        case ItemDirections.Right: offset = new CCPoint(ScreenSize.Width, 0); break;
        case ItemDirections.Up: offset = new CCPoint(0, ScreenSize.Height); break;
        case ItemDirections.Down: offset = new CCPoint(0, -ScreenSize.Height); break;
        case ItemDirections.UpLeft: offset = new CCPoint(-ScreenSize.Width, ScreenSize.Height); break;
        case ItemDirections.UpRight: offset = new CCPoint(ScreenSize.Width, ScreenSize.Height); break;
        case ItemDirections.DownLeft: offset = new CCPoint(-ScreenSize.Width, -ScreenSize.Height); break;
        case ItemDirections.DownRight: offset = new CCPoint(ScreenSize.Width, -ScreenSize.Height); break;
      }

      item.StopAllActions();
      CCPoint target = item.Position;
      if (entry)
      {
        item.Position = target + offset;
        item.RunAction(new CCSequence(new CCDelayTime(delay), new CNEaseSineOut(new CCMoveTo(duration, target))));
      }
      else
        item.RunAction(new CCSequence(new CCDelayTime(delay), new CNEaseSineIn(new CCMoveTo(duration, target + offset))));
    }

    #endregion

    #region - Sprite Functions -

    //A key cap with the key's name on it; UserData holds its scaled width
    public static CCSprite CreateKeyboardSprite(string key, bool blink = false, bool faded = false, float scale = 0.5f)
    {
      CCSprite keySprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(key.Length > 1 ? "Keyboard_Key_Wide.png" : "Keyboard_Key.png"));
      keySprite.Scale = scale;
      keySprite.IsAntialiased = false;

      CCLabelBMFont keyLabel = new CCLabelBMFont(key, "KeysFont.fnt");
      keyLabel.AnchorPoint = new CCPoint(0.5f, 0.5f);
      keyLabel.Position = new CCPoint(keySprite.ContentSize.Width / 2, keySprite.ContentSize.Height / 2);
      keyLabel.IsAntialiased = false;
      keySprite.AddChild(keyLabel);

      if (faded)
        keySprite.Opacity = 192;
      if (blink)
        keySprite.RunAction(new CCRepeatForever(new CCSequence(new CCFadeTo(0.5f, 64), new CCFadeTo(0.5f, 255))));

      keySprite.UserData = keySprite.ContentSize.Width * scale;
      return keySprite;
    }

    //Placeholder logo: a plain bar sized to the text (gold, or white and translucent for the glow)
    public static CCTexture2D CreateLatinLogoTexture(string text, bool glow)
    {
      CCTexture2D logoTexture = new CCTexture2D();
      if (CCDrawManager.GraphicsDevice == null)
        return logoTexture;

      int width = 16 * Math.Max(text.Length, 1) + 16;
      int height = 32;
      Color[] pixels = Enumerable.Repeat(glow ? new Color(255, 255, 255, 160) : new Color(255, 200, 40), width * height).ToArray();
      Texture2D texture = new Texture2D(CCDrawManager.GraphicsDevice, width, height);
      texture.SetData(pixels);
      logoTexture.InitWithTexture(texture);
      return logoTexture;
    }

    //A panel with an icon, a value label and -/+ buttons; returns the panel (bg)
    public static CCNode CreateSettingsSliderItem(ref CCSprite bg, ref CCLabelBMFont label, string iconFrame, Action<CCMenuItem> decrease, Action<CCMenuItem> increase)
    {
      bg = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Settings_Slider.png"));
      bg.IsAntialiased = false;

      CCSprite icon = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(iconFrame));
      icon.AnchorPoint = new CCPoint(0, 0.5f);
      icon.Position = new CCPoint(MobileButtonSpace / 2, bg.ContentSize.Height / 2);
      bg.AddChild(icon);

      label = new CCLabelBMFont(VirtualGamePad != null ? VirtualGamePad.GamePadScale + "x" : string.Empty, "InGameNameFont" + Translation.FileExtension);
      label.AnchorPoint = new CCPoint(0.5f, 0.5f);
      label.Position = new CCPoint(bg.ContentSize.Width / 2, bg.ContentSize.Height / 2);
      label.IsAntialiased = false;
      bg.AddChild(label);

      CCMenuItemSprite minusItem = new CCMenuItemSprite(new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Minus_Small.png")),
                                                        new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Minus_Small.png")), decrease);
      minusItem.Position = new CCPoint(bg.ContentSize.Width / 4, bg.ContentSize.Height / 2);
      CCMenuItemSprite plusItem = new CCMenuItemSprite(new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Plus_Small.png")),
                                                       new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Plus_Small.png")), increase);
      plusItem.Position = new CCPoint(bg.ContentSize.Width * 3 / 4, bg.ContentSize.Height / 2);

      CCMenu menu = new CCMenu(minusItem, plusItem);
      menu.Position = CCPoint.Zero;
      bg.AddChild(menu);

      return bg;
    }

    #endregion

    #region - Player Functions -

    public static bool IsGamePadConnected(PlayerIndex playerIndex)
    {
      return GamePad.GetState(playerIndex).IsConnected;
    }

    //Human players have indexes up to the virtual pad's; bots come after it
    public static bool IsPrimaryPlayerIndex(int playerIndex)
    {
      return playerIndex <= VirtualGamePadPlayerIndex;
    }

    //The running number of a section over the whole campaign (first section = 1)
    public static int GetSectionRow(int levelNo, int sectionNo)
    {
      int row = sectionNo;
      for (int i = 0; i < levelNo && i < Levels.Length; i++)
        row += Levels[i];
      return row;
    }

    public static int GetTopCutOutSize()
    {
      return 0;
    }

    #endregion

    #region - Text Functions -

    public static long GetRandomSeed()
    {
      return CCRandom.Next(int.MaxValue);
    }

    //Title case for each word, or only the first letter when firstWordOnly (sentences)
    public static string ToTitleCase(string text, bool firstWordOnly = false)
    {
      string lower = text.ToLower(CultureInfo.CurrentCulture);
      if (!firstWordOnly)
        return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(lower);
      return lower.Length == 0 ? lower : char.ToUpper(lower[0], CultureInfo.CurrentCulture) + lower.Substring(1);
    }

    public static string SortString(string text)
    {
      char[] chars = text.ToCharArray();
      Array.Sort(chars);
      return new string(chars);
    }

    public static string XOREncrypt(string data, string key)
    {
      char[] result = new char[data.Length];
      for (int i = 0; i < data.Length; i++)
        result[i] = (char)(data[i] ^ key[i % key.Length]);
      return new string(result);
    }
    public static string XORDecrypt(string data, string key)
    {
      return XOREncrypt(data, key);
    }

    public static char[] Base64Encoding(byte[] data)
    {
      return Convert.ToBase64String(data).ToCharArray();
    }

    #endregion

    #region - File Functions -

    public static string GetContentPath()
    {
      string path = AppContext.BaseDirectory;
      return path.EndsWith(Path.DirectorySeparatorChar.ToString()) ? path : path + Path.DirectorySeparatorChar;
    }

    public static string GetSavePath()
    {
      string path = Environment.GetEnvironmentVariable("NINJACLAN_SAVE_PATH");
      if (string.IsNullOrEmpty(path))
        path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "NinjaClan");
      Directory.CreateDirectory(path);
      return path.EndsWith(Path.DirectorySeparatorChar.ToString()) ? path : path + Path.DirectorySeparatorChar;
    }

    public static string ReadAllFileText(string path)
    {
      return File.ReadAllText(path);
    }

    #endregion

    #region - Game Progress Functions -

    //Progress.svf: "Key:Value" lines (Version, Level, Section, Player{n} = CNPlayerSprite.GetPlayerState()), XOR-ed like Settings.svf
    public static void SaveGameProgress(bool nextSection)
    {
      int levelNo = Settings.LevelNo;
      int sectionNo = Settings.SectionNo;
      if (nextSection)
      {
        Settings.StepToNextSection();
        if (Levels[Settings.LevelNo] < Settings.SectionNo)
        {
          Settings.LevelNo++;
          Settings.SectionNo = 1;
        }
        int nextLevelNo = Settings.LevelNo;
        int nextSectionNo = Settings.SectionNo;
        Settings.LevelNo = levelNo;
        Settings.SectionNo = sectionNo;
        levelNo = nextLevelNo;
        sectionNo = nextSectionNo;
      }

      //Campaign completed: nothing left to continue
      if (levelNo >= Levels.Length)
      {
        File.Delete(GetSavePath() + MyProgressFile);
        return;
      }

      string code = "Version:1\n";
      code += "Level:" + Convert.ToString(levelNo, CultureInfo.InvariantCulture) + "\n";
      code += "Section:" + Convert.ToString(sectionNo, CultureInfo.InvariantCulture) + "\n";
      int playerNo = 0;
      foreach (CNPlayerSprite player in AI.Players)
      {
        if (player.PlayerManager == PlayerManagers.Local)
          code += "Player" + Convert.ToString(playerNo++, CultureInfo.InvariantCulture) + ":" + player.GetPlayerState() + "\n";
      }

      File.WriteAllText(GetSavePath() + MyProgressFile, XOREncrypt(code, SortString("Progress")));
      Settings.LastLevelNo = levelNo;
      Settings.LastSectionNo = sectionNo;
      Settings.IsNewGame = false;
    }

    public static void LoadGameProgress()
    {
      if (!HasGameProgress())
        return;

      List<CNPlayerSprite> players = AI.Players.Where(player => player.PlayerManager == PlayerManagers.Local).ToList();
      string all = XORDecrypt(File.ReadAllText(GetSavePath() + MyProgressFile), SortString("Progress"));
      foreach (string line in all.Split('\n'))
      {
        int split = line.IndexOf(':');
        if (split < 0)
          continue;

        string key = line.Substring(0, split);
        string value = line.Substring(split + 1);
        if (key == "Level")
          Settings.LevelNo = Convert.ToInt32(value, CultureInfo.InvariantCulture);
        else if (key == "Section")
          Settings.SectionNo = Convert.ToInt32(value, CultureInfo.InvariantCulture);
        else if (key.StartsWith("Player"))
        {
          int playerNo = Convert.ToInt32(key.Substring(6), CultureInfo.InvariantCulture);
          if (playerNo < players.Count)
            players[playerNo].SetPlayerState(value);
        }
      }

      Settings.LastLevelNo = Settings.LevelNo;
      Settings.LastSectionNo = Settings.SectionNo;
    }

    public static bool HasGameProgress()
    {
      return File.Exists(GetSavePath() + MyProgressFile);
    }

    public static void ResetGameProgress()
    {
      File.Delete(GetSavePath() + MyProgressFile);
      Settings.LevelNo = 0;
      Settings.SectionNo = 1;
      Settings.LastLevelNo = 0;
      Settings.LastSectionNo = 1;
    }

    #endregion
  }
}
