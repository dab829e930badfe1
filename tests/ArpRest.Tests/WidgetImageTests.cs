/*
 * Each Widget.LoadImage overload stores its source as Base64 in image. A file, raw bytes, a Bitmap
 * in a chosen format and an Icon are all checked on one widget, in sequence.
 */
using ArpRest.LogoApp.Models;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Xunit;

namespace ArpRest.Tests
{
    public class WidgetImageTests
    {
        private static byte[] Decoded(Widget widget)
        {
            return Convert.FromBase64String(widget.image);
        }

        [Fact]
        public void LoadImage_keeps_the_Base64_of_each_source()
        {
            var widget = new Widget();
            var bytes = new byte[] { 1, 2, 3, 250 };
            var path = Path.GetTempFileName();
            File.WriteAllBytes(path, bytes);

            widget.LoadImage(path);
            Assert.Equal(bytes, Decoded(widget));

            // A missing file leaves the earlier image in place.
            widget.LoadImage(path + ".missing");
            Assert.Equal(bytes, Decoded(widget));

            widget.LoadImage(new byte[] { 9, 8 });
            Assert.Equal("CQg=", widget.image);

            using (var bitmap = new Bitmap(2, 2))
                widget.LoadImage(bitmap, ImageFormat.Png);
            // The first four bytes of the PNG file signature.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, Decoded(widget).Take(4));

            widget.LoadImage(SystemIcons.Application);
            // An icon file header starts 0, 0, 1, 0.
            Assert.Equal(new byte[] { 0, 0, 1, 0 }, Decoded(widget).Take(4));

            // ImageToBase64 also takes plain text.
            Assert.Equal("YWI=", widget.ImageToBase64("ab"));
            File.Delete(path);
        }
    }
}
