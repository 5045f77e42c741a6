namespace SyteVik
{
    public static class ParameterCode
    {
        public const byte Boolean = CNMultiPlayerData.ShowSmoke;
        public const byte Energy = CNMultiPlayerData.Energy;
        public const byte EventType = CNMultiPlayerData.LevelActionType;
        public const byte ItemId = CNMultiPlayerData.ItemId;
        public const byte LifeCount = CNMultiPlayerData.CurrentLife;
        public const byte MessageNo = CNMultiPlayerData.MessageNo;
        public const byte PlayerEnergy = CNMultiPlayerData.CurrentEnergy;
        public const byte PlayerNo = CNMultiPlayerData.HitPlayer;
        public const byte RockFallDistance = CNMultiPlayerData.DirectionMove;
        public const byte ShouldFall = CNMultiPlayerData.HitFallDown;
        public const byte X = CNMultiPlayerData.PositionX;
        public const byte Y = CNMultiPlayerData.PositionY;
        public const byte float11 = CNMultiPlayerData.Duration;
        public const byte float4 = CNMultiPlayerData.Delay;
        public const byte int16 = CNMultiPlayerData.CollectibleValue;
        public const byte int5 = CNMultiPlayerData.ItemId;
    }
}
