namespace SyteVik
{
    public enum CliffJumpState
    {
        Jump,
        None,
        JumpFall,
        FreeFall
    }
}
