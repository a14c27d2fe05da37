// Stand-in for the XML helpers (Sage.Xml).
using System;
using System.Xml;

namespace Sage.Xml
{
    public static class XmlHelper
    {
        public static string GetRequiredAttribute(XmlNode node, string name)
        {
            XmlAttribute attribute = node.Attributes == null ? null : node.Attributes[name];
            if (attribute == null)
            {
                throw new XmlException(String.Format("The element {0} has no {1} attribute.", node.Name, name));
            }
            return attribute.Value;
        }
    }

    public class XmlDocumentBuilder
    {
        private readonly XmlDocument _document;

        public XmlDocumentBuilder(XmlDocument document)
        {
            _document = document;
        }

        public XmlAttribute AddAttribute(XmlNode node, string name, string value)
        {
            XmlAttribute attribute = _document.CreateAttribute(name);
            attribute.Value = value;
            node.Attributes.SetNamedItem(attribute);
            return attribute;
        }
    }
}
