/*
 * Response model carrying a widget's window handle as a string.
 */
using ArpRest.LogoApp.Common;
using System.Runtime.InteropServices;

namespace ArpRest.LogoApp.Models
{
    [ClassInterface(ClassInterfaceType.None)]
    public class ShowWidgetRsp : BaseSerializer<ShowWidgetRsp>
    {
        public string handle { get; set; }
    }
}
