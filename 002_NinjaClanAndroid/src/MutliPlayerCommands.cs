namespace SyteVik
{
    public static class MutliPlayerCommands
    {
        public const byte BossDeathAnimation = CNMultiPlayerData.LevelBossDeath;
        public const byte BossDetectCollectible = CNMultiPlayerData.CreateBarrelCollectible;
        public const byte BossDetectedDeathAnimation = CNMultiPlayerData.LevelBossAfterDeath;
        public const byte BossThrownItemHitPlayer = CNMultiPlayerData.ThrownItemHitMove;
    }
}
