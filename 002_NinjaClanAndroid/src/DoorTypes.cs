namespace SyteVik
{
    public enum DoorTypes
    {
        MansionSingle_Exterior,
        MansionSingle_Dark,
        MansionSingle_Light,
        MansionDouble_Exterior,
        MansionDouble_Dark,
        MansionDouble_Light
    }
}
