/*
 * Widget display request model holding a widget tag and the parent window handle as a 64-bit
 * number.
 */
using ArpRest.LogoApp.Common;
using System.Runtime.InteropServices;

namespace ArpRest.LogoApp.Models
{
    [ClassInterface(ClassInterfaceType.None)]
    public class ShowWidgetReq : BaseSerializer<ShowWidgetReq>
    {
        public int Tag { get; set; }
        public long Parent { get; set; }
    }
}
