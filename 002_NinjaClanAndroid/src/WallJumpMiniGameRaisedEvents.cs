namespace SyteVik
{
    public static class WallJumpMiniGameRaisedEvents
    {
        public const byte CreateObstacle = CNMultiPlayerData.WallJumpItem;
        public const byte PlayerHit = CNMultiPlayerData.WallJumpPlayerHit;
        public const byte ShieldCollect = CNMultiPlayerData.WallJumpShieldCollect;
    }
}
