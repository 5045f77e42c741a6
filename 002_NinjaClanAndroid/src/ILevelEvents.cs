namespace SyteVik
{
    /// <summary>
    /// Level events CNLevel raises (RaiseLevelEvent) to its listeners, one method per LevelEventsMethods member.
    /// </summary>
    public interface ILevelEvents
    {
        void EntryCompleted();
        void BeforeScrollPoint();
        void LevelCompleted();
        void DemoCompleted();
        void MiniGameStarted();
        void MiniGameCompleted();
        void GameOverShown();
    }
}
