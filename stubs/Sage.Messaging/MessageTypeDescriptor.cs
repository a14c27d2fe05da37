// Stand-in for the desktop host's messaging protocol (Sage.Messaging): a message is the XML
// <Message Id="...">extended xml</Message>.
using System.Xml.Linq;

namespace Sage.Messaging
{
    public class MessageTypeDescriptor
    {
        public MessageTypeDescriptor(string messageId)
        {
            MessageId = messageId;
        }

        public string MessageId { get; private set; }

        public string ExtendedXml { get; set; }

        public string Xml
        {
            get
            {
                XElement message = new XElement("Message", new XAttribute("Id", MessageId));
                if (!string.IsNullOrEmpty(ExtendedXml))
                {
                    message.Add(XElement.Parse("<x>" + ExtendedXml + "</x>").Nodes());
                }
                return message.ToString();
            }
        }
    }

    public class MessageTypeDescriptorReader
    {
        public MessageTypeDescriptorReader(string xml)
        {
            Element = XElement.Parse(xml);
        }

        public XElement Element { get; private set; }

        public string MessageId
        {
            get { return (string)Element.Attribute("Id"); }
        }
    }
}
