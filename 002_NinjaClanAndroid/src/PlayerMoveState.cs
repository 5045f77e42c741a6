namespace SyteVik
{
	public enum PlayerMoveState
	{
		Walk,
		BeginRun,
		Running,
		StopRun
	}
}
