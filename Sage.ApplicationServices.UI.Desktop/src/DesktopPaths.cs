/*
 * Builds desktop configuration folder paths, recomputed on each access: general settings and
 * templates sit under the shared location, configuration under the per-user location, each beneath
 * the same base path.
 */
using static Sage.Configuration.ConfigLocator;
using static Sage.Configuration.LibraryManager;
using System.IO;

namespace Sage.ApplicationServices.UI.Desktop
{
	public class DesktopPaths
	{
		private static string DesktopSharedConfigFolder => $"{SharedConfigLocation}\\{BaseConfigPath}";

		private static string DesktopUserConfigFolder => $"{UserConfigLocation}\\{BaseConfigPath}";

		internal static string GeneralConfigFolder => DesktopSharedConfigFolder + "\\General";

		/// <summary>
		/// Templates are split per language: the folder is Templates, then the LangId text, under
		/// the shared base folder.
		/// </summary>
		internal static string TemplateFolder => Path.Combine(DesktopSharedConfigFolder, Path.Combine("Templates", LangId.ToString()));

		internal static string ConfigurationFolder => DesktopUserConfigFolder + "\\Configuration";
	}
}
