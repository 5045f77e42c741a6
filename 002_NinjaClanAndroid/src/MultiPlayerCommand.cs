namespace SyteVik
{
	public static class MultiPlayerCommand
	{
		public const byte RockAvoidPlayerMove = CNMultiPlayerData.RockAvoidMiniGameTumbleMove;
		public const byte WallCrushPlayerJump = CNMultiPlayerData.WallCrushMiniGameJumpMove;
	}
}
