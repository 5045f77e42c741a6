namespace SyteVik
{
	public static class MPConstants
	{
		public const byte ItemIdCounter = CNMultiPlayerData.ItemId;
		public const byte ItemNo = CNMultiPlayerData.ItemNo;
		public const byte MPCommand = CNMultiPlayerData.ScrollPositionInPoint;
		public const byte ScrollPositionX = CNMultiPlayerData.PositionX;
		public const byte ScrollPositionY = CNMultiPlayerData.PositionY;
	}
}
