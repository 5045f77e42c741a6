namespace SyteVik
{
	public enum ScrollPointAdjustmentDirection
	{
		None,
		Up,
		Down,
		Left,
		Right
	}
}
