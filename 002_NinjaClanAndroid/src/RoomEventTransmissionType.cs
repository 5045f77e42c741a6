namespace SyteVik
{
    public static class RoomEventTransmissionType
    {
        public const byte EnemyItemHits = CNMultiPlayerData.ThrownItemHitMove;
        public const byte SorcererTransport = CNMultiPlayerData.SorcererTransportation;
    }
}
