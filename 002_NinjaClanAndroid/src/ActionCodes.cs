namespace SyteVik
{
	public static class ActionCodes
	{
		public const byte EvilMasterCallEnemies = CNMultiPlayerData.EvilMasterCallNextEnemyWave;
		public const byte EvilMasterLightningHit = CNMultiPlayerData.EvilMasterBoltLightningHit;
		public const byte EvilMasterStartLightningAttack = CNMultiPlayerData.EvilMasterBeginLightningAttack;
		public const byte EvilMasterStartLightningTrail = CNMultiPlayerData.EvilMasterLightningTrail;
		public const byte EvilMasterStartRound = CNMultiPlayerData.EvilMasterEnemyWave;
		public const byte EvilMasterTransport = CNMultiPlayerData.EvilMasterTransportation;
		public const byte State = CNMultiPlayerData.IdleMove;
	}
}
