namespace SyteVik
{
    public static class EnemyEvents
    {
        public const byte EnemyFreeze = CNMultiPlayerData.EnemyHitMove;
    }
}
