namespace SyteVik
{
    public enum ScrollPointState
    {
        Scrolling,
        InPoint,
        Paused,
        StartedForAI
    }
}
