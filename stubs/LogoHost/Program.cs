// Stand-in for the host program, the ERP that loads ArpRest: it does the host's part and no more.
// It creates the plug-in as the host does, hands it the stand-in LogoPluginHost, prints its
// registration answers and shows its widget in the host's window until that window is closed.
using LPlugin;
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace LogoHost
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var folder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            var plugin = (ILogoPlugin)Assembly.LoadFrom(Path.Combine(folder, "ArpRest.dll")).CreateInstance("ArpRest.AppInit");
            plugin.SetHost(new LogoPluginHost());

            Console.WriteLine("GetApiKey: " + plugin.GetApiKey(""));
            Console.WriteLine("GetDescription: " + plugin.GetDescription());
            Console.WriteLine("GetVersion: " + plugin.GetVersion());
            Console.WriteLine("GetWidgets: " + plugin.GetWidgets());
            Console.WriteLine("GetExtension: " + plugin.GetExtension(""));
            Console.WriteLine("GetConfig(apprights): " + plugin.GetConfig("{\"type\":\"apprights\"}"));

            var window = new Form { Text = "LogoHost", Width = 640, Height = 480 };
            var widgetArea = new Panel { Dock = DockStyle.Fill };
            window.Controls.Add(widgetArea);
            window.Shown += (sender, e) =>
                Console.WriteLine("ShowWidget: " + plugin.ShowWidget("{\"parent\":" + widgetArea.Handle + "}"));

            Application.Run(window);
        }
    }
}
