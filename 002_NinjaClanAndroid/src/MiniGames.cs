namespace SyteVik
{
    public static class MiniGames
    {
        public const byte Completed = CNMultiPlayerData.MiniGameCompleted;
        public const byte WallCrush = CNMultiPlayerData.WallCrushMiniGameCrushAction;
        public const byte WallCrushHit = CNMultiPlayerData.WallCrushMiniGameHitMove;
    }
}
