namespace SyteVik
{
	public enum InGameMenuItems
	{
		PauseMenu,
		ExitGameMenu,
		GameOverMenu,
		ControllerDisconnectMenu,
		NetworkDisconnectMenu,
		PlayerDisconnectMenu
	}
}
