using Newtonsoft.Json;

namespace ArpRest.LogoApp.Common
{
    /// <summary>
    /// Reads the host's JSON replies. Invalid JSON throws; empty text gives null.
    /// </summary>
    public static class JsonSerializer<T>
    {
        public static T DeSerialize(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
