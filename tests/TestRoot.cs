using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Points the stand-in root at a new temporary folder, once per test run, holding a copy of the
    /// data that the build ships beside the tests.
    /// </summary>
    public static class TestRoot
    {
        public static readonly string Folder = Create();

        private static string Create()
        {
            string folder = Path.Combine(Path.GetTempPath(), "standin-tests-" + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "standin"), folder);
            Environment.SetEnvironmentVariable(Stubs.StandInRoot.Variable, folder);
            // The upgrade tool's UFL folder is relative to the working directory (see README).
            Environment.CurrentDirectory = folder;
            // Mono's file dialogs fall back to the desktop folder when the folder they remember
            // is gone.
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Directory.CreateDirectory(Path.Combine(folder, "Desktop")).FullName);
            return folder;
        }

        public static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            if (!Directory.Exists(from))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            }
            foreach (string dir in Directory.GetDirectories(from))
            {
                Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
            }
        }

        /// <summary>
        /// A new empty folder under the root.
        /// </summary>
        public static string NewFolder(string name)
        {
            string folder = Path.Combine(Folder, name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
