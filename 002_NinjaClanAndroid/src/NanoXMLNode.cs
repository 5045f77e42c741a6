using System.Collections.Generic;
using System.Xml.Linq;

namespace SyteVik
{
    public class NanoXMLNode
    {
        private List<NanoXMLNode> PSubNodes = new List<NanoXMLNode>();
        private List<NanoXMLAttribute> PAttributes = new List<NanoXMLAttribute>();

        public string Name { get; private set; }
        public List<NanoXMLNode> SubNodes { get { return PSubNodes; } }

        public NanoXMLNode(XElement element)
        {
            Name = element.Name.LocalName;
            foreach (XAttribute attribute in element.Attributes())
                PAttributes.Add(new NanoXMLAttribute(attribute.Name.LocalName, attribute.Value));
            foreach (XElement subElement in element.Elements())
                PSubNodes.Add(new NanoXMLNode(subElement));
        }

        /// <summary>
        /// The attribute with that name, or null.
        /// </summary>
        public NanoXMLAttribute GetAttribute(string name)
        {
            foreach (NanoXMLAttribute attribute in PAttributes)
                if (attribute.Name == name)
                    return attribute;
            return null;
        }
    }
}
