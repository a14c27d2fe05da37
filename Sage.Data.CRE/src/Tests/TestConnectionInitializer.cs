/*
 * Implements the initializer hook by writing the current time to a fixed file in the temp folder,
 * ignoring both arguments.
 */
using System;
using System.IO;
using Sage.Data.AOF;

namespace Sage.Data.CRE.Tests
{
    public class TestConnectionInitializer : ICREConnectionInitializer
    {
        public void InitializeConnection(CRESession session, IConnectionInfo connection)
        {
            // WriteAllText replaces the file on each call, so only the latest access time remains.
            File.WriteAllText(Path.Combine(Path.GetTempPath(), "TestConnectionInitializer.txt"), string.Format("Accessed: {0}", DateTime.Now.ToLongTimeString()));
        }
    }
}
