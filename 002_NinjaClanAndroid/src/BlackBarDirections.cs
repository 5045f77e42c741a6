namespace SyteVik
{
	public enum BlackBarDirections
	{
		Horizontal,
		Vertical
	}
}
