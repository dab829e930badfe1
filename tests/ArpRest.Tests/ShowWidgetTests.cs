/*
 * Drives ShowWidget with the handle of a real Form as "parent" and expects one visible FrmMain and
 * the reply "{handle:<its handle>}". Culture and theme colours come from the host's data. Dispose
 * closes every FrmMain so the next test finds exactly one, and it restores the thread's cultures,
 * which ShowWidget switches to tr-TR.
 */
using LPlugin;
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZENMETRA.Plugin.UI;

namespace ArpRest.Tests
{
    /// <summary>
    /// The host's ShowWidget call (needs a display: the tests run under Xvfb).
    /// </summary>
    [Collection("Host")]
    public class ShowWidgetTests : IDisposable
    {
        /// <summary>
        /// Saved before any test runs so that Dispose can put them back.
        /// </summary>
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;
        private readonly CultureInfo _uiCulture = Thread.CurrentThread.CurrentUICulture;
        private readonly Form _hostWindow = new Form();
        private readonly AppInit _plugin = new AppInit();

        public void Dispose()
        {
            foreach (var form in Application.OpenForms.OfType<FrmMain>().ToList())
                form.Dispose();
            _hostWindow.Dispose();
            Thread.CurrentThread.CurrentCulture = _culture;
            Thread.CurrentThread.CurrentUICulture = _uiCulture;
        }

        private FrmMain ShowWidget(LogoPluginHost host)
        {
            _plugin.SetHost(host);
            var reply = _plugin.ShowWidget("{\"parent\":" + _hostWindow.Handle + "}");

            var view = Application.OpenForms.OfType<FrmMain>().Single();
            Assert.True(view.Visible);
            // The reply is built as bare text, not quoted JSON, so it is compared as a string.
            Assert.Equal("{handle:" + view.Handle + "}", reply);
            return view;
        }

        [Fact]
        public void ShowWidget_shows_FrmMain_in_the_host_theme_and_answers_its_handle()
        {
            var view = ShowWidget(new LogoPluginHost());

            Assert.Equal("tr-TR", Thread.CurrentThread.CurrentCulture.Name);
            Assert.Equal("tr", Thread.CurrentThread.CurrentUICulture.Name);
            Assert.Equal("#336699", LogoBaseForm.DefaultThemeColor);
            // BackColor differs from the theme colour, so it is the passive colour that
            // LogoBaseForm applies when it is built and when it is deactivated.
            Assert.Equal(ColorTranslator.FromHtml("#99AABB"), view.BackColor);
        }

        [Fact]
        public void ShowWidget_keeps_the_LogoObjects_colours_when_the_host_has_no_theme()
        {
            var dataFile = Path.GetTempFileName();
            // "{}" gives no theme entries, so the LogoObjects default colours are used.
            File.WriteAllText(dataFile, "{}");

            var view = ShowWidget(new LogoPluginHost(dataFile));

            Assert.Equal("#9EC0CC", LogoBaseForm.DefaultThemeColor);
            Assert.Equal(ColorTranslator.FromHtml("#B1D7E6"), view.BackColor);
            File.Delete(dataFile);
        }

        [Fact]
        public void ShowWidget_throws_for_a_request_without_parent()
        {
            _plugin.SetHost(new LogoPluginHost());

            // A request without "parent" must throw; which exception is not fixed.
            Assert.ThrowsAny<Exception>(() => _plugin.ShowWidget("{}"));
        }
    }
}
