namespace SyteVik
{
    public static class MultiPlayerMiniGameData
    {
        public const byte Command = CNMultiPlayerData.MiniGameActionType;
        public const byte IsLeft = CNMultiPlayerData.Direction;
        public const byte PlayerNo = CNMultiPlayerData.TargetPlayer;
        public const byte TagNo = CNMultiPlayerData.ItemNo;
        public const byte XCoordinate = CNMultiPlayerData.WallJumpItem;
        public const byte XPosition = CNMultiPlayerData.TargetX;
        public const byte YCoordinate = CNMultiPlayerData.TargetY;
        public const byte YPosition = CNMultiPlayerData.TargetY;
    }
}
