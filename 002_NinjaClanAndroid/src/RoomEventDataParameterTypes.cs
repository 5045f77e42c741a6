namespace SyteVik
{
    public static class RoomEventDataParameterTypes
    {
        public const byte EnemyItemAttackItemRef = CNMultiPlayerData.ThrownItemId;
        public const byte EventType = CNMultiPlayerData.ItemActionType;
        public const byte TargetPlayerAction = CNMultiPlayerData.PlayerAction;
        public const byte TargetPlayerRef = CNMultiPlayerData.HitPlayer;
        public const byte TargetPlayerState = CNMultiPlayerData.Energy;
        public const byte TargetPositionX = CNMultiPlayerData.TargetX;
        public const byte TargetPositionY = CNMultiPlayerData.TargetY;
    }
}
