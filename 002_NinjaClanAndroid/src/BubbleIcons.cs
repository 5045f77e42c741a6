namespace SyteVik
{
    public enum BubbleIcons
    {
        Skull,
        Sleep,
        Sleep1,
        Sleep2,
        Angry,
        Bored1,
        Bored2,
        Cake,
        YingYang,
        Exclamation,
        Question
    }
}
