namespace SyteVik
{
    public enum MenuInputTypes
    {
        Keyboard,
        GamePad,
        VirtualGamePad
    }
}
