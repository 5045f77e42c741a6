namespace SyteVik
{
	public enum RewardedAdLocations
	{
		Shop,
		ResultsScreen,
		GameOverScreen,
		GameOver = GameOverScreen
	}
}
