namespace SyteVik
{
    public enum EnemyNinjaWalkStates
    {
        Surface,
        Burrow,
        Underground,
        Emerge,
        Ground = Surface
    }
}
