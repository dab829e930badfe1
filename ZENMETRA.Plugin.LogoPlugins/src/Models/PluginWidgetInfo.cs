/*
 * Plain data holders that describe a widget with an integer tag, display texts and an image
 * string, plus its settings as name, type and value strings.
 */
namespace ZENMETRA.Plugin.LogoPlugins.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Widget definitions
    /// </summary>
    public class PluginWidgetInfo
    {
        #region Public Properties

        public int tag { get; set; }
        public string name { get; set; }
        public string header { get; set; }
        public string description { get; set; }
        public string image { get; set; }
        /// <summary>
        /// This is a public field rather than a property, and it starts as an empty list, so
        /// settings is never null unless something assigns null to it.
        /// </summary>
        public List<PluginWidgetSettings> settings = new List<PluginWidgetSettings>();

        #endregion
    }

    public class PluginWidgetSettings
    {
        #region Public Properties

        public string name { get; set; }
        public string type { get; set; }
        public string value { get; set; }

        #endregion
    }
}
