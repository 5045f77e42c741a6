namespace SyteVik
{
	public enum MobileOfferTypes
	{
		PowerGem,
		SpecialAttack,
		ThrowItem,
		ExtraLife
	}
}
