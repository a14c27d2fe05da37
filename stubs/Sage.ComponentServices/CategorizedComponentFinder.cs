// Stand-in for the component registry (Sage.ComponentServices): the components of a category are the
// <Component> elements of <folder>\<category>.xml; none when the file is missing.
using System.IO;

namespace Sage.ComponentServices
{
    public static class CategorizedComponentFinder
    {
        public static string ComponentsInCategory(string category, string folder)
        {
            string file = Path.Combine(folder, category + ".xml");
            return File.Exists(file) ? File.ReadAllText(file) : "<Components />";
        }
    }
}
