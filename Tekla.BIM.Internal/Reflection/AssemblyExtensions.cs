/*
 * Loads each assembly the given one references directly, by name, into the current domain.
 */
namespace Tekla.BIM.Internal.Reflection
{
    using System.Reflection;

    public static class AssemblyExtensions
    {
        public static void LoadReferencedAssemblies(this Assembly assembly)
        {
            foreach (AssemblyName assemblyName in assembly.GetReferencedAssemblies())
            {
                // A failing load throws and leaves later references unloaded.
                Assembly.Load(assemblyName);
            }
        }
    }
}
