namespace ZENMETRA.Plugin.UI
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Base form of plugin views. It takes the theme colours ("#RRGGBB") that are set when it is
    /// built: the theme colour while it is active, the passive colour while it is not.
    /// </summary>
    public class LogoBaseForm : Form
    {
        public static string DefaultThemeColor;
        public static string DefaultPassiveThemeColor;

        private readonly Color _themeColor = ColorTranslator.FromHtml(DefaultThemeColor);
        private readonly Color _passiveThemeColor = ColorTranslator.FromHtml(DefaultPassiveThemeColor);

        public LogoBaseForm()
        {
            BackColor = _passiveThemeColor;
        }

        protected override void OnActivated(EventArgs e)
        {
            BackColor = _themeColor;
            base.OnActivated(e);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            BackColor = _passiveThemeColor;
            base.OnDeactivate(e);
        }
    }
}
