namespace SyteVik
{
    public enum CurrentXmlItem
    {
        None,
        Layer,
        Sprite,
        Animation,
        ScrollPoint
    }
}
