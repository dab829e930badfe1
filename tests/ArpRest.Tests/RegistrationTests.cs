/*
 * A new AppInit answers the host's registration calls before SetHost: an empty-object API key, a
 * fixed description, version 1, no extension, and one widget with tag 1 that holds a single Firma
 * setting.
 */
using ArpRest;
using Newtonsoft.Json.Linq;
using System.Linq;
using Xunit;

namespace ArpRest.Tests
{
    [Collection("Host")]
    public class RegistrationTests
    {
        [Fact]
        public void New_AppInit_answers_the_host_registration_calls()
        {
            var plugin = new AppInit();

            Assert.Equal("{}", plugin.GetApiKey(""));
            Assert.Equal("Logo Plugin Template", plugin.GetDescription());
            Assert.Equal(1, plugin.GetVersion());
            Assert.Equal("", plugin.GetExtension(""));

            // Single fails the test unless the JSON array has exactly one widget.
            var widget = (JObject)JArray.Parse(plugin.GetWidgets()).Single();
            Assert.Equal(1, (int)widget["tag"]);
            var setting = (JObject)((JArray)widget["settings"]).Single();
            Assert.Equal("Firma", (string)setting["name"]);
            Assert.Equal("Logo", (string)setting["value"]);
        }
    }
}
