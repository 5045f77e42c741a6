namespace SyteVik
{
    public static class MPN
    {
        public const byte AttackItemDirection = CNMultiPlayerData.SnakeMoveType;
        public const byte Duration = CNMultiPlayerData.ActionPauseTimer;
        public const byte Hit = CNMultiPlayerData.ActionPause;
        public const byte ItemDirection = CNMultiPlayerData.Direction;
        public const byte ItemPosX = CNMultiPlayerData.TargetX;
        public const byte ItemPosY = CNMultiPlayerData.TargetY;
        public const byte SnakeMove = CNMultiPlayerData.SnakeMove;
    }
}
