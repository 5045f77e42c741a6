namespace SyteVik
{
    public enum PortraitAnimations
    {
        Default,
        Blink,
        Attack,
        Hit
    }
}
