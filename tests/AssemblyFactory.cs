using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;

namespace Tekla.Tests
{
    /// <summary>
    /// Writes small assemblies to disk for the resolver tests.
    /// </summary>
    internal static class AssemblyFactory
    {
        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "tekla-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Saves an assembly with one public class, derived from baseType when given, and returns that class.
        /// </summary>
        public static Type Emit(string folder, string name, string version = "1.0.0.0", Type baseType = null)
        {
            var assemblyName = new AssemblyName(name) { Version = new Version(version) };
            var builder = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Save, folder);
            var module = builder.DefineDynamicModule(name, name + ".dll");
            var probe = module.DefineType(name + ".Probe", TypeAttributes.Public, baseType).CreateType();
            builder.Save(name + ".dll");
            return probe;
        }
    }
}
