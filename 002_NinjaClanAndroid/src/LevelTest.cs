namespace SyteVik
{
    public class LevelTest
    {
        public static bool IsTesting = false;
#if XBOX_TEST || DROID_TEST
        public static bool IsMiniGameTesting = false;
#else
        public static bool IsMiniGameTesting = false;
#endif
        public static bool ControlPlayersByAI = false;
        public static int PlayerCount = 1;
        public static int ScrollPointNo = 0;
    }
}
