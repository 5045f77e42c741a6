namespace SyteVik
{
    public enum Difficulties
    {
        Easy,
        Normal,
        Hard
    }
}
