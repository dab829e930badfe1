/*
 * Supplies plugin dlls that the runtime cannot bind on its own, by hooking
 * AppDomain.AssemblyResolve. For each failed bind it first looks for a dll that the helper's own
 * assembly references and that sits in the helper's folder. If that finds nothing, it searches a
 * static list of dll paths gathered from the plugin's folder, both under the helper's folder and
 * under a Plugins.sxs subfolder. Both searches load the dll from bytes and keep the loaded
 * assembly, so a repeated request returns the same instance. The path list is filled once, either
 * by InitializeLogoPluginAssemblyResolver or lazily on the first miss, and is then reused for
 * every later lookup.
 */
namespace ZENMETRA.Plugin.LogoPlugins.Helpers
{
    using Models;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    public static class PluginHelper
    {
        #region Variables and Settings

        /// <summary>
        /// Null until the first fill. Entries are only ever added, and each entry loads its
        /// assembly on demand and keeps it.
        /// </summary>
        private static List<PluginAssemblyInfo> _tigerPluginsAssemblyCache;

        /// <summary>
        /// Dlls loaded from the helper's own folder, by path, so a repeated bind gets the same
        /// assembly.
        /// </summary>
        private static Dictionary<string, Assembly> _referencedAssemblyCache = new Dictionary<string, Assembly>();

        #endregion

        #region Public Methods

        /// <summary>
        /// Call this before any code that needs a plugin dll runs. The folder name passed in
        /// becomes both the subfolder that is searched and the plugin name recorded on each cached
        /// entry.
        /// </summary>
        public static void InitializeLogoPluginAssemblyResolver(string callingPluginFolderName)
        {
            AppDomain.CurrentDomain.AssemblyResolve += LogoPluginAssemblyResolver;

            // Filling the cache here avoids the lazy fill in the resolver, which would guess the
            // plugin name from the requesting assembly instead.
            FillPluginAssemblyCache(callingPluginFolderName);
        }

        public static Assembly LogoPluginAssemblyResolver(object sender, ResolveEventArgs args)
        {
            Assembly assemblyData = null;

            int commaIndex = args.Name.IndexOf(",");
            string targetAssemblyName = commaIndex >= 0 ? args.Name.Substring(0, commaIndex) : args.Name;
            // The assembly whose reference failed to bind; with none given, only the search over
            // every plugin's dlls can match.
            string pluginName = args.RequestingAssembly != null ? args.RequestingAssembly.GetName().Name : null;

            #region Seek In Executing Plugin Referenced Assemblies

            // The helper's own references are checked first, so a dll beside the helper wins over
            // a same-named dll in a plugin folder.
            assemblyData = GetAssemblyFromExecutingAssemblyReferencedAssemblies(targetAssemblyName);
            if (assemblyData == null)
            {
                #region Seek Assembly Data Cache

                assemblyData = GetAssemblyFromAssemblyCache(targetAssemblyName, pluginName);

                #endregion
            }

            #endregion

            // When both searches find nothing this is null, and the bind fails as it would without
            // the handler.
            return assemblyData;
        }

        /// <summary>
        /// {handle:integration_70}
        /// </summary>
        /// <param name="handleId"></param>
        /// <returns></returns>
        public static string GetPluginHandle(string handleId)
        {
            // Concatenation turns a null handleId into an empty string, which gives "{handle:}".
            // Braces inside handleId are not escaped.
            return "{handle:" + handleId + "}";
        }

        public static string GetRequestParentTag()
        {
            return "parent";
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Only loads a dll that this helper's own assembly references and that sits next to it;
        /// loading from bytes gives an assembly with no Location, and each dll is loaded once and
        /// then kept.
        /// </summary>
        private static Assembly GetAssemblyFromExecutingAssemblyReferencedAssemblies(string targetAssemblyName)
        {
            Assembly assemblyData = null;

            try
            {
                string assemblyFilePath = string.Empty;

                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                AssemblyName[] referenceAssemblyList = executingAssembly.GetReferencedAssemblies();

                if (referenceAssemblyList.Any())
                {
                    // The folder of the helper's own file is used as the folder to search.
                    string executingAssemblyFilePath = executingAssembly.Location;

                    foreach (AssemblyName referenceAssembly in referenceAssemblyList)
                    {
                        if (referenceAssembly.Name == targetAssemblyName)
                        {
                            // For example, with the helper in C:\App and a target of "Foo", this
                            // builds C:\App\Foo.dll. Only names that the helper actually
                            // references reach this line.
                            assemblyFilePath = Path.GetDirectoryName(executingAssemblyFilePath) + "\\" + targetAssemblyName + ".dll";
                            break;
                        }
                    }
                }

                // A path that was already loaded returns the earlier assembly through TryGetValue,
                // without reading the file again.
                if (!string.IsNullOrEmpty(assemblyFilePath) && !_referencedAssemblyCache.TryGetValue(assemblyFilePath, out assemblyData))
                {
                    byte[] binaryData = File.ReadAllBytes(assemblyFilePath);

                    if (binaryData != null && binaryData.Length > 0)
                    {
                        assemblyData = Assembly.Load(binaryData);
                        _referencedAssemblyCache[assemblyFilePath] = assemblyData;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, such as a missing file or a bad image, becomes null. The resolver
                // then goes on to the plugin-folder search instead of throwing.
                assemblyData = null;
            }

            return assemblyData;
        }

        private static Assembly GetAssemblyFromAssemblyCache(string targetAssemblyName, string pluginName)
        {
            Assembly assemblyData = null;

            try
            {
                if (_tigerPluginsAssemblyCache == null)
                {
                    // On a lazy fill, the requesting assembly's name is used as the folder name.
                    // If that name is null, nothing is added, but the list becomes non-null and
                    // empty, so it is never filled again.
                    FillPluginAssemblyCache(pluginName);
                }

                if (_tigerPluginsAssemblyCache != null && _tigerPluginsAssemblyCache.Any())
                {
                    #region Seek For Dll File of Specific Plugin

                    // A dll cached under the same plugin name is preferred, so two plugins that
                    // ship different builds of a same-named dll each get their own copy.
                    PluginAssemblyInfo specificPluginAssemblyInfo = _tigerPluginsAssemblyCache.FirstOrDefault(f => f.AssemblyFileName == targetAssemblyName && f.PluginName == pluginName);

                    if (specificPluginAssemblyInfo != null)
                    {
                        assemblyData = specificPluginAssemblyInfo.Load();
                    }

                    #endregion

                    if (assemblyData == null)
                    {
                        #region Seek For Dll Data from All Plugin Dlls

                        // The fallback takes every plugin's dll with that name, in cache order,
                        // and uses the first one that loads.
                        List<PluginAssemblyInfo> assemblyInfoList = _tigerPluginsAssemblyCache.Where(f => f.AssemblyFileName == targetAssemblyName).ToList();

                        if (assemblyInfoList.Any())
                        {
                            foreach (PluginAssemblyInfo referenceAssemblyInfo in assemblyInfoList)
                            {
                                assemblyData = referenceAssemblyInfo.Load();

                                if (assemblyData != null)
                                {
                                    break;
                                }
                            }
                        }

                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the read error raised by PluginAssemblyInfo.Load, whose message starts with
                // this prefix, is passed up to the caller. Every other error becomes null.
                if (ex != null && !string.IsNullOrEmpty(ex.Message) && ex.Message.StartsWith("OkumaHatası"))
                {
                    throw ex;
                }
                
                assemblyData = null;
            }

            return assemblyData;
        }

        #endregion

        #region Plugin Search and Assembly Cache Methods

        private static void FillPluginAssemblyCache(string pluginName)
        {
            #region Search Plugin Path

            string directoryPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            #endregion

            if (_tigerPluginsAssemblyCache == null)
            {
                _tigerPluginsAssemblyCache = new List<PluginAssemblyInfo>();
            }

            if (!string.IsNullOrEmpty(pluginName))
            {
                // For example, with a root of C:\App and a plugin named "Foo", this searches
                // C:\App\Foo and then C:\App\Plugins.sxs\Foo.
                string searchPath = Path.Combine(directoryPath, pluginName);

                CacheDirectoryAssemblies(searchPath, pluginName);

                // This is a substring test on the whole path, so a root that already contains
                // Plugins.sxs anywhere skips the second search.
                if (!directoryPath.Contains("Plugins.sxs"))
                {
                    // Add -sxs- path
                    directoryPath = Path.Combine(directoryPath, "Plugins.sxs");
                    searchPath = Path.Combine(directoryPath, pluginName);

                    CacheDirectoryAssemblies(searchPath, pluginName);
                }
            }
        }

        private static void CacheDirectoryAssemblies(string searchPath, string pluginName)
        {
            if (Directory.Exists(searchPath))
            {
                #region Search All Dll Files for Dir Path

                // Subfolders are searched as well. Because AssemblyFileName keeps only the bare
                // file name, the same dll in two subfolders gives two entries, and the lookup
                // takes the first one.
                string[] dllFiles = Directory.GetFiles(searchPath, "*.dll", SearchOption.AllDirectories);

                #endregion

                PluginAssemblyInfo assemblyInfo = null;

                foreach (string dllFile in dllFiles)
                {
                    // Deduplicating by full path keeps entries unique when the fill runs more than
                    // once or when two searches reach the same file.
                    if (!_tigerPluginsAssemblyCache.Any(f => f.AssemblyFilePath == dllFile))
                    {
                        #region Cache Dll File Path to Memory

                        assemblyInfo = new PluginAssemblyInfo()
                        {
                            AssemblyFilePath = dllFile,
                            PluginName = pluginName,
                            AssemblyFileName = Path.GetFileNameWithoutExtension(dllFile)
                        };

                        _tigerPluginsAssemblyCache.Add(assemblyInfo);

                        #endregion
                    }
                }
            }
        }

        #endregion
    }
}
