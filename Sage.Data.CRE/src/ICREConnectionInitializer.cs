/*
 * Declares a hook that prepares a connection given its CRE session and connection info.
 */
using Sage.Data.AOF;

namespace Sage.Data.CRE
{
    public interface ICREConnectionInitializer
    {
        void InitializeConnection(CRESession session, IConnectionInfo connection);
    }
}
