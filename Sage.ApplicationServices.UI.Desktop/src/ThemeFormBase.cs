/*
 * Base form that applies an optional ITheme when the form loads: it copies the dialog theme's back
 * and fore colors, then calls OnApplyDialogTheme so subclasses can style their own controls.
 * Without a theme only a trace line is written.
 */
using System;
using System.Windows.Forms;
using Sage.UI.AppShell;
using System.Diagnostics;

namespace Sage.ApplicationServices.UI.Desktop
{
    public class ThemeFormBase : Form
    {
        ITheme _theme;

        public ThemeFormBase()
        {
        }

        public ThemeFormBase(ITheme theme)
        {
            _theme = theme;
        }

        protected ITheme Theme
        {
            get { return _theme; }
        }

        protected virtual void OnApplyDialogTheme(Sage.UI.Themes.DialogTheme dlgTheme)
        {
        }

        protected virtual void ApplyTheme()
        {
            if (_theme != null)
            {
                Sage.UI.Themes.DialogTheme dlgTheme = new Sage.UI.Themes.DialogTheme(_theme);
                this.BackColor = dlgTheme.BackColor;
                this.ForeColor = dlgTheme.ForeColor;
                this.OnApplyDialogTheme(dlgTheme);
            }
            else
            {
                Trace.WriteLine("null theme: No dialog them being applied.");
            }
        }

        /// <summary>
        /// The theme is applied after base.OnLoad, so Load event handlers run before the colors
        /// change.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ApplyTheme();
            Trace.WriteLine("in on load of theme base");
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemeFormBase));
            this.SuspendLayout();
            // 
            // ThemeFormBase
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "ThemeFormBase";
            this.ResumeLayout(false);

        }
    }
}
