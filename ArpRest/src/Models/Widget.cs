/*
 * Widget definition with its settings list and a base64 image string, together with the config
 * request model, a setting model and a menu model. The LoadImage overloads all end in
 * ImageToBase64(byte[]), which base64-encodes raw bytes into image. An Image is first saved in the
 * chosen format, and an Icon goes through IconToBytes. WidgetConfigReq is what AppHelper
 * serializes and sends to the host's GetConfig, and a Widget is what GetSettingsConfig parses from
 * the reply.
 */
using ArpRest.LogoApp.Common;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace ArpRest.LogoApp.Models
{
    [ClassInterface(ClassInterfaceType.None)]
    public class Widget : BaseSerializer<Widget>
    {
        public Widget() : base()
        {
            settings = new List<WidgetSetting>();
        }

        public int tag { get; set; }
        public string name { get; set; }
        public string header { get; set; }
        public string description { get; set; }
        public string image { get; set; }
        public IList<WidgetSetting> settings { get; set; }

        /// <summary>
        /// Leaves image unchanged when the file does not exist. Read errors on an existing file are
        /// not caught.
        /// </summary>
        public void LoadImage(string imagePath)
        {
            if (File.Exists(imagePath))
                image = ImageToBase64(File.ReadAllBytes(imagePath));
        }

        public void LoadImage(byte[] imageBytes)
        {
            image = ImageToBase64(imageBytes);
        }

        public void LoadImage(Image _image, ImageFormat format)
        {
            image = ImageToBase64(_image, format);
        }

        public void LoadImage(Icon icon)
        {
            image = ImageToBase64(IconToBytes(icon));
        }

        public string ImageToBase64(Image image, ImageFormat format)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Convert Image to byte[]
                image.Save(ms, format);
                byte[] imageBytes = ms.ToArray();

                // Convert byte[] to Base64 String
                return ImageToBase64(imageBytes);
            }
        }

        public string ImageToBase64(byte[] imageBytes)
        {
            // Convert byte[] to Base64 String
            return Convert.ToBase64String(imageBytes);
        }

        /// <summary>
        /// Encodes the UTF-8 bytes of the text, not an image, so "AB" becomes "QUI=".
        /// </summary>
        public string ImageToBase64(string plainText)
        {
            // Convert byte[] to Base64 String
            byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return ImageToBase64(plainTextBytes);
        }

        /// <summary>
        /// Static helper that writes the icon in its own icon format and returns the stream's
        /// bytes.
        /// </summary>
        public static byte[] IconToBytes(Icon icon)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Convert Image to byte[]
                icon.Save(ms);
                return ms.ToArray();
            }
        }
    }

    [ClassInterface(ClassInterfaceType.None)]
    public class WidgetConfigReq : BaseSerializer<WidgetConfigReq>
    {
        /// <summary>
        /// Config type name, such as userRights or settings, taken from AppHelper.ConfigTypes.
        /// </summary>
        public string type { get; set; }
        public string progid { get; set; }
        /// <summary>
        /// Widget tag. Only GetSettingsConfig sets it; other requests keep 0.
        /// </summary>
        public int tag { get; set; }
    }

    [ClassInterface(ClassInterfaceType.None)]
    public class WidgetSetting : BaseSerializer<WidgetSetting>
    {
        public string name { get; set; }
        public string typ { get; set; }
        public string type { get; set; }
        public string value { get; set; }
    }

    public class AppMenu
    {
        public int type { get; set; }
        public int tag { get; set; }
        public string parentprogid { get; set; }
        public int parentid { get; set; }
        public string name { get; set; }
        public string image { get; set; }
    }
}
