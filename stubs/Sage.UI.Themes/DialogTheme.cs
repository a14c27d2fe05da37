// Stand-in for the dialog theme (Sage.UI.Themes): the colours and button style of the shell's theme.
using System.Drawing;
using Sage.UI.AppShell;

namespace Sage.UI.Themes
{
    public class DialogTheme
    {
        public DialogTheme(ITheme theme)
        {
            BackColor = theme.BackColor;
            ForeColor = theme.ForeColor;
            ButtonStyle = theme.ButtonStyle;
        }

        public Color BackColor { get; private set; }

        public Color ForeColor { get; private set; }

        public string ButtonStyle { get; private set; }
    }
}
