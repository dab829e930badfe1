/*
 * Model for the appInfo config reply, holding a name and a group.
 */
using ArpRest.LogoApp.Common;
using System.Runtime.InteropServices;

namespace ArpRest.LogoApp.Models
{
    [ClassInterface(ClassInterfaceType.None)]
    public class AppSetting : BaseSerializer<AppSetting>
    {
        public string name { get; set; }
        public string group { get; set; }
    }
}
