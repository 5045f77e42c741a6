namespace SyteVik
{
  public enum CampaignTypes
  {
    FullCampaign
  }
}
