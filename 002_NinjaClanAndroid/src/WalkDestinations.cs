namespace SyteVik
{
    public enum WalkDestinations
    {
        None,
        Direct,
        Close,
        Away,
        Rotate
    }
}
