// Stand-in for the report framework's Win32 wrappers (Sage.STO.Core). There is no user32 here: the
// stand-in numbers registered message names itself and delivers a message to the window's own
// WndProc on the window's UI thread (SendMessage waits, PostMessage queues).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace Sage.STO.Core
{
    public enum GetWindowLong
    {
        GWL_EXSTYLE = -20
    }

    public static class ExtendedWindowStyles
    {
        public const int WS_EX_TOOLWINDOW = 0x00000080;
    }

    public static class NativeFunctions
    {
        private static readonly Dictionary<string, int> _registeredMessages = new Dictionary<string, int>();
        private static readonly Dictionary<IntPtr, int> _extendedStyles = new Dictionary<IntPtr, int>();
        private static readonly MethodInfo _wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance,
            null, new[] { typeof(Message).MakeByRefType() }, null);

        /// <summary>
        /// The same name always gets the same number, from 0xC000 up, as in Windows.
        /// </summary>
        public static int RegisterWindowMessage(string name)
        {
            lock (_registeredMessages)
            {
                int id;
                if (!_registeredMessages.TryGetValue(name, out id))
                {
                    id = 0xC000 + _registeredMessages.Count;
                    _registeredMessages[name] = id;
                }
                return id;
            }
        }

        public static int GetWindowLong(IntPtr hWnd, GetWindowLong index)
        {
            lock (_extendedStyles)
            {
                int style;
                _extendedStyles.TryGetValue(hWnd, out style);
                return style;
            }
        }

        public static int SetWindowLong(IntPtr hWnd, GetWindowLong index, int value)
        {
            lock (_extendedStyles)
            {
                int old = GetWindowLong(hWnd, index);
                _extendedStyles[hWnd] = value;
                return old;
            }
        }

        private static Message Deliver(Control control, Message message)
        {
            object[] arguments = { message };
            _wndProc.Invoke(control, arguments);
            return (Message)arguments[0];
        }

        /// <summary>
        /// Runs the window's WndProc on its thread and returns its result; IntPtr.Zero when no
        /// window of this process has the handle.
        /// </summary>
        public static IntPtr SendMessage(IntPtr hWnd, uint msg, int wParam, int lParam)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
            {
                return IntPtr.Zero;
            }
            Message message = Message.Create(hWnd, (int)msg, new IntPtr(wParam), new IntPtr(lParam));
            if (control.InvokeRequired)
            {
                return (IntPtr)control.Invoke(new Func<IntPtr>(() => Deliver(control, message).Result));
            }
            return Deliver(control, message).Result;
        }

        /// <summary>
        /// Queues the message for the window's thread; false when no window of this process has the
        /// handle.
        /// </summary>
        public static bool PostMessage(IntPtr hWnd, uint msg, int wParam, int lParam)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null || !control.IsHandleCreated)
            {
                return false;
            }
            Message message = Message.Create(hWnd, (int)msg, new IntPtr(wParam), new IntPtr(lParam));
            control.BeginInvoke(new Action(() => Deliver(control, message)));
            return true;
        }

        public static bool SetForegroundWindow(IntPtr hWnd)
        {
            Form form = Control.FromHandle(hWnd) as Form;
            if (form == null)
            {
                return false;
            }
            form.BeginInvoke(new Action(form.Activate));
            return true;
        }
    }
}
