// Stand-in for the desktop host's message board and responses (Sage.Messaging). A message is the XML
// <Message Id="...">extended xml</Message>. A board hands a message to every handler registered for its
// ID, on the caller's thread, and returns
//   <Responses><Response Status="Success"><ReturnParams><ReturnParam Name Value Type/></ReturnParams></Response>
//              <Response Status="Error"><Error Message=""/></Response></Responses>
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Sage.Messaging.Interfaces;

namespace Sage.Messaging
{
    public class MessageBoard : IMessageBoard
    {
        private readonly List<KeyValuePair<string, Func<string, object, string>>> _handlers = new List<KeyValuePair<string, Func<string, object, string>>>();

        public void Register(string messageId, Func<string, object, string> handler)
        {
            lock (_handlers)
            {
                _handlers.Add(new KeyValuePair<string, Func<string, object, string>>(messageId, handler));
            }
        }

        public void Unregister(string messageId, Func<string, object, string> handler)
        {
            lock (_handlers)
            {
                _handlers.RemoveAll(h => h.Key == messageId && h.Value == handler);
            }
        }

        public string SendMessage(string messageXml, object attachment)
        {
            string messageId = new MessageTypeDescriptorReader(messageXml).MessageId;
            Func<string, object, string>[] handlers;
            lock (_handlers)
            {
                handlers = _handlers.Where(h => h.Key == messageId).Select(h => h.Value).ToArray();
            }
            XElement responses = new XElement("Responses");
            foreach (Func<string, object, string> handler in handlers)
            {
                try
                {
                    responses.Add(XElement.Parse(handler(messageXml, attachment)));
                }
                catch (Exception e)
                {
                    Exception error = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                    responses.Add(new XElement("Response", new XAttribute("Status", "Error"), new XElement("Error", new XAttribute("Message", error.Message))));
                }
            }
            return responses.ToString();
        }

        public void PostMessage(string messageXml, object attachment, IPostMessageReturn returnTo)
        {
            SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();
            context.Post(s => returnTo.MessageResponse = SendMessage(messageXml, attachment), null);
        }
    }

    public class MessageTypeDescriptor : IMessageTypeDescriptor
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
                if (!String.IsNullOrEmpty(ExtendedXml))
                {
                    message.Add(XElement.Parse("<x>" + ExtendedXml + "</x>").Nodes());
                }
                return message.ToString();
            }
        }
    }

    public class MessageTypeDescriptorReader : IMessageTypeDescriptorReader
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

    /// <summary>
    /// Finds each handler on its target by name (private methods too): void (string, object), or
    /// string (string, object) for the handlers with a return.
    /// </summary>
    public class MessageTargetDispatcher : IMessageTargetDispatcher
    {
        private readonly IMessageBoard _board;
        private readonly List<KeyValuePair<string, Func<string, object, string>>> _registered = new List<KeyValuePair<string, Func<string, object, string>>>();

        public MessageTargetDispatcher(IMessageBoard board)
        {
            _board = board;
        }

        private static MethodInfo Find(object target, string methodName)
        {
            return target.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null, new[] { typeof(string), typeof(object) }, null);
        }

        private void Register(string messageId, Func<string, object, string> handler)
        {
            _registered.Add(new KeyValuePair<string, Func<string, object, string>>(messageId, handler));
            _board.Register(messageId, handler);
        }

        public void RegisterMessageTargetDelegate(string messageId, object target, string methodName)
        {
            MethodInfo method = Find(target, methodName);
            Register(messageId, (xml, attachment) =>
            {
                method.Invoke(target, new[] { xml, attachment });
                return new SuccessResponse().Xml;
            });
        }

        public void RegisterMessageTargetWithReturnDelegate(string messageId, object target, string methodName)
        {
            MethodInfo method = Find(target, methodName);
            Register(messageId, (xml, attachment) => (string)method.Invoke(target, new[] { xml, attachment }));
        }

        public void UnRegisterAll()
        {
            foreach (KeyValuePair<string, Func<string, object, string>> registration in _registered)
            {
                _board.Unregister(registration.Key, registration.Value);
            }
            _registered.Clear();
        }
    }

    public class ReturnParam
    {
        public ReturnParam(string name, string value, string type)
        {
            Name = name;
            Value = value;
            Type = type;
        }

        public string Name { get; private set; }
        public string Value { get; private set; }
        public string Type { get; private set; }
    }

    public class SuccessResponse
    {
        private readonly List<ReturnParam> _returnParams = new List<ReturnParam>();

        public List<ReturnParam> ReturnParams
        {
            get { return _returnParams; }
        }

        public string Xml
        {
            get
            {
                return new XElement("Response", new XAttribute("Status", "Success"), new XElement("ReturnParams",
                    _returnParams.Select(p => new XElement("ReturnParam", new XAttribute("Name", p.Name), new XAttribute("Value", p.Value ?? ""),
                        new XAttribute("Type", p.Type ?? ""))))).ToString();
            }
        }
    }

    public class ErrorResponse
    {
        public string Message { get; internal set; }
    }

    public class MessageResponseCollection
    {
        private readonly List<ErrorResponse> _errors;

        public MessageResponseCollection(string responseXml)
        {
            _errors = XElement.Parse(responseXml).DescendantsAndSelf("Error").Select(e => new ErrorResponse { Message = (string)e.Attribute("Message") }).ToList();
        }

        public int ErrorCount
        {
            get { return _errors.Count; }
        }

        public IEnumerable<ErrorResponse> Errors
        {
            get { return _errors; }
        }

        public void ThrowExceptionIfErrorExists()
        {
            if (_errors.Count > 0)
            {
                throw new InvalidOperationException(_errors[0].Message);
            }
        }
    }

    /// <summary>
    /// Lets a message handler hand an object back to the sender.
    /// </summary>
    public class ReferenceReturnContainer
    {
        public object ReferenceValue { get; set; }
    }
}
