/*
 * Model that OnEvent deserializes host event JSON into before AppHelper passes it to subscribers;
 * formData keeps the form's fields as raw JSON.
 */
using ArpRest.LogoApp.Common;
using Newtonsoft.Json.Linq;
using System.Runtime.InteropServices;

namespace ArpRest.LogoApp.Models
{
    [ClassInterface(ClassInterfaceType.None)]
    public class EventRequest : BaseSerializer<NetsisNetLookUp>
    {
        public string formName { get; set; }
        public JObject formData { get; set; } //JObject
        public string controlName { get; set; }
        public int controlIndex { get; set; } //int32
        public int formId { get; set; } //int32
        public int eventType { get; set; } //int32
        public int data { get; set; } //int32
    }
}
