/*
 * A name and value string pair that layers and sprites read in ProcessCommands; the parameterless
 * constructor leaves both empty.
 */
namespace SyteVik
{
    public class CNCommand
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public CNCommand()
        {
            Name = string.Empty;
            Value = string.Empty;
        }

        public CNCommand(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
