namespace SyteVik
{
    public static class ItemMultiPlayerEventCode
    {
        public const byte PlayerHit = CNMultiPlayerData.ThrownItemHitMove;
        public const byte Shoot = CNMultiPlayerData.ThrowMove;
    }
}
