namespace SyteVik
{
	public static class MultiPlayerData
	{
		public const byte CliffLanded = CNMultiPlayerData.CliffJumpPlayerFinished;
		public const byte RockAvoidPlayerOriginGridX = CNMultiPlayerData.WalkMoveX;
		public const byte RockAvoidPlayerOriginGridY = CNMultiPlayerData.WalkMoveY;
		public const byte RockAvoidPlayerRatioX = CNMultiPlayerData.TumbleMoveX;
		public const byte RockAvoidPlayerRatioY = CNMultiPlayerData.TumbleMoveY;
		public const byte WallCrushPlayerPosition = CNMultiPlayerData.ItemNo;
		public const byte WallCrushPlayerRatioX = CNMultiPlayerData.JumpMoveX;
		public const byte WallCrushPlayerRatioY = CNMultiPlayerData.JumpMoveY;
	}
}
