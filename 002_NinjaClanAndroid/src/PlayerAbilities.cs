namespace SyteVik
{
    public enum PlayerAbilities
    {
        Strength,
        Speed,
        Charge,
        Endurance,
        Special
    }
}
