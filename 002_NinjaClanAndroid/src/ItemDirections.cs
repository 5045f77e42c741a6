namespace SyteVik
{
    public enum ItemDirections
    {
        Up = 0,
        UpRight = 45,
        Right = 90,
        DownRight = 135,
        Down = 180,
        DownLeft = 225,
        Left = 270,
        UpLeft = 315,
        None = -1,
        NoDirection = -2
    }
}
