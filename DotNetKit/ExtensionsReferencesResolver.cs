/*
 * Indexes managed DLLs found under configured folders by assembly full name and loads them when
 * the runtime cannot resolve an assembly itself. Either RegisterResolver overload first replaces
 * the four indexes and the cache with empty ones, then scans folders recursively to fill them, and
 * only then subscribes the handler to AppDomain.AssemblyResolve. For each request, the handler
 * skips resource and XmlSerializers assemblies and returns an already loaded assembly with the
 * same full name. Failing that, it checks the cache, then tries an exact full-name match and then
 * a simple-name match, each across the four indexes in one fixed order.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace DotNetKit
{
    public static class ExtensionsReferencesResolver
    {
        /// <summary>
        /// CodeBase is a file URI; its local path gives the file whose parent folder is the base
        /// for relative paths.
        /// </summary>
        private static readonly string ExecutingPath = Directory.GetParent(new Uri(typeof(ExtensionsReferencesResolver).Assembly.CodeBase).LocalPath).ToString();

        /// <summary>
        /// DLLs from the configured feature folders, keyed by AssemblyName.FullName; searched last
        /// in both lookup passes.
        /// </summary>
        private static Dictionary<string, AssemblyNameAndPath> dllsToBeUsedAsReferencesForFeatures;

        /// <summary>
        /// DLLs under plugins\Tekla beside this assembly; searched third in both passes.
        /// </summary>
        private static Dictionary<string, AssemblyNameAndPath> dllsToBeUsedAsReferencesForPluginsInInstallation;

        /// <summary>
        /// DLLs from caller-supplied paths; searched second, and the only index the single-argument
        /// overload fills.
        /// </summary>
        private static Dictionary<string, AssemblyNameAndPath> dllsToBeUsedAsReferencesForExternalPaths;

        /// <summary>
        /// DLLs under the user extensions folder outside any Features subfolder; searched first in
        /// both passes.
        /// </summary>
        private static Dictionary<string, AssemblyNameAndPath> dllsToBeUsedAsReferencesForPluginsInEnvironments;

        /// <summary>
        /// Filled only by simple-name matches, so a repeated request for the same full name skips
        /// the index scans.
        /// </summary>
        private static ConcurrentDictionary<string, Assembly> cachedAssemblies;

        /// <summary>
        /// Pairs a DLL's file path with the AssemblyName read from its metadata, which is read
        /// without loading the file.
        /// </summary>
        internal class AssemblyNameAndPath
        {
            public string FilePath { get; set; }

            public AssemblyName AssemblyName { get; set; }
        }

        /// <summary>
        /// featuresFolders is a semicolon-separated list and must not be null, because it is split
        /// without a check. Relative folders, here and in externalPaths, are resolved against the
        /// folder of this assembly.
        /// </summary>
        public static void RegisterResolver(string featuresFolders, string userExtensionsFolder, IList<string> externalPaths = null)
        {
            cachedAssemblies = new ConcurrentDictionary<string, Assembly>();

            dllsToBeUsedAsReferencesForFeatures = new Dictionary<string, AssemblyNameAndPath>();
            dllsToBeUsedAsReferencesForPluginsInInstallation = new Dictionary<string, AssemblyNameAndPath>();
            dllsToBeUsedAsReferencesForExternalPaths = new Dictionary<string, AssemblyNameAndPath>();
            dllsToBeUsedAsReferencesForPluginsInEnvironments = new Dictionary<string, AssemblyNameAndPath>();

            CacheFeaturesReferenceDlls(featuresFolders, dllsToBeUsedAsReferencesForFeatures);
            // For example, if this assembly sits in C:\App, this scans C:\App\plugins\Tekla and
            // all of its subfolders.
            CachePluginReferencesFromFolder(Path.Combine(ExecutingPath, @"plugins\Tekla"), new List<string>(), dllsToBeUsedAsReferencesForPluginsInInstallation);

            // Files under a Features subfolder of the user extensions folder are left out of
            // this index.
            CachePluginReferencesFromFolder(userExtensionsFolder, new List<string> { Path.DirectorySeparatorChar + "Features" + Path.DirectorySeparatorChar }, dllsToBeUsedAsReferencesForPluginsInEnvironments);

            // A null externalPaths leaves that index empty.
            if (externalPaths != null)
            {
                foreach (var customPath in externalPaths)
                {
                    string path = ToAbsolutePath(customPath);
                    CachePluginReferencesFromFolder(path, new List<string>(), dllsToBeUsedAsReferencesForExternalPaths);
                }
            }

            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomainAssemblyResolve;
        }

        /// <summary>
        /// Leaves the features, installation and environment indexes empty, so only external paths,
        /// the cache and the legacy fallback can supply assemblies.
        /// </summary>
        public static void RegisterResolver(IList<string> customPaths)
        {
            cachedAssemblies = new ConcurrentDictionary<string, Assembly>();

            dllsToBeUsedAsReferencesForFeatures = new Dictionary<string, AssemblyNameAndPath>();
            dllsToBeUsedAsReferencesForPluginsInInstallation = new Dictionary<string, AssemblyNameAndPath>();
            dllsToBeUsedAsReferencesForExternalPaths = new Dictionary<string, AssemblyNameAndPath>();
            dllsToBeUsedAsReferencesForPluginsInEnvironments = new Dictionary<string, AssemblyNameAndPath>();

            if (customPaths != null)
            {
                foreach (var customPath in customPaths)
                {
                    string path = ToAbsolutePath(customPath);
                    CachePluginReferencesFromFolder(path, new List<string>(), dllsToBeUsedAsReferencesForExternalPaths);
                }
            }

            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomainAssemblyResolve;
        }

        private static Assembly CurrentDomainAssemblyResolve(object sender, ResolveEventArgs args)
        {
            var requestedAssembly = new AssemblyName(args.Name);

            // resources and xml serializes assemblies are compiled with fixed names, skip them
            if (requestedAssembly.Name.EndsWith(".resources", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            if (requestedAssembly.Name.EndsWith(".XmlSerializers", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            // Try to find it already loaded.
            var assembly =
                AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(
                    x => x.GetName().FullName.Equals(requestedAssembly.FullName, StringComparison.OrdinalIgnoreCase));

            if (assembly != default(Assembly))
            {
                return assembly;
            }

            if (cachedAssemblies.ContainsKey(requestedAssembly.FullName))
            {
                return cachedAssemblies[requestedAssembly.FullName];
            }

            // Try to find it from the list data.
            assembly = LookupAssemblyFromListUsingFullName(dllsToBeUsedAsReferencesForPluginsInEnvironments, requestedAssembly.FullName, args);
            if (assembly != null)
            {
                return assembly;
            }

            assembly = LookupAssemblyFromListUsingFullName(dllsToBeUsedAsReferencesForExternalPaths, requestedAssembly.FullName, args);
            if (assembly != null)
            {
                return assembly;
            }

            assembly = LookupAssemblyFromListUsingFullName(dllsToBeUsedAsReferencesForPluginsInInstallation, requestedAssembly.FullName, args);
            if (assembly != null)
            {
                return assembly;
            }

            assembly = LookupAssemblyFromListUsingFullName(dllsToBeUsedAsReferencesForFeatures, requestedAssembly.FullName, args);
            if (assembly != null)
            {
                return assembly;
            }

            // Second pass, simple name only, ignoring version, culture and key; for example, a
            // request for Foo 2.0 with only Foo 1.0 indexed returns Foo 1.0.
            assembly = LookupAssemblyFromListUsingName(dllsToBeUsedAsReferencesForPluginsInEnvironments, requestedAssembly.Name, args);
            if (assembly != null)
            {
                // Stored under the requested full name, for example Foo 2.0, even though the
                // loaded assembly may report Foo 1.0.
                cachedAssemblies[requestedAssembly.FullName] = assembly;
                return assembly;
            }

            assembly = LookupAssemblyFromListUsingName(dllsToBeUsedAsReferencesForExternalPaths, requestedAssembly.Name, args);
            if (assembly != null)
            {
                cachedAssemblies[requestedAssembly.FullName] = assembly;
                return assembly;
            }

            assembly = LookupAssemblyFromListUsingName(dllsToBeUsedAsReferencesForPluginsInInstallation, requestedAssembly.Name, args);
            if (assembly != null)
            {
                cachedAssemblies[requestedAssembly.FullName] = assembly;
                return assembly;
            }

            assembly = LookupAssemblyFromListUsingName(dllsToBeUsedAsReferencesForFeatures, requestedAssembly.Name, args);
            if (assembly != null)
            {
                cachedAssemblies[requestedAssembly.FullName] = assembly;
                return assembly;
            }

            // Temp fix for custom keys legacy assembly. We have to compile old version of the dll using the old strong key which have another public toke, while the latest stable X is using the new.
            if (requestedAssembly.FullName.Contains("Tekla.Structures.CustomPropertyPlugin"))
            {
                // This path is plugins directly under this assembly's folder, not plugins\Tekla; a
                // failed load is traced and the handler falls through to null.
                string tempAssemblyToTryAndUse = Path.Combine(ExecutingPath, "plugins", "Tekla.Structures.CustomPropertyPlugin.dll");
                try
                {
                    return Assembly.LoadFrom(tempAssemblyToTryAndUse);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("Partial Name: Something went wrong: Cannot Load >{0}< because {1} requestion assembly: {2}", requestedAssembly.FullName, ex.Message, args.RequestingAssembly));
                    System.Diagnostics.Trace.WriteLine(string.Format("Stack >{0}< ", Environment.StackTrace));
                }
            }

            // Null tells the runtime this handler could not supply the assembly.
            return null; // Never found it = null...
        }

        /// <summary>
        /// Returns the load result of the first matching entry, even when that load fails, without
        /// trying later entries in the same index; the caller then moves on to the next index.
        /// </summary>
        private static Assembly LookupAssemblyFromListUsingName(IDictionary<string, AssemblyNameAndPath> lookUpDictionary, string name, ResolveEventArgs args)
        {
            foreach (var kvp in lookUpDictionary)
            {
                if (kvp.Value.AssemblyName.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    return LoadAssemblyFromDisk(kvp.Value, args);
                }
            }

            return null;
        }

        /// <summary>
        /// The key is AssemblyName.FullName, so this is an exact, case-sensitive dictionary match.
        /// </summary>
        private static Assembly LookupAssemblyFromListUsingFullName(IDictionary<string, AssemblyNameAndPath> lookUpDictionary, string fullName, ResolveEventArgs args)
        {
            if (lookUpDictionary.ContainsKey(fullName))
            {
                return LoadAssemblyFromDisk(lookUpDictionary[fullName], args);
            }

            return null;
        }

        /// <summary>
        /// Any load exception is traced with the requested name and the requesting assembly; the
        /// null result lets the caller try the next index.
        /// </summary>
        private static Assembly LoadAssemblyFromDisk(AssemblyNameAndPath assemblyNameAndPath, ResolveEventArgs args)
        {
            try
            {
                return Assembly.LoadFrom(assemblyNameAndPath.FilePath);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Partial Name: Something went wrong: Cannot Load >{0}< because {1} requestion assembly: {2}", assemblyNameAndPath.AssemblyName.FullName, ex.Message, args.RequestingAssembly));
                System.Diagnostics.Trace.WriteLine(string.Format("Stack >{0}< ", Environment.StackTrace));
            }

            return null;
        }

        /// <summary>
        /// Across several calls into the same index, the first path scanned wins on duplicate full
        /// names; for example, Foo 1.0 in two external paths keeps the copy from the earlier path.
        /// </summary>
        private static void CachePluginReferencesFromFolder(string basePathDirectory, IList<string> exclusions, IDictionary<string, AssemblyNameAndPath> dllsToBeUsedAsReferences)
        {
            foreach (var pair in EnumerateDllReferencesFromPathAndSubFolders(basePathDirectory, exclusions))
            {
                if (!dllsToBeUsedAsReferences.ContainsKey(pair.Key))
                {
                    dllsToBeUsedAsReferences.Add(pair.Key, pair.Value);
                }
            }
        }

        private static void CacheFeaturesReferenceDlls(string configuredSettingsFolders, IDictionary<string, AssemblyNameAndPath> dllsToBeUsedAsReferencesForFeaturesIn)
        {
            var folders = new List<string>();
            // Empty entries from ";;" are dropped; only an entry exactly equal to "Features"
            // (case-sensitive) is skipped, while ".\Features" or "features" are kept.
            foreach (var item in configuredSettingsFolders.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
            {
                // We do not support nested customer structures so don't allow configured features to begin with only "Features" but support .\Features or features
                if (!item.Equals("Features"))
                {
                    folders.Add(ToAbsolutePath(item));
                }
            }

            // Custom tools do not have a structure look for feature.dll files
            var exclusion = new List<string> { "Feature.dll" };

            foreach (var path in folders)
            {
                foreach (var pair in EnumerateDllReferencesFromPathAndSubFolders(path, exclusion))
                {
                    if (!dllsToBeUsedAsReferencesForFeaturesIn.ContainsKey(pair.Key))
                    {
                        dllsToBeUsedAsReferencesForFeaturesIn.Add(pair.Key, pair.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Enumerates the dlls from path including all the subfolders.
        /// </summary>
        /// <param name="basePath">The base path.</param>
        /// <param name="exclusion">List/Array of skipping rule.</param>
        /// <returns>Enumerates a collection of assemblyname and filepath.</returns>
        private static Dictionary<string, AssemblyNameAndPath> EnumerateDllReferencesFromPathAndSubFolders(string basePath, IList<string> exclusion)
        {
            // A missing folder yields an empty result rather than an exception.
            var dictionaryToReturn = new Dictionary<string, AssemblyNameAndPath>();
            if (!Directory.Exists(basePath))
            {
                return dictionaryToReturn;
            }

            // Non-DLL failures such as access errors are not caught here and reach the caller.
            var dlls = Directory.GetFiles(basePath, "*.dll", SearchOption.AllDirectories);
            foreach (var filePath in dlls)
            {
                if (exclusion.Count > 0)
                {
                    // Case-sensitive substring test on the whole path; for example, "\Features\"
                    // excludes C:\ext\Features\a.dll but not C:\ext\features\a.dll.
                    if (exclusion.FirstOrDefault(x => filePath.Contains(x)) != null)
                    {
                        continue;
                    }
                }

                try
                {
                    // Throws BadImageFormatException for native DLLs, which are traced and skipped
                    // below.
                    AssemblyName assemblyName = AssemblyName.GetAssemblyName(filePath);
                    // Within one folder tree, the first file that Directory.GetFiles returns keeps
                    // a duplicate full name.
                    if (dictionaryToReturn.ContainsKey(assemblyName.FullName))
                    {
                        continue;
                    }

                    dictionaryToReturn.Add(assemblyName.FullName, new AssemblyNameAndPath { AssemblyName = assemblyName, FilePath = filePath });
                }
                catch (BadImageFormatException ex)
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("Skip reference because not manage {0} : {1}", filePath, ex.Message));
                }
            }

            return dictionaryToReturn;
        }

        private static string ToAbsolutePath(string path)
        {
            // A rooted path is kept as given; a relative one such as "libs" becomes the "libs"
            // folder under this assembly's folder.
            if (Path.IsPathRooted(path))
            {
                return path;
            }

            return Path.Combine(ExecutingPath, path);
        }
    }
}
