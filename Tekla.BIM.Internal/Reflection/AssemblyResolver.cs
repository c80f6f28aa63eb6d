/*
 * Lets the current app domain find assemblies in one directory: the constructor lists its .dll
 * files and hooks AssemblyResolve, and each failed load by name is matched against that list and
 * loaded from the directory. Dispose unhooks the handler.
 */
using System;

namespace Tekla.BIM.Internal.Reflection
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    public class AssemblyResolver : IDisposable
    {
        private const string AssemblyExtension = ".dll";

        private readonly ICollection<string> assemblyNames;
        private readonly string directory;

        public AssemblyResolver(string assemblyDirectory)
        {
            this.directory = assemblyDirectory;
            // The directory is listed once here; files added later are not seen.
            string[] dlls = Directory.GetFiles(assemblyDirectory);
            this.assemblyNames =
                new List<string>(
                    dlls.Where(file => Path.GetExtension(file) == AssemblyExtension)
                        .Select(Path.GetFileNameWithoutExtension));

            AppDomain.CurrentDomain.AssemblyResolve += this.OnAssemblyResolve;
        }

        public void Dispose()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= this.OnAssemblyResolve;
            this.assemblyNames.Clear();
        }

        private Assembly OnAssemblyResolve(object sender, ResolveEventArgs e)
        {
            try
            {
                int commaIndex = e.Name.IndexOf(",");
                string assemblyName = commaIndex >= 0 ? e.Name.Substring(0, commaIndex) : e.Name;

                string file = this.assemblyNames.FirstOrDefault(f => f.Equals(assemblyName, StringComparison.InvariantCultureIgnoreCase));
                return file != null ? Assembly.LoadFrom(Path.Combine(this.directory, file + AssemblyExtension)) : null;
            }
            catch
            {
                // Any load failure returns null, so resolution goes on as if this handler had no
                // match.
                return null;
            }
        }
    }
}
