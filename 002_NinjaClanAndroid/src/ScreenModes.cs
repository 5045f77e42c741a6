namespace SyteVik
{
  public enum ScreenModes
  {
    FullScreen
  }
}
