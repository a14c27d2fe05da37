// Stand-in for the diagnostics library (Sage.Diagnostics): the event logger appends its entries to
// EventLog.txt under the stand-in root; the argument validator throws as its names say.
using System;
using System.IO;
using Stubs;

namespace Sage.Diagnostics
{
    public enum MessageType
    {
        Information,
        Warning,
        Error
    }

    public static class EventLogger
    {
        public static void WriteMessage(string source, string message, MessageType type)
        {
            Write(source + " " + type, message);
        }

        private static readonly object _lock = new object();

        public static void LogException(Exception e)
        {
            Write("Exception", e.ToString());
        }

        internal static void Write(string source, string message)
        {
            lock (_lock)
            {
                File.AppendAllText(Path.Combine(StandInRoot.Folder, "EventLog.txt"),
                    String.Format("{0:s} {1}: {2}{3}", DateTime.Now, source, message, Environment.NewLine));
            }
        }
    }
}

namespace Sage.Diagnostics
{
    public static class ArgumentValidator
    {
        public static void ValidateNonNullReference(object value, string parameterName, string context)
        {
            if (value == null)
            {
                throw new ArgumentNullException(parameterName, context + ": " + parameterName + " must not be null.");
            }
        }

        public static void ValidateNonEmptyString(string value, string parameterName, string context)
        {
            if (String.IsNullOrEmpty(value))
            {
                throw new ArgumentException(context + ": " + parameterName + " must not be empty.", parameterName);
            }
        }
    }
}
