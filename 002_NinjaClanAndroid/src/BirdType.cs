namespace SyteVik
{
    public enum BirdType
    {
        Crow,
        Seagull,
        Pigeon
    }
}
