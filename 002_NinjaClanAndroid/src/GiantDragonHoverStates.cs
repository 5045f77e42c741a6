namespace SyteVik
{
    public enum GiantDragonHoverStates
    {
        None,
        Ground,
        Raising,
        Hover,
        Landing
    }
}
