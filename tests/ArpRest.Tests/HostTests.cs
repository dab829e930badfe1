/*
 * Checks what AppHelper sends to the host and how it reads the replies, with an AppInit wired to a
 * RecordingHost. xUnit makes a new instance of this class for each test, so every test starts with
 * a fresh RecordingHost whose Requests list is empty. The AppHelper.Instance() helper and the
 * static fields of AppInit are shared by the whole process. The class is therefore in the "Host"
 * collection, whose classes xUnit does not run in parallel, and each test undoes any handler or
 * static value it sets.
 */
using ArpRest.LogoApp;
using ArpRest.LogoApp.Models;
using Newtonsoft.Json.Linq;
using System.Linq;
using Xunit;
using static ArpRest.LogoApp.AppHelper.RestMethod;

namespace ArpRest.Tests
{
    /// <summary>
    /// Plug-in code's calls on AppHelper, after the host has created AppInit and called SetHost.
    /// </summary>
    [Collection("Host")]
    public class HostTests
    {
        /// <summary>
        /// Holds every request in order; LastSent reads the newest one.
        /// </summary>
        private readonly RecordingHost _host = new RecordingHost();
        private readonly AppInit _plugin = new AppInit();

        /// <summary>
        /// Fetched from AppHelper.Instance() on each use, so it is the same helper the
        /// constructor's SetHost call loaded.
        /// </summary>
        private static AppHelper Helper
        {
            get { return AppHelper.Instance(); }
        }

        public HostTests()
        {
            _plugin.SetHost(_host);
        }

        /// <summary>
        /// Throws if nothing was recorded, because Last fails on an empty list. A missing key gives
        /// null, not an exception.
        /// </summary>
        private string LastSent(string key)
        {
            return (string)_host.Requests.Last()[key];
        }

        [Fact]
        public void SetHost_loads_AppHelper_with_the_progId_and_the_LogoObjects_rest_version()
        {
            // The POST is sent only so that a request gets recorded; the reply is ignored.
            Helper.RestCall(POST, "items/1", "{}");

            Assert.Equal("ArpRest.AppInit", LastSent("progId"));
            Assert.Equal("v1", LastSent("restApiVer"));
        }

        [Fact]
        public void OnEvent_hands_subscribers_the_parsed_event_and_answers_empty_json()
        {
            EventRequest received = null;
            // The handler is kept in a variable so that the finally block can remove the same
            // delegate from the shared helper.
            AppHelper.EventRaised handler = e => received = e;
            Helper.OnEventRaised += handler;
            try
            {
                Assert.Equal("{}", _plugin.OnEvent("{\"formName\":\"Orders\",\"formId\":7}"));
                Assert.Equal("Orders", received.formName);
                Assert.Equal(7, received.formId);

                // Cleared so that the next assertion proves text that is not JSON raised no event,
                // rather than reading the first event again.
                received = null;
                Assert.Equal("{}", _plugin.OnEvent("not json"));
                Assert.Null(received);
            }
            finally
            {
                Helper.OnEventRaised -= handler;
            }
        }

        [Fact]
        public void ExecuteAction_hands_subscribers_the_json_and_answers_empty_json()
        {
            JObject received = null;
            AppHelper.ExecuteActionRaised handler = data => received = data;
            Helper.OnExecuteActionRaised += handler;
            try
            {
                Assert.Equal("{}", _plugin.ExecuteAction("{\"command\":\"refresh\"}"));
                Assert.Equal("refresh", (string)received["command"]);
            }
            finally
            {
                Helper.OnExecuteActionRaised -= handler;
            }
        }

        [Fact]
        public void GetConfig_reloads_the_user_config_and_answers_app_rights_only_when_set()
        {
            const string appRightsRequest = "{\"type\":\"apprights\"}";
            // Both statics are cleared first, so the config reload and the empty answer come from
            // this call alone.
            AppInit.ConfigurationInfo = null;
            AppInit.PluginAppRights = null;

            Assert.Equal("", _plugin.GetConfig(appRightsRequest));
            Assert.Equal("demo", (string)AppInit.ConfigurationInfo["Username"]);

            AppInit.PluginAppRights = new AppRights();
            AppInit.PluginAppRights.rights.Add(new AppRight { tag = 5, description = "Run" });
            try
            {
                Assert.Equal(5, (int)JObject.Parse(_plugin.GetConfig(appRightsRequest))["rights"][0]["tag"]);
                // The same type written with a space after the colon gets "". The answer depends
                // on the request's exact text, not only on its parsed type.
                Assert.Equal("", _plugin.GetConfig("{\"type\": \"apprights\"}"));
            }
            finally
            {
                // Reset so that later tests in the collection see no rights.
                AppInit.PluginAppRights = null;
            }
        }

