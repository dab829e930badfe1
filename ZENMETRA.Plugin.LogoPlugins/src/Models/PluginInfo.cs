namespace ZENMETRA.Plugin.LogoPlugins.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Describes a plugin to the host: identity, icon, entry method signatures and widgets.
    /// </summary>
    public class PluginInfo
    {
        #region Public Properties

        /// <summary>
        /// Provide unique name (Display on plugin connection and configuration screens)
        /// </summary>
        public string PluginName { get; set; }

        /// <summary>
        /// Provide unique api key (Short name that table column width long)
        /// </summary>
        public string PluginApiKey { get; set; }

        /// <summary>
        /// Provide plugin description (Display on plugin configuration screens)
        /// </summary>
        public string PluginDescription { get; set; }

        /// <summary>
        /// Provide a number for set plugin's version (this is important for update distribution)
        /// </summary>
        public int PluginVersion { get; set; }

        /// <summary>
        /// Set base 64 formatted image here. (Convert.ToBase64String(GetPluginIconByteData()))
        /// </summary>
        public string PluginIconBase64String { get; set; }

        /// <summary>
        /// Provide method signature that handle database events ie. (string OnEvent(string messageCode, params object[] additionalArgs))
        /// </summary>
        public string OnEvent { get; set; }

        /// <summary>
        /// Provide method signature that handle  rest api calls ie. (string ExecuteCommand(string controlName, string eventName, string controlArgs))
        /// </summary>
        public string ExecuteAction { get; set; }

        /// <summary>
        /// Provide method signature that send plugin configuration data to the host (string GetConfig())
        /// </summary>
        public string GetConfig { get; set; }

        /// <summary>
        /// Provide method signature that send plugin extension data to the host (string GetExtention())
        /// </summary>
        public string GetExtension { get; set; }

        /// <summary>
        /// Provide widget info here. Number of widgets can not be 0. You can provide unlimited widget (use 'widget' keyword in markup like {widgetName_tag})
        /// </summary>
        public List<PluginWidgetInfo> Widgets { get; set; }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Returns raw image for plugin icon
        /// </summary>
        /// <returns></returns>
        public byte[] GetIconBinaryData()
        {
            // Null is returned both when no icon is set and when the text is not valid base64, so
            // callers cannot tell the two apart.
            byte[] imageData = null;

            #region Get Image from Base64 string

            try
            {
                // Skipping empty text avoids a conversion that would produce an empty array
                // instead of null.
                if (!string.IsNullOrEmpty(PluginIconBase64String))
                {
                    // Format errors are swallowed below, leaving the result null.
                    imageData = Convert.FromBase64String(PluginIconBase64String);//base64
                }
            }
            catch (Exception)
            {
            }

            #endregion

            return imageData;
        }

        #endregion
    }
}
