using Microsoft.Xna.Framework;
using System.Diagnostics;

namespace SyteVik
{
	public class MultiPlayerTest
	{
		public static bool IsTesting = false;
#if XBOX_TEST
        public static bool ControlSecondaryPlayerByAI = false;
#else
        public static bool ControlSecondaryPlayerByAI = false;
#endif

		public static PlayerIndex GetControllerIndex()
		{
			bool debugging = Debugger.IsAttached;

			for(int p = 0; p < 4; p++)
			{
				PlayerIndex player = (PlayerIndex)p;
				if(General.IsGamePadConnected(player))
				{
					if(debugging)
						debugging = false;
					else
						return player;
				}
			}
			return PlayerIndex.Four;
		}
	}
}
