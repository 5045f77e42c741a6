namespace SyteVik
{
    public enum WallJumpState
    {
        Run,
        Jump
    }
}
