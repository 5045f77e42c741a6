namespace SyteVik
{
    public static class OtherGameEvents
    {
        public const byte CreateCollectibleItem = CNMultiPlayerData.CreateCollectible;
        public const byte DropCaveRock = CNMultiPlayerData.LevelCaveRockFallingArea;
        public const byte DropDistanceRock = CNMultiPlayerData.LevelDistantRockFallingArea;
    }
}
