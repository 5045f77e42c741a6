namespace SyteVik
{
    public enum VillagerTypes
    {
        Male,
        Female,
        Child,
        Boy,
        Girl,
        Male_TillingField,
        Male_TillingWater
    }
}
