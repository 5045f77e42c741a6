namespace SyteVik
{
    public enum AttackType
    {
        Light,
        Heavy,
        PUNCH = Light,
        KICK = Heavy
    }
}
