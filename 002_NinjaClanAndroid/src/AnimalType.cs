namespace SyteVik
{
	public enum AnimalType
	{
		Deer,
		Rabbit
	}
}
