using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace SyteVik
{
    /// <summary>
    /// A small XML reader: the whole tree is parsed first, then Read() walks it in document order, stopping at
    /// each element's start (ReaderState Element) and end (EndElement, also for empty elements) with ReaderNode set.
    /// Attribute values keep their line breaks (multi-line Commands).
    /// </summary>
    public class NanoXMLDocument
    {
        private List<NanoXMLNode> MyNodes = new List<NanoXMLNode>();
        private List<NanoXMLReaderState> MyStates = new List<NanoXMLReaderState>();
        private int MyIndex = -1;

        public NanoXMLNode ReaderNode { get { return MyNodes[MyIndex]; } }
        public NanoXMLReaderState ReaderState { get { return MyStates[MyIndex]; } }

        public NanoXMLDocument(string xml)
        {
            var reader = new XmlTextReader(new StringReader(xml.TrimStart('\uFEFF')));
            reader.Normalization = false;
            reader.DtdProcessing = DtdProcessing.Ignore;
            AddNode(new NanoXMLNode(XElement.Load(reader)));
        }

        private void AddNode(NanoXMLNode node)
        {
            MyNodes.Add(node);
            MyStates.Add(NanoXMLReaderState.Element);
            foreach (NanoXMLNode subNode in node.SubNodes)
                AddNode(subNode);
            MyNodes.Add(node);
            MyStates.Add(NanoXMLReaderState.EndElement);
        }

        public bool Read()
        {
            if (MyIndex < MyNodes.Count)
                MyIndex++;
            return MyIndex < MyNodes.Count;
        }
    }
}
