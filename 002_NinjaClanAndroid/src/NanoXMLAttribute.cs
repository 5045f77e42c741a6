namespace SyteVik
{
    public class NanoXMLAttribute
    {
        public string Name { get; private set; }
        public string Value { get; private set; }

        public NanoXMLAttribute(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
