namespace SyteVik
{
    public enum AirLayerStates
    {
        None,
        Cloud,
        Rain,
        Fog,
        Normal = None
    }
}
