namespace SyteVik
{
    public static class ParameterCodes
    {
        public const byte AirAttackIsStun = CNMultiPlayerData.FlyOffRatio;
        public const byte CommandNo = CNMultiPlayerData.ItemActionType;
        public const byte EnemyAction = CNMultiPlayerData.ItemAction;
        public const byte EnemyId = CNMultiPlayerData.ItemId;
        public const byte EnemyPositionX = CNMultiPlayerData.TargetX;
        public const byte EnemyPositionY = CNMultiPlayerData.TargetY;
        public const byte HitEnergy = CNMultiPlayerData.Energy;
        public const byte Parameter1 = CNMultiPlayerData.PlayerAction;
        public const byte Parameter2 = CNMultiPlayerData.Energy;
        public const byte Parameter4 = CNMultiPlayerData.HitPlayer;
        public const byte Parameter5 = CNMultiPlayerData.ThrownItemId;
        public const byte PlayerAnimation = CNMultiPlayerData.PlayerAnimation;
        public const byte PlayerScore = CNMultiPlayerData.CurrentScore;
        public const byte ShouldClash = CNMultiPlayerData.HitClash;
        public const byte ThrownItemDirectionX = CNMultiPlayerData.ThrowRatioX;
        public const byte ThrownItemDirectionY = CNMultiPlayerData.ThrowRatioY;
        public const byte ThrownItemHasRope = CNMultiPlayerData.ThrowRope;
        public const byte ThrownItemId = CNMultiPlayerData.ThrownItemId;
    }
}
