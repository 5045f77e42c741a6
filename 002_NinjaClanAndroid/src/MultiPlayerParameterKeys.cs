namespace SyteVik
{
    public static class MultiPlayerParameterKeys
    {
        public const byte Attack = CNMultiPlayerData.Energy;
        public const byte CasterNo = CNMultiPlayerData.TargetPlayer;
        public const byte EventCode = CNMultiPlayerData.ItemActionType;
        public const byte ItemID = CNMultiPlayerData.ItemId;
        public const byte MessageNo = CNMultiPlayerData.MessageNo;
        public const byte Score = CNMultiPlayerData.CurrentScore;
    }
}
