/*
 * Serializable model of a REST user's login, database connection settings and tokens.
 */
using ArpRest.LogoApp.Common;
using System.Runtime.InteropServices;

namespace ArpRest.LogoApp.Models
{
    [ClassInterface(ClassInterfaceType.None)]
    public class RestapiUser : BaseSerializer<RestapiUser>
    {
        public string Username { get; set; }
        public string password { get; set; }
        public int NBranchcode { get; set; }
        public string NDbname { get; set; }
        public string NDbuser { get; set; }
        public string NDbpassword { get; set; }
        public int NDbtype { get; set; }
        public string SSOToken { get; set; }
        public string token { get; set; }
    }
}
