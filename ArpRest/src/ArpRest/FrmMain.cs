using System.Windows.Forms;

namespace ArpRest
{
    /// <summary>
    /// The widget's view. The host embeds it in its own window, so it has no border.
    /// </summary>
    public class FrmMain : ZENMETRA.Plugin.UI.LogoBaseForm
    {
        public FrmMain()
        {
            FormBorderStyle = FormBorderStyle.None;
        }
    }
}
