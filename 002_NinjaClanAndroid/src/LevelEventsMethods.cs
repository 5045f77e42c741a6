namespace SyteVik
{
    public enum LevelEventsMethods
    {
        EntryCompleted,
        BeforeScrollPoint,
        LevelCompleted,
        DemoCompleted,
        MiniGameStarted,
        MiniGameCompleted,
        GameOverShown
    }
}
