namespace SyteVik
{
    public static class MultiPlayerMessageTypes
    {
        public const byte BarrelCollectible = CNMultiPlayerData.CreateBarrelCollectible;
        public const byte ItemAttack = CNMultiPlayerData.HitMove;
        public const byte ItemCollect = CNMultiPlayerData.CollectMove;
    }
}
