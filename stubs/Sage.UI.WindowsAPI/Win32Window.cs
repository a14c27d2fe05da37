// Stand-in for the Win32 window wrappers (Sage.UI.WindowsAPI): a window handle of this process is
// worked through its WinForms control; the folder browser is a FolderBrowserDialog.
using System;
using System.Windows.Forms;

namespace Sage.UI.WindowsAPI
{
    public static class Win32Const
    {
        public const int SW_RESTORE = 9;
    }

    public class Win32Window
    {
        private readonly Control _control;

        /// <summary>
        /// Control.FromHandle gives null for a handle owned by no WinForms control of this process,
        /// so such a window is IsNull and every call on it does nothing here, unlike Win32 calls,
        /// which take any window handle.
        /// </summary>
        public Win32Window(IntPtr handle)
        {
            _control = Control.FromHandle(handle);
        }

        public bool IsNull
        {
            get { return _control == null; }
        }

        public bool IsWindowEnabled()
        {
            return _control != null && _control.Enabled;
        }

        public void EnableWindow(bool enable)
        {
            if (_control != null)
            {
                _control.Enabled = enable;
            }
        }

        /// <summary>
        /// The enabled form that this window owns, if any.
        /// </summary>
        public Win32Window GetEnabledPopup()
        {
            Form form = _control as Form;
            Form popup = form == null ? null : Array.Find(form.OwnedForms, f => f.Enabled);
            return new Win32Window(popup == null ? IntPtr.Zero : popup.Handle);
        }

        public bool Minimized
        {
            get { return _control is Form && ((Form)_control).WindowState == FormWindowState.Minimized; }
        }

        public void ShowWindow(int command)
        {
            // Only SW_RESTORE on a form has any effect in this stub, while Win32 ShowWindow also
            // carries out its other commands.
            if (command == Win32Const.SW_RESTORE && _control is Form)
            {
                ((Form)_control).WindowState = FormWindowState.Normal;
            }
        }

        public void BringWindowToTop()
        {
            if (_control != null)
            {
                _control.BringToFront();
            }
        }
    }

    [Flags]
    public enum BrowseFlags
    {
        None = 0,
        NewDialogStyle = 0x40
    }

    public class ShellFolderBrowser
    {
        public string Title { get; set; }

        public string InitFolderPath { get; set; }

        public BrowseFlags BrowseFlags { get; set; }

        public string FolderPath { get; private set; }

        public bool ShowDialog(IWin32Window owner)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog { Description = Title, SelectedPath = InitFolderPath,
                ShowNewFolderButton = (BrowseFlags & BrowseFlags.NewDialogStyle) != 0 })
            {
                if (dialog.ShowDialog(owner) != DialogResult.OK)
                {
                    return false;
                }
                FolderPath = dialog.SelectedPath;
                return true;
            }
        }
    }
}
