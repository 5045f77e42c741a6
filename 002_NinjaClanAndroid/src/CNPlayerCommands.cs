namespace SyteVik
{
    public static class CNPlayerCommands
    {
        public const byte DragonFlyByAttack = CNMultiPlayerData.GiantDragonPrepareFlyByAttack;
        public const byte DragonFlyByAttack2 = CNMultiPlayerData.GiantDragonFlyByAttack;
        public const byte DragonHoverState = CNMultiPlayerData.GiantDragonChangeHoverState;
    }
}
