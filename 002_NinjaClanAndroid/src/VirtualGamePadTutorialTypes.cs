namespace SyteVik
{
	public enum VirtualGamePadTutorialTypes
	{
		LeftThumbMove,
		LeftThumbTap2,
		RightThumbTap,
		WalkScreenLeft,
		WalkScreenRight,
		AttackToEnemy
	}
}
