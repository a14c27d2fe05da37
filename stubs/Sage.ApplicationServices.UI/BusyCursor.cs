// Stand-in for the UI helper that shows the wait cursor while a block runs.
using System;
using System.Windows.Forms;

namespace Sage.ApplicationServices.UI
{
    public sealed class BusyCursor : IDisposable
    {
        private readonly Cursor _previous = Cursor.Current;

        public BusyCursor()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = _previous;
        }
    }
}
