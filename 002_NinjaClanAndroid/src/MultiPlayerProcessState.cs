namespace SyteVik
{
    public enum MultiPlayerProcessState
    {
        NotProcessed,
        Processed,
        Discarded,
        BlocksMultiplayerExecution
    }
}
