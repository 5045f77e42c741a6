/*
 * Loads localized text: Initialize picks a language from the UI culture when no settings file
 * exists yet, then LoadSentences decrypts that language's sentence and credits files. Each
 * sentence line is mapped onto a SentenceDefinitions value. FileExtension chooses the font file
 * suffix for the current language.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace SyteVik
{
  public class Translation
  {
    #region - Variables -

    private static string[] PCreditsText = null;
    private static Dictionary<SentenceDefinitions, string> PSentences = new Dictionary<SentenceDefinitions, string>();

    public static string[] CreditsText { get { return PCreditsText; } }
    public static Dictionary<SentenceDefinitions, string> Sentences { get { return PSentences; } }

    #endregion

    #region - Properties -

    public static string FileExtension
    {
      get
      {
        // Languages declared after Turkish in the enum get their own "_" + name + ".fnt" file; the
        // others share ".fnt".
        if (Settings.Language > Languages.Turkish)
          return "_" + Enum.GetName(typeof(Languages), Settings.Language) + ".fnt";

        return ".fnt";
      }
    }

    #endregion

    #region - Functions -

    public static void Initialize()
    {
      //select language according to local culture info if we didn't earlier save from option
      if (!File.Exists(General.GetSavePath() + "Settings.svf"))
      {
        CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentUICulture;

        // Matches a language prefix with its hyphen, as in "de-DE"; with no match,
        // Settings.Language stays as it is.
        if (ci.Name.Contains("de-")) Settings.Language = Languages.German;
        else if (ci.Name.Contains("fr-")) Settings.Language = Languages.French;
        else if (ci.Name.Contains("it-")) Settings.Language = Languages.Italian;
        else if (ci.Name.Contains("es-")) Settings.Language = Languages.Spanish;
        else if (ci.Name.Contains("pt-")) Settings.Language = Languages.Portuguese;
        else if (ci.Name.Contains("tr-")) Settings.Language = Languages.Turkish;
        else if (ci.Name.Contains("ja-")) Settings.Language = Languages.Japanese;
        else if (ci.Name.Contains("zh-")) Settings.Language = Languages.Chinese;
        else if (ci.Name.Contains("ru-")) Settings.Language = Languages.Russian;
        else if (ci.Name.Contains("ko-")) Settings.Language = Languages.Korean;
      }

      LoadSentences(Settings.Language);
    }
    public static void LoadSentences(Languages language)
    {
      PSentences.Clear();

      // Also sets Settings.Language, so calling this directly switches the game's language.
      Settings.Language = language;
      string langName = Enum.GetName(typeof(Languages), language);

      // The key is derived from the language name; splitting on the newline characters with
      // RemoveEmptyEntries drops blank lines.
      string[] sentences = General.XORDecrypt(General.ReadAllFileText(General.GetContentPath() + "Content/Translation/" + langName + ".lan"), General.SortString(langName)).Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

      Array values = Enum.GetValues(typeof(SentenceDefinitions));
      // Line i maps to the i-th SentenceDefinitions value in declaration order, so the file needs
      // at least one line per value; escaped "\n" becomes a real newline and '\r' is removed.
      for (int i = 0; i < values.Length; i++)
        PSentences.Add((SentenceDefinitions)values.GetValue(i), sentences[i].Replace(@"\n", "\n").Replace("\r", String.Empty));

      string fileName = langName + "Credits";
      // Unlike the sentence list, the credits keep their empty entries.
      PCreditsText = General.XORDecrypt(General.ReadAllFileText(General.GetContentPath() + "Content/Translation/" + fileName + ".lan"), General.SortString(fileName)).Split(Environment.NewLine.ToCharArray());
    }

    #endregion
  }
}
