namespace SyteVik
{
    public static class PlayerEvents
    {
        public const byte PlayerAttackEnemy = CNMultiPlayerData.HitPlayer;
    }
}
