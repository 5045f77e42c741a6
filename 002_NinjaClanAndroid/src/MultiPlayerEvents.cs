namespace SyteVik
{
    public static class MultiPlayerEvents
    {
        public const byte AttackPlayer = CNMultiPlayerData.AttackMove;
        public const byte BlockPlayer = CNMultiPlayerData.BlockMove;
        public const byte ChargeAttackPlayer = CNMultiPlayerData.ChargeAttackStart;
        public const byte CustomEventForGameType = CNMultiPlayerData.WallJumpJump;
        public const byte FlapDragon = CNMultiPlayerData.FlappyDragonFlapMove;
        public const byte IsGameOver = CNMultiPlayerData.MiniGameCompleted;
        public const byte JumpPlayer = CNMultiPlayerData.JumpMove;
        public const byte StartChargeAttackCharge = CNMultiPlayerData.ChargeAttackUpdate;
        public const byte ThrowItem = CNMultiPlayerData.ThrowMove;
        public const byte WaitingUserInputToContinue = CNMultiPlayerData.ContinueGameResponse;
    }
}
