/*
 * Single flat request shape for every host ExecuteAction call: actType picks the action, and each
 * caller fills only the fields that action uses, leaving the rest null. REST calls use restMethod
 * through progId, reports use path, the passwords and author, and lookups carry a nested JSON
 * string in NetLookUp.
 */
using ArpRest.LogoApp.Common;
using System.Runtime.InteropServices;

namespace ArpRest.LogoApp.Models
{
    [ClassInterface(ClassInterfaceType.None)]
    public class HostExecutionReq : BaseSerializer<HostExecutionReq>
    {
        public string actType { get; set; }
        public string formId { get; set; }
        public string refId { get; set; }
        public string result_code { get; set; }
        public string result_message { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string firmId { get; set; }
        public string restMethod { get; set; }
        public string urlParam { get; set; }
        public string content { get; set; }
        public string restApiVer { get; set; }
        public string progId { get; set; }
        public string NetLookUp { get; set; }
        public string path { get; set; }
        public string author { get; set; }
        public string editPassword { get; set; }
    }
}
