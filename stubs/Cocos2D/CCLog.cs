// Stand-in for Cocos2D-XNA's CCLog. Output is where the stand-in writes what a player would see
// ("Scene: ...", "Label: ..."); tests may replace it to capture or silence it.
using System;

namespace Cocos2D
{
	public static class CCLog
	{
		public static Action<string> Output = Console.WriteLine;

		public static void Log(string message) { Write(message); }

		internal static void Write(string line)
		{
			Action<string> output = Output;
			if (output != null)
			{
				output(line);
			}
		}
	}
}
