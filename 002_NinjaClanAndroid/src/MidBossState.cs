namespace SyteVik
{
    public enum MidBossState
    {
        InGame,
        EntranceAnimation,
        Boss
    }
}
