/*
 * Rights list returned to the host for an apprights config request. A new instance has plugintype
 * 0 and an empty list, so HasRights is false until a right is added.
 */
using ArpRest.LogoApp.Common;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ArpRest.LogoApp.Models
{
    [ClassInterface(ClassInterfaceType.None)]
    public class AppRights : BaseSerializer<AppRights>
    {
        public AppRights() : base()
        {
            plugintype = 0;

            rights = new List<AppRight>();
        }

        public int plugintype { get; set; }

        public List<AppRight> rights { get; set; }

        /// <summary>
        /// True only for a non-null list with at least one entry.
        /// </summary>
        public bool HasRights() {

            if (rights != null && rights.Any())
            {
                return true;
            }
            else return false;
        
        }
    }

    public class AppRight
    {
        public int tag { get; set; }
        public string description { get; set; }
    }
}
