namespace SyteVik
{
    public enum AttackButtons
    {
        ButtonA = 1
    }
}
