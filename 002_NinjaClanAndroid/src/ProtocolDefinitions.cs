namespace SyteVik
{
	public static class ProtocolDefinitions
	{
		public const byte EnemyCallFunnction = CNMultiPlayerData.ItemDeath;
	}
}
