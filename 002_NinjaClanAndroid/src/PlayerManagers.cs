namespace SyteVik
{
    public enum PlayerManagers
    {
        Local,
        Remote,
        LocalPlayer = Local,
        Human = Local,
        User = Local,
        Self = Local,
        Player = Local,
        Main = Local,
        None = Local,
        Computer = Local
    }
}
