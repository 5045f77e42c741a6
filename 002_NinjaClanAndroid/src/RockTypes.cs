namespace SyteVik
{
    public enum RockTypes
    {
        Ground,
        Cave,
        Regular = Ground
    }
}
