namespace SyteVik
{
	public enum EnemyActions
	{
		None,
		Idle,
		Walk,
		Attack,
		JumpAttack,
		Jump,
		Throw,
		Block,
		Hit,
		Fall,
		Tumble,
		Death,
		Alarm,
		HorsePrance,
		Custom1,
		Custom2,
		Custom3,
		Null = None
	}
}
