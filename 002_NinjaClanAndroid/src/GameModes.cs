namespace SyteVik
{
	public enum GameModes
	{
		LocalCampaign = 0,
		LocalMultiplayer = 1,
		OnlineCampaign = 2,
		OnlineMiniGame = 3,
		Campaign = LocalCampaign,
		MiniGame = LocalMultiplayer,
		Unlimited = LocalMultiplayer,
		MultiPlayer = OnlineCampaign,
		MultiPlayerLocal = OnlineCampaign,
		BlueToothSingle = OnlineCampaign,
		LocalTeams = OnlineCampaign,
		Coop = OnlineCampaign
	}
}
