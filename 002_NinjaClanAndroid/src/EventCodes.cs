namespace SyteVik
{
    public static class EventCodes
    {
        public const byte UpdatePlayerAttacks = CNMultiPlayerData.HitMove;
        public const byte UpdateThrownItem = CNMultiPlayerData.ThrownItemHitMove;
    }
}
