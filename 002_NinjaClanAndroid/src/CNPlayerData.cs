namespace SyteVik
{
    public static class CNPlayerData
    {
        public const byte CommandAction = CNMultiPlayerData.ItemActionType;
        public const byte DragonHoverState = CNMultiPlayerData.GiantDragonHoverState;
        public const byte ItemAttackCount = CNMultiPlayerData.AttackNo;
        public const byte PlayerHorizontalPosition = CNMultiPlayerData.TargetX;
    }
}
