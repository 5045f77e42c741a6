namespace SyteVik
{
    public enum SnakeMoveType
    {
        BurrowOut,
        Crawl,
        BurrowIn,
        UnderGround,
        PrepareSpikeAttack,
        RunningSpikeAttack,
        PostSpikeAttack
    }
}