        [Fact]
        public void Config_getters_read_the_host_configuration()
        {
            Assert.Equal("demo", Helper.GetUserConfig().Username);
            Assert.Equal("DEMO", Helper.GetConnectionConfig().dbname);
            Assert.Equal("ArpRest", Helper.GetAppSettingConfig().name);
            Assert.Equal(new[] { 1, 2 }, Helper.GetUserRights().Select(r => r.tag));
            Assert.Equal(3, Helper.GetUserCount().value);

            // GetSettingsConfig sends the key "progid" in lower case. Tag 2 matches no widget in
            // LogoPluginHost.GetConfig, so the host answers "" and the helper gives null.
            Assert.Equal("Demo", Helper.GetSettingsConfig(1).settings.Single().value);
            Assert.Equal("ArpRest.AppInit", (string)_host.Requests.Last()["progid"]);
            Assert.Null(Helper.GetSettingsConfig(2));
        }

        [Theory]
        [InlineData("")]
        [InlineData("not json")]
        public void Unusable_host_replies_give_null(string reply)
        {
            // Replaces the host's answer for both GetConfig and ExecuteAction; requests are still
            // recorded first.
            _host.Reply = request => reply;

            // Each getter gives null both for empty text and for text that is not JSON, even
            // though JsonSerializer alone throws on the latter.
            Assert.Null(Helper.GetUserConfig());
            Assert.Null(Helper.GetConnectionConfig());
            Assert.Null(Helper.GetAppSettingConfig());
            Assert.Null(Helper.GetSettingsConfig(1));
            Assert.Null(Helper.GetUserRights());
            Assert.Null(Helper.GetUserCount());
            Assert.Null(Helper.RestCall<JObject>(GET, "items/1", null));
        }

        [Fact]
        public void RestCall_runs_each_verb_through_the_host_rest_service()
        {
            Assert.True(Helper.RestCall<JObject>(POST, "items/1", "{\"name\":\"pen\",\"qty\":1}").HasSucceeded());
            Helper.RestCall(PUT, "items/1", "{\"name\":\"pen\",\"qty\":2}");
            // The host merges PATCH into the stored object. After the PUT it holds
            // {"name":"pen","qty":2}; {"qty":3} changes only qty, so the GET sees pen with qty 3.
            Helper.RestCall(PATCH, "items/1", "{\"qty\":3}");

            var item = Helper.RestCall<JObject>(GET, "items/1", null).result;
            Assert.Equal("pen", (string)item["name"]);
            Assert.Equal(3, (int)item["qty"]);

            // The host looks the resource up before removing it, so DELETE answers 0. The GET
            // after it misses and gets 404, with urlParam in the message.
            Assert.Equal(0, (int)JObject.Parse(Helper.RestCall(DELETE, "items/1", null))["result_code"]);
            var missing = Helper.RestCall<JObject>(GET, "items/1", null);
            Assert.False(missing.HasSucceeded());
            Assert.Contains("items/1", missing.result_message);
        }

        [Fact]
        public void RestCall_takes_an_explicit_version_over_the_loaded_one_and_sends_nothing_without_any()
        {
            Helper.RestCall(GET, "items/1", null, "v9");
            Assert.Equal("v9", LastSent("restApiVer"));

            // Later tests are not affected, because each constructor calls SetHost, which loads
            // the version again, as the first test checks.
            Helper._restServiceVersion = null;
            var sent = _host.Requests.Count;
            Assert.Equal("", Helper.RestCall(GET, "items/1", null));
            Assert.Null(Helper.RestCall<JObject>(GET, "items/1", null));
            // With no version at all, neither overload reaches the host: the text form gives ""
            // and the typed form gives null.
            Assert.Equal(sent, _host.Requests.Count);
        }

        [Fact]
        public void OpenForm_and_OpenLookUp_reach_the_host_and_give_its_reply()
        {
            Assert.Contains("openForm", (string)JObject.Parse(Helper.OpenForm("F100", "42"))["result_message"]);
            Assert.Equal("F100", LastSent("formId"));
            Assert.Equal("42", LastSent("refId"));

            var lookUp = new NetsisNetLookUp { ViewName = "V_ITEMS", ReturnControlName = "txtCode" };
            Assert.Contains("openLookUp", (string)JObject.Parse(Helper.OpenLookUp(lookUp))["result_message"]);
            // NetLookUp is sent as JSON text inside a string field, which is why it is parsed a
            // second time here.
            Assert.Equal("V_ITEMS", (string)JObject.Parse(LastSent("NetLookUp"))["ViewName"]);
        }

        [Fact]
        public void Report_and_file_dialogs_each_send_their_own_action()
        {
            Assert.Equal("/reports/sales.rpt", Helper.ExecuteReport("/reports/sales.rpt", "pass", "me", "edit").path);
            Assert.Equal("loadDynamicReport", LastSent("actType"));

            // The upload path comes from the "uploadFile" entry in the host's data file, not from
            // the request. The other three calls get back the path they sent.
            Assert.Equal("/tmp/demo-upload.pdf", Helper.UploadFileDialog().path);
            Assert.Equal("uploadFile", LastSent("actType"));

            Assert.Equal("/files/a.pdf", Helper.DownloadFileDialog("/files/a.pdf").path);
            Assert.Equal("downloadFile", LastSent("actType"));

            Assert.Equal("/files/b.pdf", Helper.ShowPdfFileDialog("/files/b.pdf").path);
            Assert.Equal("showPDFFile", LastSent("actType"));
        }
    }
}
