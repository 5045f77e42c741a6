namespace SyteVik
{
	public enum ThrowItems
	{
		Shuriken,
		Knife
	}
}
