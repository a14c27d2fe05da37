// Stand-in for the desktop host's messaging interfaces (Sage.Messaging.Interfaces).
using System;

namespace Sage.Messaging.Interfaces
{
    public interface IMessageTypeDescriptor
    {
        string Xml { get; }
        string ExtendedXml { set; }
    }

    public interface IMessageTypeDescriptorReader
    {
        string MessageId { get; }
    }

    public interface IPostMessageReturn
    {
        string MessageResponse { set; }
    }

    /// <summary>
    /// A board that hands a message to the handlers registered for its ID and returns their responses.
    /// </summary>
    public interface IMessageBoard
    {
        string SendMessage(string messageXml, object attachment);
        void PostMessage(string messageXml, object attachment, IPostMessageReturn returnTo);
        void Register(string messageId, Func<string, object, string> handler);
        void Unregister(string messageId, Func<string, object, string> handler);
    }

    public interface IMessageTargetDispatcher
    {
        void RegisterMessageTargetDelegate(string messageId, object target, string methodName);
        void RegisterMessageTargetWithReturnDelegate(string messageId, object target, string methodName);
        void UnRegisterAll();
    }

    public interface IMessageTargetDispatcherProvider
    {
        IMessageTargetDispatcher MessageTargetDispatcher { get; }
    }
}
