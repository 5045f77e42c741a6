namespace SyteVik
{
    public enum CliffJumpState
    {
        None,
        Jump,
        JumpFall,
        FreeFall
    }
}
