namespace SyteVik
{
    public static class PlayerMultiPlayerEventCode
    {
        public const byte Item = CNMultiPlayerData.ItemAction;
    }
}
