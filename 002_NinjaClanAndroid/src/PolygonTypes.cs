namespace SyteVik
{
    public enum PolygonTypes
    {
        Border,
        Platform,
        JumpOver,
        EndBossBorder,
        Enemy,
        Custom1
    }
}
