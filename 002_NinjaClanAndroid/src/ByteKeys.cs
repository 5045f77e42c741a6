namespace SyteVik
{
  public static class ByteKeys
  {
    public const byte Action = CNMultiPlayerData.CurrentAction;
    public const byte Attack1 = CNMultiPlayerData.RecentAttack0;
    public const byte Attack2 = CNMultiPlayerData.RecentAttack1;
    public const byte Attack3 = CNMultiPlayerData.RecentAttack2;
    public const byte AttackEnergy = CNMultiPlayerData.Energy;
    public const byte AttackId = CNMultiPlayerData.ThrowItemCount;
    public const byte AttackType = CNMultiPlayerData.AttackType;
    public const byte ChargeAttackState = CNMultiPlayerData.ChargeAttackState;
    public const byte CurrentScore = CNMultiPlayerData.CurrentScore;
    public const byte Direction = CNMultiPlayerData.Direction;
    public const byte DirectionX = CNMultiPlayerData.WalkMoveX;
    public const byte DirectionY = CNMultiPlayerData.WalkMoveY;
    public const byte EnemyAction = CNMultiPlayerData.ItemAction;
    public const byte EnemyId = CNMultiPlayerData.ItemId;
    public const byte FlyOffRatio = CNMultiPlayerData.FlyOffRatio;
    public const byte HandleDeath = CNMultiPlayerData.ContinueGameAnswer;
    public const byte ItemId = CNMultiPlayerData.ItemNo;
    public const byte ItemType = CNMultiPlayerData.ThrownItemId;
    public const byte MeterState = CNMultiPlayerData.ChargeMeterState;
    public const byte MoveRatioX = CNMultiPlayerData.AttackMoveX;
    public const byte MoveRatioY = CNMultiPlayerData.AttackMoveY;
    public const byte MoveState = CNMultiPlayerData.RunMoveState;
    public const byte MovingItemMoving = CNMultiPlayerData.ThrowRope;
    public const byte MovingItemPositionX = CNMultiPlayerData.ThrowRatioX;
    public const byte MovingItemPositionY = CNMultiPlayerData.ThrowRatioY;
    public const byte NextAttack = CNMultiPlayerData.AttackNo;
    public const byte No = CNMultiPlayerData.MessageNo;
    public const byte PlayerAnimation = CNMultiPlayerData.PlayerAnimation;
    public const byte PlayerHit = CNMultiPlayerData.CliffJumpPlayerHit;
    public const byte PlayerSlide = CNMultiPlayerData.PlayerAction;
    public const byte PositionX = CNMultiPlayerData.PositionX;
    public const byte PositionY = CNMultiPlayerData.PositionY;
    public const byte PrevPositionX = CNMultiPlayerData.JumpMoveX;
    public const byte PrevPositionY = CNMultiPlayerData.JumpMoveY;
    public const byte PurchaseData = CNMultiPlayerData.ShopData;
    public const byte StarCloud = CNMultiPlayerData.ItemNo;
    public const byte TargetPositionX = CNMultiPlayerData.TargetX;
    public const byte TargetPositionY = CNMultiPlayerData.TargetY;
    public const byte TimerHitTest = CNMultiPlayerData.HitClash;
    public const byte TumbleDirectionX = CNMultiPlayerData.TumbleMoveX;
    public const byte TumbleDirectionY = CNMultiPlayerData.TumbleMoveY;
  }
}
