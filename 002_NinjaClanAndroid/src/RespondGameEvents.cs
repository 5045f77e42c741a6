namespace SyteVik
{
    public static class RespondGameEvents
    {
        public const byte OtherGameEvents = CNMultiPlayerData.LevelAction;
    }
}
