namespace SyteVik
{
  public static class NetworkMessages
  {
    public const byte MultiPlayerAttackPlayer = CNMultiPlayerData.AttackMove;
    public const byte MultiPlayerBlockPlayer = CNMultiPlayerData.BlockMove;
    public const byte MultiPlayerChargeAttack = CNMultiPlayerData.ChargeAttackUpdate;
    public const byte MultiPlayerCliffJump = CNMultiPlayerData.CliffJumpJump;
    public const byte MultiPlayerEndEnemyDeathAnimation = CNMultiPlayerData.ContinueGameResponse;
    public const byte MultiPlayerEnemyHitByAttack = CNMultiPlayerData.HitMove;
    public const byte MultiPlayerEnemyHitByThrowItem = CNMultiPlayerData.ThrownItemHitMove;
    public const byte MultiPlayerFlyingFlapDragon = CNMultiPlayerData.FlappyDragonFlapMove;
    public const byte MultiPlayerGetItemPlayer = CNMultiPlayerData.EnterExitShop;
    public const byte MultiPlayerJumpPlayer = CNMultiPlayerData.JumpMove;
    public const byte MultiPlayerMovingAttackPlayer = CNMultiPlayerData.ThrowMove;
    public const byte MultiPlayerPlayerHit = CNMultiPlayerData.ItemDeath;
    public const byte MultiPlayerPlayerMove = CNMultiPlayerData.WalkMove;
    public const byte MultiPlayerPlayerRiseMove = CNMultiPlayerData.CliffJumpPlayerMove;
    public const byte MultiPlayerPlayerTumble = CNMultiPlayerData.TumbleMove;
    public const byte MultiPlayerRockAvoidMove = CNMultiPlayerData.RockAvoidMiniGameTumbleMove;
    public const byte MultiPlayerShowMiniGameBridgeRunnerPlayerSlide = CNMultiPlayerData.BridgeRunnerSlideUpdate;
    public const byte MultiPlayerShowSpecialAttackEnded = CNMultiPlayerData.CreateSpecialAttack;
    public const byte MultiPlayerSpecialAttack = CNMultiPlayerData.SpecialAttackStart;
    public const byte MultiPlayerSpecialAttackEnemyCollision = CNMultiPlayerData.SpecialAttackHitMove;
    public const byte MultiPlayerStopChargeAttack = CNMultiPlayerData.ChargeAttackStart;
    public const byte MultiPlayerWallCrushMove = CNMultiPlayerData.WallCrushMiniGameJumpMove;
    public const byte MultiPlayerWallJump = CNMultiPlayerData.WallJumpJump;
  }
}
