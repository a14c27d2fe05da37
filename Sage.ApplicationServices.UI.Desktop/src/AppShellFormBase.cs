/*
 * A themed form that takes its theme from an IAppShell and keeps the shell for subclasses; the
 * parameterless constructor leaves both shell and theme unset.
 */
using System;
using Sage.UI.AppShell;

namespace Sage.ApplicationServices.UI.Desktop
{
    public class AppShellFormBase : ThemeFormBase
    {
        IAppShell _appshell;

        public AppShellFormBase()
        {
        }

        public AppShellFormBase(IAppShell appshell)
            : base(appshell.Theme)
        {
            _appshell = appshell;
            ValidateAppShell();
        }

        protected IAppShell AppShell
        {
            get { return _appshell; }
        }

        /// <summary>
        /// Throws ArgumentNullException when the stored shell is null.
        /// </summary>
        private void ValidateAppShell()
        {
            if (_appshell == null)
            {
                string message = Strings.NullAppShellInterfacePassedToDesktopOptionsForm;

                throw new ArgumentNullException("appshell", message);
            }
        }
    }
}
