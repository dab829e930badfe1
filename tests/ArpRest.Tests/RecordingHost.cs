using LPlugin;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace ArpRest.Tests
{
    /// <summary>
    /// The host stand-in, keeping each request it gets; Reply, when set, answers in its place.
    /// </summary>
    public class RecordingHost : LogoPluginHost
    {
        public readonly List<JObject> Requests = new List<JObject>();
        public Func<string, string> Reply;

        public override string GetConfig(string request)
        {
            Requests.Add(JObject.Parse(request));
            return Reply != null ? Reply(request) : base.GetConfig(request);
        }

        public override string ExecuteAction(string request)
        {
            Requests.Add(JObject.Parse(request));
            return Reply != null ? Reply(request) : base.ExecuteAction(request);
        }
    }
}
