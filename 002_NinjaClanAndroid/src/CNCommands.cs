namespace SyteVik
{
    public static class CNCommands
    {
        public const byte Command = CNMultiPlayerData.MiniGameActionType;
        public const byte PlayerNo = CNMultiPlayerData.TargetPlayer;
    }
}
