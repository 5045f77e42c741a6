namespace SyteVik
{
    public enum SnakeMoveType
    {
        UnderGround,
        BurrowOut,
        Crawl,
        BurrowIn,
        PrepareSpikeAttack,
        RunningSpikeAttack,
        PostSpikeAttack
    }
}
