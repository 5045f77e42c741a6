namespace SyteVik
{
    public enum GalleyMasterPatrolDirections
    {
        Horizontal,
        Vertical
    }
}
