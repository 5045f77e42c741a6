namespace SyteVik
{
	public enum ScrollPointType
	{
		Basic,
		Scroll,
		MiniGame
	}
}
