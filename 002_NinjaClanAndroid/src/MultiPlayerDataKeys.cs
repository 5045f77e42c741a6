namespace SyteVik
{
	public static class MultiPlayerDataKeys
	{
		public const byte AIValue0 = CNMultiPlayerData.RockAvoidMiniGameRoadDataX;
		public const byte AIValue1 = CNMultiPlayerData.RockAvoidMiniGameRoadDataY;
		public const byte AIValue2 = CNMultiPlayerData.RockAvoidMiniGameDirectionDataX;
		public const byte AIValue3 = CNMultiPlayerData.RockAvoidMiniGameDirectionDataY;
		public const byte EventType = CNMultiPlayerData.MiniGameActionType;
		public const byte ItemId = CNMultiPlayerData.ItemId;
		public const byte MessageNo = CNMultiPlayerData.MessageNo;
		public const byte MultiPlayerEventCode = CNMultiPlayerData.ItemActionType;
		public const byte NextAttack = CNMultiPlayerData.RockAvoidMiniGameRollAction;
		public const byte PlayerId = CNMultiPlayerData.HitPlayer;
		public const byte PostGamePlay = CNMultiPlayerData.MiniGameCompleted;
		public const byte ShootDirectionX = CNMultiPlayerData.ThrowRatioX;
		public const byte ShootDirectionY = CNMultiPlayerData.ThrowRatioY;
		public const byte ThrownItemHitStrength = CNMultiPlayerData.Energy;
		public const byte ThrownItemHitType = CNMultiPlayerData.PlayerAction;
		public const byte ThrownItemId = CNMultiPlayerData.ThrownItemId;
	}
}
