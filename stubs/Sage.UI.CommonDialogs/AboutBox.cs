// Stand-in for the common About dialog (Sage.UI.CommonDialogs): a plain dialog with the product and
// licence lines and the image.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Sage.UI.CommonDialogs
{
    public interface IGetAboutBoxData
    {
        string DialogTitle { get; }
        IList<string> ProductInfoLines { get; }
        IList<string> LicenseInfoLines { get; }
        IntPtr hBitmapAboutBoxImage { get; }
    }

    public class AboutBoxData : IGetAboutBoxData
    {
        private readonly List<string> _productLines = new List<string>();
        private readonly List<string> _licenseLines = new List<string>();

        public string DialogTitle { get; set; }

        public bool ShowSystemInfoButton { get; set; }

        public IntPtr hBitmapAboutBoxImage { get; set; }

        public IList<string> ProductInfoLines
        {
            get { return _productLines; }
        }

        public IList<string> LicenseInfoLines
        {
            get { return _licenseLines; }
        }

        public void AddProductInfoTextLine(string text, bool bold, bool newParagraph)
        {
            _productLines.Add(text);
        }

        public void AddLicenseInfoTextLine(string text, bool bold, bool newParagraph)
        {
            _licenseLines.Add(text);
        }
    }

    public class AboutBox
    {
        public DialogResult ShowDialog(IntPtr owner, IGetAboutBoxData data)
        {
            using (Form dialog = new Form { Name = "AboutBox", Text = data.DialogTitle, ClientSize = new Size(420, 260),
                FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent })
            {
                if (data.hBitmapAboutBoxImage != IntPtr.Zero)
                {
                    dialog.Controls.Add(new PictureBox { Image = Image.FromHbitmap(data.hBitmapAboutBoxImage), Location = new Point(10, 10), Size = new Size(64, 64) });
                }
                dialog.Controls.Add(new TextBox { Name = "Lines", Multiline = true, ReadOnly = true, Location = new Point(84, 10), Size = new Size(326, 200),
                    Text = String.Join(Environment.NewLine, data.ProductInfoLines) + Environment.NewLine + Environment.NewLine + String.Join(Environment.NewLine, data.LicenseInfoLines) });
                Button ok = new Button { Name = "OK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(335, 225) };
                dialog.Controls.Add(ok);
                dialog.AcceptButton = ok;
                return dialog.ShowDialog(Control.FromHandle(owner));
            }
        }
    }
}
