namespace SyteVik
{
	public enum PlayerActions
	{
		None,
		Idle,
		Walk,
		Attack,
		AirAttack,
		JumpAttack,
		SpecialAttack,
		Jump,
		Block,
		Throw,
		Shuriken,
		Hit,
		Fall,
		Tumble,
		Collect,
		Death,
		ShowOff1,
		ShowOff2,
		ShowOff3
	}
}
