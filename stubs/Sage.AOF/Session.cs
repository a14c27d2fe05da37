// Stand-in for the application framework's session types (Sage.AOF): a session, its factory and
// the working set, which keeps values for the life of this process (session scope).
using System;
using System.Collections.Generic;

namespace Sage.AOF
{
    public interface ISession
    {
    }

    public interface ISessionFactory
    {
        ISession GetSession();
    }

    public enum WorkingSetScope
    {
        Session
    }

    public static class Constants
    {
        public const string Session = "Session";
    }

    public class WorkingSet : IDisposable
    {
        private static readonly Dictionary<string, object> _sessionValues = new Dictionary<string, object>();

        public bool Contains(string key, WorkingSetScope scope)
        {
            lock (_sessionValues)
            {
                return _sessionValues.ContainsKey(key);
            }
        }

        public object GetValue(string key, WorkingSetScope scope)
        {
            lock (_sessionValues)
            {
                object value;
                _sessionValues.TryGetValue(key, out value);
                return value;
            }
        }

        public void AddValue(string key, object value, WorkingSetScope scope)
        {
            lock (_sessionValues)
            {
                _sessionValues[key] = value;
            }
        }

        public void Dispose()
        {
        }
    }
}
