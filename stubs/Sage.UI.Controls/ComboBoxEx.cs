// Stand-in for the image combo box (Sage.UI.Controls): a ComboBox that draws each item's image.
using System.Drawing;
using System.Windows.Forms;

namespace Sage.UI.Controls
{
    public class ComboBoxExItem
    {
        public ComboBoxExItem(string text, int imageIndex)
        {
            Text = text;
            ImageIndex = imageIndex;
        }

        public string Text { get; private set; }

        public int ImageIndex { get; private set; }

        public object Tag { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }

    public class ComboBoxEx : ComboBox
    {
        public ComboBoxEx()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public ImageList ImageList { get; set; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                ComboBoxExItem item = Items[e.Index] as ComboBoxExItem;
                int left = e.Bounds.Left;
                if (item != null && ImageList != null && item.ImageIndex >= 0 && item.ImageIndex < ImageList.Images.Count)
                {
                    e.Graphics.DrawImage(ImageList.Images[item.ImageIndex], left, e.Bounds.Top);
                    left += ImageList.ImageSize.Width + 2;
                }
                TextRenderer.DrawText(e.Graphics, Items[e.Index].ToString(), e.Font, new Point(left, e.Bounds.Top), e.ForeColor);
            }
            base.OnDrawItem(e);
        }
    }
}
