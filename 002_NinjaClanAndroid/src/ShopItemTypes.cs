namespace SyteVik
{
    public enum ShopItemTypes
    {
        ThrowItem,
        MagicItem,
        LifeItem,
        ProgressItem,
        BigMenu,
        Exit
    }
}
