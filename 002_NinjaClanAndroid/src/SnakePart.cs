namespace SyteVik
{
	public enum SnakePart
	{
		Head,
		Main,
		Medium,
		Small,
		Tail
	}
}
