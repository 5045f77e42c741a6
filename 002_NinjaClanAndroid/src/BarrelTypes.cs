namespace SyteVik
{
    public enum BarrelTypes
    {
        Normal,
        Interior,
        Regular = Normal
    }
}
