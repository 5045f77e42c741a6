using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using SyteVik;
using Xunit;

namespace Tests.Game
{
	public class TranslationTests
	{
		// A first start (no Settings.svf) under each system language that Translation.Initialize picks
		[Fact]
		public void EachSystemLanguageLoadsALineForEverySentenceAndTheCredits()
		{
			var languages = new (string Culture, Languages Language, string Yes)[]
			{
				("de-DE", Languages.German, "Ja"), ("fr-FR", Languages.French, "Oui"), ("it-IT", Languages.Italian, "Sì"),
				("es-ES", Languages.Spanish, "Sí"), ("pt-BR", Languages.Portuguese, "Sim"), ("tr-TR", Languages.Turkish, "Evet"),
				("ja-JP", Languages.Japanese, "はい"), ("zh-CN", Languages.Chinese, "是"), ("ru-RU", Languages.Russian, "Да"),
				("ko-KR", Languages.Korean, "예")
			};
			Translation.LoadSentences(Languages.English);
			var english = Translation.Sentences.ToDictionary(pair => pair.Key, pair => pair.Value);
			string[] englishCredits = Translation.CreditsText;

			string savePath = Environment.GetEnvironmentVariable("NINJACLAN_SAVE_PATH");
			CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;
			try
			{
				Environment.SetEnvironmentVariable("NINJACLAN_SAVE_PATH", Path.Combine(Path.GetTempPath(), "NinjaClanTests", Guid.NewGuid().ToString("N")));
				foreach ((string culture, Languages language, string yes) in languages)
				{
					Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
					Translation.Initialize();

					Assert.Equal(language, Settings.Language);
					Assert.Equal(yes, Translation.Sentences[SentenceDefinitions.Yes]);
					foreach (SentenceDefinitions sentence in Enum.GetValues(typeof(SentenceDefinitions)))
					{
						string text = Translation.Sentences[sentence];
						Assert.True(text.Trim().Length > 0 && !text.Any(c => char.IsControl(c) && c != '\n'), $"{language} {sentence}: {text}");
						Assert.Equal(english[sentence].Count(c => c == '\n'), text.Count(c => c == '\n'));
						Assert.Equal(english[sentence].Contains('#'), text.Contains('#'));
					}

					Assert.Equal(englishCredits.Select(line => line.Length == 0), Translation.CreditsText.Select(line => line.Length == 0));
					Assert.Equal("NINJA CLAN", Translation.CreditsText[0]);
					Assert.DoesNotContain(Translation.CreditsText, line => line.Any(c => char.IsControl(c)));
				}
			}
			finally
			{
				Thread.CurrentThread.CurrentUICulture = uiCulture;
				Environment.SetEnvironmentVariable("NINJACLAN_SAVE_PATH", savePath);
				Translation.LoadSentences(Languages.English);
			}
		}
	}
}
