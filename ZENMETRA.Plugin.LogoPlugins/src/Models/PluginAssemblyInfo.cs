namespace ZENMETRA.Plugin.LogoPlugins.Models
{
    using System;
    using System.IO;
    using System.Reflection;

    public class PluginAssemblyInfo
    {
        #region Public Props

        // MemberController
        public string PluginName { get; set; }

        // C:/.../SamplePlugin/bin/SamplePlugin.dll
        public string AssemblyFilePath { get; set; }

        // SamplePlugin
        public string AssemblyFileName { get; set; }

        // Assembly.Load(AssemblyFilePath)
        public Assembly AssemblyData { get; set; }

        public Assembly Load()
        {
            bool isFileFound = false;

            #region Try Load Assembly First With File Path

            try
            {
                if (AssemblyData == null && !string.IsNullOrEmpty(AssemblyFilePath) && File.Exists(AssemblyFilePath))
                {
                    isFileFound = true;
                    byte[] binaryData = File.ReadAllBytes(AssemblyFilePath);

                    if (binaryData != null && binaryData.Length > 0)
                    {
                        AssemblyData = Assembly.Load(binaryData);
                    }
                }
            }
            catch (Exception ex)
            {
                if (isFileFound)
                {
                    string exErrorMessage = string.Empty;

                    if (ex != null && !string.IsNullOrEmpty(ex.Message))
                    {
                        exErrorMessage = ex.Message;
                    }

                    throw new Exception(string.Format("OkumaHatası: {0} pathinde dosya bulundu fakat erişim hakkı yok ya da bloklu olmasından dolayı okunamıyor: Hata detayı: {1}", AssemblyFilePath, exErrorMessage));
                }
            }

            #endregion

            return AssemblyData;
        }

        #endregion
    }
}
