using Newtonsoft.Json;

namespace ArpRest.LogoApp.Common
{
    /// <summary>
    /// Base of the models that are sent to the host: Serialize gives the JSON text of the object.
    /// </summary>
    public class BaseSerializer<T>
    {
        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
