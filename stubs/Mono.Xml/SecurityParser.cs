// Stands in for Mono.Xml.SecurityParser from Unity's Mono runtime: reads an XML text into a tree of
// System.Security.SecurityElement (tags, attributes, text, children). System.Xml does the reading.
using System.IO;
using System.Security;
using System.Xml;

namespace Mono.Xml
{
    public class SecurityParser
    {
        SecurityElement root;

        public void LoadXml(string xml)
        {
            root = null;
            var stack = new System.Collections.Generic.Stack<SecurityElement>();
            using (var reader = XmlReader.Create(new StringReader(xml), new XmlReaderSettings { IgnoreComments = true, DtdProcessing = DtdProcessing.Ignore }))
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            var e = new SecurityElement(reader.Name);
                            bool empty = reader.IsEmptyElement;
                            if (reader.MoveToFirstAttribute())
                            {
                                do { e.AddAttribute(reader.Name, SecurityElement.Escape(reader.Value)); } while (reader.MoveToNextAttribute());
                                reader.MoveToElement();
                            }
                            if (stack.Count > 0) stack.Peek().AddChild(e); else root = e;
                            if (!empty) stack.Push(e);
                            break;
                        case XmlNodeType.EndElement:
                            stack.Pop();
                            break;
                        case XmlNodeType.Text:
                        case XmlNodeType.CDATA:
                            var top = stack.Peek();
                            top.Text = SecurityElement.Escape((top.Text ?? "") + reader.Value);
                            break;
                    }
                }
            }
        }

        public SecurityElement ToXml()
        {
            return root;
        }
    }
}
