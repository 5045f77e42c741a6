namespace SyteVik
{
    public static class MultiplayerInstructions
    {
        public const byte EnemyRemoteAction = CNMultiPlayerData.IdleMove;
    }
}
