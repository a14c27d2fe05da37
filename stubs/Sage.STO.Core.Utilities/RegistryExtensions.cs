// Stand-in for the report framework's registry helper: the upgrade tool's values under
// HKEY_CURRENT_USER\Software\UpgradeCrystalReports (Mono keeps them in its registry folder).
using Microsoft.Win32;

namespace Sage.STO.Core.Utilities
{
    public static class RegistryExtensions
    {
        private const string _keyName = @"Software\UpgradeCrystalReports";

        /// <summary>
        /// A value that was never set reads as an empty string.
        /// </summary>
        public static string GetValue(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(_keyName))
            {
                return key == null ? "" : (key.GetValue(name) as string ?? "");
            }
        }

        public static void SetValue(string name, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(_keyName))
            {
                key.SetValue(name, value ?? "");
            }
        }
    }
}
