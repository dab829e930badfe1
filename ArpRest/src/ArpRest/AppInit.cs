/*
 * COM-visible plugin entry point that the host calls through ILogoPlugin. The constructor fills
 * the static PluginInfo with the plugin's name, canned replies and one widget, and most interface
 * methods answer from that object. SetHost stores the host and loads the shared AppHelper, and it
 * must come before any call that reaches the host. OnEvent and ExecuteAction deserialize the
 * host's JSON and hand it to AppHelper's events, then return fixed replies. ShowWidget applies
 * Turkish culture and theme colours, creates FrmMain and embeds it in the host window named in the
 * request.
 */
using ArpRest.LogoApp;
using ArpRest.LogoApp.Common;
using ArpRest.LogoApp.Enums;
using ArpRest.LogoApp.Models;
using LPlugin;
using ZENMETRA.Plugin.LogoPlugins.Helpers;
using ZENMETRA.Plugin.LogoPlugins.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace ArpRest
{
    [ComVisible(true)]
    [Guid("f280ffdf-3c3c-4984-9a90-344f21e1a449")]
    public class AppInit : ILogoPlugin
    {
        /// <summary>
        /// Full type name, used as the program id given to AppHelper so that REST and config
        /// requests identify this class.
        /// </summary>
        private string _progId = typeof(AppInit).FullName;

        /// <summary>
        /// Static, so every AppInit instance shares one PluginInfo and each constructor call
        /// replaces it.
        /// </summary>
        public static PluginInfo PluginInfo;
        /// <summary>
        /// Returned by PluginGetConfig only for an apprights request and only when it is non-null;
        /// it starts as null.
        /// </summary>
        public static AppRights PluginAppRights = null;
        /// <summary>
        /// Last user config reply parsed by PluginGetConfig. It is left unchanged when the host
        /// returns nothing.
        /// </summary>
        public static JObject ConfigurationInfo;
        /// <summary>
        /// Last theme reply parsed by SetThemeInfo.
        /// </summary>
        public static JObject ThemeInfo;
        public static ILogoPluginHost _Host;

        /// <summary>
        /// Win32 call that makes the widget form a child window of the host's window.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        /// <summary>
        /// Drives both the REST version chosen in AppHelper.Load and the colour pair that
        /// SetThemeInfo starts from.
        /// </summary>
        private RestServiceType _pluginServiceType = RestServiceType.LogoObjectsRestService;

        public AppInit()
        {
            PluginHelper.InitializeLogoPluginAssemblyResolver("ArpRest");


            // OnEvent and ExecuteAction hold the fixed "{}" replies returned to the host.
            // GetConfig is the request PluginGetConfig sends to the host, not a reply.
            // GetExtension comes from SetMenuExtension, which returns an empty string.
            PluginInfo = new PluginInfo
            {
                PluginName = "ArpRest",
                PluginApiKey = "{}",
                PluginDescription = "Logo Plugin Template",
                PluginVersion = 1,
                OnEvent = "{}",
                ExecuteAction = "{}",
                GetConfig = "{\"type\":\"user\"}",
                PluginIconBase64String = "",
                GetExtension = SetMenuExtension()
            };

            // Widget list serialized as-is by GetWidgets. Its description and image copy
            // PluginInfo values, so it must be built after the PluginInfo assignment above.
            PluginInfo.Widgets = new List<PluginWidgetInfo>()
                {
                     new PluginWidgetInfo
                    {
                        tag = 1,
                        name = "Logo Plugin Template",
                        header = ".NET Logo Plugin",
                        description = PluginInfo.PluginDescription,
                        image = PluginInfo.PluginIconBase64String,
                        settings = new List<PluginWidgetSettings>()
                        {
                            new PluginWidgetSettings { name = "Firma", type = "string", value = "Logo" }
                        }
                    },

                };

            SetAppRights();

        }

        #region Implemented Methods from ILogoPlugin

        private void SetAppRights()
        {
        }

        #region APP's MENU's CALCULATION AND PUBLISH PROCESS

        private string SetMenuExtension()
        {
            return string.Empty;
        }

        #endregion APP's MENU's CALCULATION AND PUBLISH PROCESS

        /// <summary>
        /// ProcessEvent already swallows handler exceptions, so this catch mainly covers a request
        /// that fails to deserialize. Both paths return the same reply.
        /// </summary>
        public string OnEvent(string request)
        {
            try
            {
                AppHelper.Instance().ProcessEvent(JsonSerializer<EventRequest>.DeSerialize(request));

                return PluginOnEvent(request);
            }
            catch (Exception ex)
            {
                //Default operation
                return PluginOnEvent(request);
            }
        }

        /// <summary>
        /// Returns the fixed PluginInfo.OnEvent reply.
        /// </summary>
        private string PluginOnEvent(string request)
        {
            try
            {
            }
            catch (Exception ex)
            {
            }

            return PluginInfo.OnEvent;
        }

        /// <summary>
        /// Passes the request as a JObject to AppHelper's action subscribers, then returns the
        /// fixed ExecuteAction reply whether or not parsing succeeded.
        /// </summary>
        public string PluginExecuteAction(string request)
        {
            try
            {
                AppHelper.Instance().ProcessExecuteAction(JsonSerializer<JObject>.DeSerialize(request));
            }
            catch (Exception ex)
            {
            }

            return PluginInfo.ExecuteAction;
        }

        /// <summary>
        /// Whatever the request, it first re-fetches the user config from the host and caches it in
        /// ConfigurationInfo. Only the exact text {"type":"apprights"}, with PluginAppRights set,
        /// returns something. Every other request, and any exception such as a null _Host before
        /// SetHost, returns an empty string.
        /// </summary>
        public string PluginGetConfig(string request)
        {
            try
            {
                var config = string.Empty;
                if (PluginInfo != null && !string.IsNullOrEmpty(PluginInfo.GetConfig))
                {
                    config = _Host.GetConfig(PluginInfo.GetConfig);
                    if (!string.IsNullOrEmpty(config))
                    {
                        ConfigurationInfo = JsonConvert.DeserializeObject<JObject>(config);
                    }
                }

                //...Return app rights to LOGO
                if (request == "{\"type\":\"apprights\"}" && PluginAppRights != null)
                    return PluginAppRights.Serialize();
            }
            catch (Exception ex)
            {
            }
            return "";
        }

        /// <summary>
        /// Returns the menu extension built once in the constructor, ignoring the request.
        /// </summary>
        public string PluginGetExtension(string request)
        {
            return PluginInfo.GetExtension;
        }

        #endregion Implemented Methods from ILogoPlugin

        #region ILogoPlugin [Do not change]

        public string ExecuteAction(string request)
        {
            return PluginExecuteAction(request);
        }

        public string GetApiKey(string request)
        {
            return PluginInfo.PluginApiKey;
        }

        public string GetConfig(string request)
        {
            return PluginGetConfig(request);
        }

        public string GetDescription()
        {
            return PluginInfo.PluginDescription;
        }

        public string GetExtension(string request)
        {
            return PluginGetExtension(request);
        }

        public int GetVersion()
        {
            return PluginInfo.PluginVersion;
        }

        /// <summary>
        /// Serializes the widget list built in the constructor with Newtonsoft.
        /// </summary>
        public string GetWidgets()
        {
            return JsonConvert.SerializeObject(PluginInfo.Widgets);
        }

        /// <summary>
        /// Stores the host for this class's own config calls and loads AppHelper with it, the
        /// program id and the service type. Exceptions are swallowed, so a failure here shows up
        /// only later as empty results.
        /// </summary>
        public void SetHost(LPlugin.LogoPluginHost host)
        {
            try
            {
                _Host = host;

                AppHelper.Instance().Load(host, _progId, _pluginServiceType);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Order matters: culture and theme colours are set on the calling thread before FrmMain is
        /// created. The form is then reparented into the host window whose handle comes from the
        /// request, and the handle is returned in the form PluginHelper builds. A request that is
        /// not valid JSON makes ParseFormHandle throw out of this method.
        /// </summary>
        public string ShowWidget(string request)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("tr");
            Thread.CurrentThread.CurrentCulture = new CultureInfo("tr-TR");
            SetThemeInfo();

            FrmMain view = new FrmMain();

            SetParent(view.Handle, ParseFormHandle(request));
            view.Show();

            return PluginHelper.GetPluginHandle(view.Handle.ToString());
        }

        /// <summary>
        /// Starts from a fixed colour pair chosen by service type, then overrides each colour from
        /// the host's theme config when present. Each value drops its first two characters and gets
        /// a leading #, so "FF112233" becomes "#112233". A one-character value makes Substring
        /// throw, and the catch keeps the colours already set and skips any remaining override.
        /// </summary>
        private void SetThemeInfo()
        {
            try
            {
                if (_pluginServiceType == RestServiceType.LogoObjectsRestService)
                {
                    ZENMETRA.Plugin.UI.LogoBaseForm.DefaultThemeColor = "#9EC0CC";
                    ZENMETRA.Plugin.UI.LogoBaseForm.DefaultPassiveThemeColor = "#B1D7E6";
                }
                else
                {
                    ZENMETRA.Plugin.UI.LogoBaseForm.DefaultThemeColor = "#793635";
                    ZENMETRA.Plugin.UI.LogoBaseForm.DefaultPassiveThemeColor = "#BB9797";
                }


                var themeConfig = _Host.GetConfig("{\"type\":\"theme\"}");
                if (!string.IsNullOrEmpty(themeConfig))
                {
                    ThemeInfo = JsonConvert.DeserializeObject<JObject>(themeConfig);
                    if (ThemeInfo != null && ThemeInfo.GetValue("ActiveBorderColor") != null)
                    {
                        var color = ThemeInfo["ActiveBorderColor"].ToString();
                        if (!string.IsNullOrEmpty(color) && color.Length > 0)
                        {
                            ZENMETRA.Plugin.UI.LogoBaseForm.DefaultThemeColor = string.Format("#{0}", color.Substring(2));
                        }
                    }

                    if (ThemeInfo != null && ThemeInfo.GetValue("PassiveBorderColor") != null)
                    {
                        var color = ThemeInfo["PassiveBorderColor"].ToString();
                        if (!string.IsNullOrEmpty(color) && color.Length > 0)
                        {
                            ZENMETRA.Plugin.UI.LogoBaseForm.DefaultPassiveThemeColor = string.Format("#{0}", color.Substring(2));
                        }

                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Reads the parent window handle as a 64-bit number under the key PluginHelper names and
        /// wraps it in an IntPtr. There is no error handling here, so a missing key or bad JSON
        /// throws to ShowWidget's caller.
        /// </summary>
        private static IntPtr ParseFormHandle(string request)
        {
            var _parsedJson = JObject.Parse(request);
            return new IntPtr(_parsedJson[PluginHelper.GetRequestParentTag()].Value<long>());
        }
        #endregion ILogoPlugin [Do not change]
    }
}
