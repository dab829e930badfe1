/*
 * Tests PluginHelper's assembly resolver and PluginInfo's Base64 icon decoding. The resolver test
 * builds tiny assemblies at run time in two places: a folder named after the plug-in, and the same
 * name under Plugins.sxs, both inside the helper's output folder. It then loads them by name, so
 * the runtime's failed binds go to the resolver. A referenced dll is also resolved twice by hand,
 * to check that the same Assembly object comes back.
 */
using Microsoft.CSharp;
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;
using Xunit;
using ZENMETRA.Plugin.LogoPlugins.Helpers;
using ZENMETRA.Plugin.LogoPlugins.Models;

namespace ArpRest.Tests
{
    public class PluginHelperTests
    {
        /// <summary>
        /// The root under which the test creates the plug-in folders.
        /// </summary>
        private static readonly string OutputFolder = Path.GetDirectoryName(typeof(PluginHelper).Assembly.Location);

        private static void CompileInto(string folder, string assemblyName)
        {
            // Created first because the compiler needs the output folder to exist.
            Directory.CreateDirectory(folder);
            var options = new CompilerParameters { OutputAssembly = Path.Combine(folder, assemblyName + ".dll") };
            // A one-class source is enough to get a loadable dll with the given name; any compile
            // error fails the test.
            var results = new CSharpCodeProvider().CompileAssemblyFromSource(options, "public class Probe {}");
            Assert.False(results.Errors.HasErrors);
        }

        [Fact]
        public void Resolver_finds_dlls_in_the_plugin_folder_and_its_side_by_side_folder()
        {
            CompileInto(Path.Combine(OutputFolder, "ArpRest"), "ProbeInPluginFolder");
            CompileInto(Path.Combine(OutputFolder, "Plugins.sxs", "ArpRest"), "ProbeInSideBySide");
            // A file with a .dll name that is not an assembly, so loading it by name must fail
            // inside the resolver.
            File.WriteAllText(Path.Combine(OutputFolder, "ArpRest", "NotAnAssembly.dll"), "not an assembly");

            PluginHelper.InitializeLogoPluginAssemblyResolver("ArpRest");

            Assert.Equal("ProbeInPluginFolder", Assembly.Load("ProbeInPluginFolder").GetName().Name);
            Assert.Equal("ProbeInSideBySide", Assembly.Load("ProbeInSideBySide").GetName().Name);

            var error = Record.Exception(() => Assembly.Load("NotAnAssembly"));
            // The exception's text must contain this marker.
            Assert.Contains("OkumaHatası", error.ToString());

            // A dll that the helper itself references is loaded once, however often its bind fails.
            string referencedCopy = Path.Combine(OutputFolder, "System.Drawing.dll");
            File.Copy(typeof(System.Drawing.Point).Assembly.Location, referencedCopy, true);
            try
            {
                var args = new ResolveEventArgs("System.Drawing");
                // The resolver is called directly; no null sender is needed for the lookup.
                var first = PluginHelper.LogoPluginAssemblyResolver(null, args);
                Assert.NotNull(first);
                Assert.Same(first, PluginHelper.LogoPluginAssemblyResolver(null, args));
            }
            finally
            {
                // Removed so that later tests bind to the normal copy.
                File.Delete(referencedCopy);
            }
        }

        [Fact]
        public void GetIconBinaryData_decodes_Base64_and_gives_null_for_none_or_bad_text()
        {
            // "AQID" is the Base64 of bytes 1, 2, 3; empty text and invalid Base64 both give null.
            Assert.Equal(new byte[] { 1, 2, 3 }, new PluginInfo { PluginIconBase64String = "AQID" }.GetIconBinaryData());
            Assert.Null(new PluginInfo { PluginIconBase64String = "" }.GetIconBinaryData());
            Assert.Null(new PluginInfo { PluginIconBase64String = "not base64!" }.GetIconBinaryData());
        }
    }
}
