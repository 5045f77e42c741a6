// Stand-in for Cocos2D-XNA's CCUserDefault: key/value settings, kept in memory.
using System.Collections.Generic;

namespace Cocos2D
{
	public class CCUserDefault
	{
		private static CCUserDefault PSharedUserDefault;
		private readonly Dictionary<string, int> MyIntegers = new Dictionary<string, int>();

		public static CCUserDefault SharedUserDefault { get { return PSharedUserDefault ?? (PSharedUserDefault = new CCUserDefault()); } }
		public int GetIntegerForKey(string key) { return GetIntegerForKey(key, 0); }

		public int GetIntegerForKey(string key, int defaultValue)
		{
			int value;
			return MyIntegers.TryGetValue(key, out value) ? value : defaultValue;
		}

		public void SetIntegerForKey(string key, int value) { MyIntegers[key] = value; }

		public void Flush() { }
	}
}
