namespace SyteVik
{
  public enum ChargeMeterState
  {
    None,
    Raise,
    Still,
    Fall,
    Rise = Raise
  }
}
