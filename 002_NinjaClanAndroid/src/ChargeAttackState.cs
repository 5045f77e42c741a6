namespace SyteVik
{
    public enum ChargeAttackState
    {
        None,
        Charging,
        Active,
        Cancel
    }
}
