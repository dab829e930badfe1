/*
 * Lookup definition that OpenLookUp serializes into a string and nests in a host request. It holds
 * the view, the filter, the caption, the control and index that receive the pick, and the columns
 * to show. The constructor starts LookUpFields empty, so fields can be added directly.
 */
using ArpRest.LogoApp.Common;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ArpRest.LogoApp.Models
{
    [ClassInterface(ClassInterfaceType.None)]
    public class NetsisLookUpFields
    {
        public int FieldType { get; set; }
        public string FieldName { get; set; }
        public string FieldCaption { get; set; }
    }

    [ClassInterface(ClassInterfaceType.None)]
    public class NetsisNetLookUp : BaseSerializer<NetsisNetLookUp>
    {
        public NetsisNetLookUp()
        {
            LookUpFields = new List<NetsisLookUpFields>();
        }

        public string ReturnControlName { get; set; }
        public string WhereClause { get; set; }
        public string ViewName { get; set; }
        public string LookUpCation { get; set; }
        public int ReturnIndex { get; set; }
        public List<NetsisLookUpFields> LookUpFields { get; set; }
    }
}
