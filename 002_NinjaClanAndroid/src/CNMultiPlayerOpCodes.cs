namespace SyteVik
{
	public static class CNMultiPlayerOpCodes
	{
		public const byte ScrollPoint = CNMultiPlayerData.ProcessScrollPosition;
	}
}
