namespace SyteVik
{
    public enum PlayerTypes
    {
        Ninja = 0,
        Reina = 1,
        Daiki = 2,
        Tarou = 3,
        Kurumi = Ninja,
        Samurai = Tarou
    }
}
