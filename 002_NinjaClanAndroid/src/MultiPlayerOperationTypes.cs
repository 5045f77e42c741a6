namespace SyteVik
{
    public static class MultiPlayerOperationTypes
    {
        public const byte ItemEventMessage = CNMultiPlayerData.ItemAction;
    }
}
