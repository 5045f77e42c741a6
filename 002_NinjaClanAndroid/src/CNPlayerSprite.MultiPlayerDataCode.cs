namespace SyteVik
{
	public partial class CNPlayerSprite
	{
		public new static class MultiPlayerDataCode
		{
			public const byte ActionPauseTimer = CNMultiPlayerData.ActionPauseTimer;
			public const byte IdleAnimation = CNMultiPlayerData.IdleAnimation;
			public const byte IdleRunTimes = CNMultiPlayerData.IdleAnimationRunTimes;
			public const byte NextActionCounter = CNMultiPlayerData.NextActionCounter;
			public const byte PauseTimerUpdated = CNMultiPlayerData.ActionPause;
			public const byte PlayerEnergy = CNMultiPlayerData.CurrentEnergy;
			public const byte PlayerLife = CNMultiPlayerData.CurrentLife;
		}
	}
}
