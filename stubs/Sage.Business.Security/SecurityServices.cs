// Stand-in for the sign-in and security service (not rebuilt): the current user and the users'
// roles come from the stand-in setting file <stand-in root>\Config\Security.txt:
//   SecurityEnabled=false        (read by the desktop host's stand-in)
//   CurrentUser=admin
//   Role.admin=Application Administrator
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Sage.Business.Security
{
    public static class SecurityServices
    {
        public static string Setting(string key)
        {
            string file = Path.Combine(Sage.Configuration.Paths.ConfigFolder, "Security.txt");
            if (!File.Exists(file))
            {
                return "";
            }
            return File.ReadAllLines(file).Where(l => l.StartsWith(key + "=")).Select(l => l.Substring(key.Length + 1).Trim()).FirstOrDefault() ?? "";
        }

        public static string CurrentUserIdentifier()
        {
            return Setting("CurrentUser");
        }

        public static bool UserIsRoleMember(string userIdentifier, string role)
        {
            return Setting("Role." + userIdentifier).Split(',').Any(r => String.Equals(r.Trim(), role, StringComparison.OrdinalIgnoreCase));
        }
    }
}
