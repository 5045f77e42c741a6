namespace SyteVik
{
    public static class PhotonEventCodes
    {
        public const byte MultiPlayerMessage = CNMultiPlayerData.MiniGameAction;
    }
}
