// Stand-in for MonoGame's Android MessageBox (an Android dialog): writes it to standard output, reads the answer from the console.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.Input
{
	public static class MessageBox
	{
		// Answers in place of the console when set (title, text, buttons -> 0-based button index or null).
		public static Func<string, string, IList<string>, int?> Answer;

		public static Task<int?> Show(string title, string description, IEnumerable<string> buttons)
		{
			List<string> MyButtons = buttons.ToList();
			Console.WriteLine("[" + title + "] " + description);
			for (int MyIndex = 0; MyIndex < MyButtons.Count; MyIndex++)
				Console.WriteLine("  " + MyIndex + ": " + MyButtons[MyIndex]);
			Func<string, string, IList<string>, int?> MyAnswer = Answer;
			return Task.Run(() => MyAnswer != null ? MyAnswer(title, description, MyButtons) : ReadAnswer(MyButtons.Count));
		}

		static int? ReadAnswer(int count)
		{
			if (Console.IsInputRedirected)
				return null;
			string MyLine = Console.ReadLine();
			return int.TryParse(MyLine?.Trim(), out int MyChoice) && MyChoice >= 0 && MyChoice < count ? MyChoice : (int?)null;
		}
	}
}
