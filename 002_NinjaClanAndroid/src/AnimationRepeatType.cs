namespace SyteVik
{
    public enum AnimationRepeatType
    {
        None,
        Continuous,
        FixedDelay,
        RandomDelay
    }
}
