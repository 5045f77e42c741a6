namespace SyteVik
{
    public enum CollectibleTypes
    {
        None,
        Score,
        Magic,
        Energy,
        Life,
        Weapon
    }
}
