namespace SyteVik
{
    public enum HorseRider
    {
        Soldier
    }
}
