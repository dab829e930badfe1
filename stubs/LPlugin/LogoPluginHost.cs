// Stand-in for the host's side of the plug-in interface: the host, a whole ERP program, is not
// rebuilt. It answers GetConfig from a data file (LogoPluginHost.json beside LPlugin.dll) and
// ExecuteAction with a small in-memory replacement of the host's REST service; the host's own
// screens (forms, lookups, reports, file dialogs) only write a line to standard output.
namespace LPlugin
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public class LogoPluginHost : ILogoPluginHost
    {
        private readonly JObject _data;
        private readonly Dictionary<string, JToken> _resources = new Dictionary<string, JToken>();

        public LogoPluginHost()
            : this(Path.Combine(Path.GetDirectoryName(typeof(LogoPluginHost).Assembly.Location), "LogoPluginHost.json"))
        {
        }

        public LogoPluginHost(string dataFile)
        {
            _data = JObject.Parse(File.ReadAllText(dataFile));
        }

        /// <summary>
        /// request: {"type": ..., "progid": ..., "tag": ...}. Answers the data's entry for the type,
        /// for "settings" the widget with the tag; "" when there is none.
        /// </summary>
        public virtual string GetConfig(string request)
        {
            var req = JObject.Parse(request);
            var type = (string)req["type"];
            var entry = type == null ? null : _data[type];

            if (type == "settings")
                entry = entry?["widgets"]?.FirstOrDefault(w => (int?)w["tag"] == (int?)req["tag"]);

            return entry == null ? "" : JsonConvert.SerializeObject(entry);
        }

        /// <summary>
        /// request: a HostExecutionReq. Answers {result_code, result_message, result, path}; 0 is success.
        /// </summary>
        public virtual string ExecuteAction(string request)
        {
            var req = JObject.Parse(request);
            var action = (string)req["actType"];
            var path = (string)req["path"];

            switch (action)
            {
                case "restApi":
                    return RestCall((string)req["restMethod"], (string)req["urlParam"], (string)req["content"]);
                case "openForm":
                    Console.WriteLine("openForm: form {0}, ref {1}", req["formId"], req["refId"]);
                    break;
                case "openLookUp":
                    var lookUp = JObject.Parse((string)req["NetLookUp"]);
                    Console.WriteLine("openLookUp: view {0}, return control {1}", lookUp["ViewName"], lookUp["ReturnControlName"]);
                    break;
                case "uploadFile":
                    path = (string)_data["uploadFile"];
                    Console.WriteLine("uploadFile: picked {0}", path);
                    break;
                case "loadDynamicReport":
                case "downloadFile":
                case "showPDFFile":
                    Console.WriteLine("{0}: {1}", action, path);
                    break;
                default:
                    return Answer(1, "unknown action: " + action, null, null);
            }

            return Answer(0, action + " done", null, path);
        }

        /// <summary>
        /// Resources are kept by urlParam: POST and PUT store the content, PATCH merges its fields,
        /// GET gives it back, DELETE removes it.
        /// </summary>
        private string RestCall(string method, string urlParam, string content)
        {
            JToken stored;
            var found = _resources.TryGetValue(urlParam, out stored);

            switch (method)
            {
                case "POST":
                case "PUT":
                    stored = _resources[urlParam] = JToken.Parse(content);
                    return Answer(0, method + " " + urlParam, stored, null);
                case "PATCH":
                    if (found)
                        ((JObject)stored).Merge(JObject.Parse(content));
                    break;
                case "DELETE":
                    _resources.Remove(urlParam);
                    break;
            }

            return found
                ? Answer(0, method + " " + urlParam, stored, null)
                : Answer(404, "resource not found: " + urlParam, null, null);
        }

        private static string Answer(int code, string message, JToken result, string path)
        {
            var answer = new JObject
            {
                ["result_code"] = code,
                ["result_message"] = message,
                ["result"] = result,
                ["path"] = path
            };

            return JsonConvert.SerializeObject(answer);
        }
    }
}
