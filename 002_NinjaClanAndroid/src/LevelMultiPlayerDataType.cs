namespace SyteVik
{
    public static class LevelMultiPlayerDataType
    {
        public const byte Cave2_FallCaveRockIntoPlayArea = CNMultiPlayerData.LevelCaveRockFallingArea;
    }
}
