namespace SyteVik
{
    public static class MultiplayerAttributes
    {
        public const byte ActionPauseTimer = CNMultiPlayerData.ActionPauseTimer;
        public const byte IdleAnimation = CNMultiPlayerData.IdleAnimation;
        public const byte IdleRunTimes = CNMultiPlayerData.IdleAnimationRunTimes;
    }
}
