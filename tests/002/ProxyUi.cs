using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Sage.CRE.CoreProxy;

namespace Tests.Part002
{
    /// <summary>
    /// Runs the proxy's hidden MessagingForm on its own UI thread, as the proxy's Main does on
    /// Windows, so that report windows can be created through it.
    /// </summary>
    public static class ProxyUi
    {
        private static MessagingForm _form;

        public static void Start()
        {
            lock (typeof(ProxyUi))
            {
                // A form closed by another thread's Application.Exit is started again.
                if (_form != null && !_form.IsDisposed)
                {
                    return;
                }
                ManualResetEvent loaded = new ManualResetEvent(false);
                Thread thread = new Thread(() =>
                {
                    _form = new MessagingForm();
                    _form.Load += (s, e) => loaded.Set();
                    Application.Run(_form);
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
                loaded.WaitOne(30000);
            }
        }

        public static T OnUi<T>(Control control, Func<T> read)
        {
            return (T)control.Invoke(read);
        }

        public static string Sample(string name)
        {
            string copy = Path.Combine(TestRoot.NewFolder("reports"), name);
            File.Copy(Path.Combine(TestRoot.Folder, "Reports", name), copy);
            return copy;
        }
    }

    /// <summary>
    /// A window that records the messages it gets.
    /// </summary>
    public class RecorderForm : Form
    {
        public readonly List<int> Messages = new List<int>();

        protected override void WndProc(ref Message m)
        {
            Messages.Add(m.Msg);
            base.WndProc(ref m);
        }
    }
}
