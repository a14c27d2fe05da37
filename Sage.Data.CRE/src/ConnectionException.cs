using System;

namespace Sage.Data.CRE
{
    /// <summary>
    /// <para>Supports the Sage 50 data connector framework by being the exception class that the 
    /// data connectors throw when an error condition occurs during the connection initialization process.</para>
    /// </summary>
    /// <seealso cref="ConnectionProvider"/>
    public sealed class ConnectionException : Exception
    {
        private ConnectionType _connectionType;

        public ConnectionException(string message, Exception e, ConnectionType type)
            : base(message, e)
        {
            _connectionType = type;
        }

        public ConnectionException(string message, ConnectionType type)
            : base(message)
        {
            _connectionType = type;
        }

        public ConnectionType connectionType
        {
            get { return _connectionType; }
        }

        public enum ConnectionType
        {
            CoreConnection,
            SystemConnection,
            CompanyDatabaseConnection,
            CompanyDataFolderConnection,
            LinkServer
        }
    }
}
