namespace SyteVik
{
	public enum GameType
	{
		Main = 0,
		RockAvoid = 1,
		WallCrush = 2,
		BridgeRunner = 3,
		FlappyDragon = 4,
		CliffJump = 5,
		DojoFight = 6,
		WallJump = 7,
		LevelEndBossFight = 8,
		None = -1
	}
}
