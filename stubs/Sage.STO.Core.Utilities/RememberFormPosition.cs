// Stand-in for the report framework's form-position component: it restores a form's bounds when the
// form loads and keeps them when it closes, in <stand-in root>\FormPositions\<name>.txt.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Stubs;

namespace Sage.STO.Core.Utilities.RememberFormPosition
{
    public class RememberFormPosition : Component, ISupportInitialize
    {
        public RememberFormPosition(IContainer container)
        {
            container.Add(this);
        }

        public Form Form { get; set; }

        public string StorageName { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            if (Form != null)
            {
                Form.Load += (s, e) => Restore();
                Form.FormClosing += (s, e) => File.WriteAllText(StorageFile, String.Join(",", Form.Left, Form.Top, Form.Width, Form.Height));
            }
        }

        private string StorageFile
        {
            get { return Path.Combine(StandInRoot.SubFolder("FormPositions"), (StorageName ?? Form.Name) + ".txt"); }
        }

        private void Restore()
        {
            if (File.Exists(StorageFile))
            {
                int[] bounds = File.ReadAllText(StorageFile).Split(',').Select(Int32.Parse).ToArray();
                Form.StartPosition = FormStartPosition.Manual;
                Form.Bounds = new Rectangle(bounds[0], bounds[1], bounds[2], bounds[3]);
            }
        }
    }
}
