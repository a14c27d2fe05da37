/*
 * Holds one template file's full path and its name, which is the file name without directory or
 * extension, both fixed at construction; for example Sales\Quote.dsk gives Quote.
 */
namespace Sage.ApplicationServices.UI.Desktop
{
    using System.IO;

    internal class DesktopTemplate
    {
        private string _templateFullPath;
        private string _templateName;

        internal DesktopTemplate(string templateFullPath)
        {
            _templateFullPath = templateFullPath;
            _templateName = Path.GetFileNameWithoutExtension(_templateFullPath);
        }

        internal string TemplateFullPath
        {
            get { return _templateFullPath; }
        }

        internal string TemplateName
        {
            get { return _templateName; }
        }
    }
}
