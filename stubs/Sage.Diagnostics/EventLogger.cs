// Stand-in for the diagnostics event logger (Sage.Diagnostics): entries are appended to
// EventLog.txt under the stand-in root.
using System;
using System.IO;
using Stubs;

namespace Sage.Diagnostics
{
    public static class EventLogger
    {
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
