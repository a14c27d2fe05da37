// Stand-in helper (not outside code): the one folder under which every stand-in keeps its files.
// Its path comes from the environment variable STANDIN_ROOT, else the folder "standin" beside the
// running program, where the build copies each part's shipped data files.
using System;
using System.IO;

namespace Stubs
{
    public static class StandInRoot
    {
        public const string Variable = "STANDIN_ROOT";

        public static string Folder
        {
            get
            {
                string root = Environment.GetEnvironmentVariable(Variable);
                if (String.IsNullOrEmpty(root))
                {
                    root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "standin");
                }
                Directory.CreateDirectory(root);
                return root;
            }
        }

        /// <summary>
        /// A folder under the root, created when it is missing.
        /// </summary>
        public static string SubFolder(params string[] names)
        {
            string folder = Folder;
            foreach (string name in names)
            {
                folder = Path.Combine(folder, name);
            }
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
