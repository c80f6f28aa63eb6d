namespace Tekla.BIM.Internal.Reflection
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Tekla.BIM.Diagnostics;

    public static class TypeReflector
    {
        /// <summary>
        /// Collects types assignable to T, including T itself, abstract types and interfaces, from
        /// every loaded assembly.
        /// </summary>
        public static List<Type> GetTypes<T>(this AppDomain appDomain)
        {
            var assemblies = appDomain.GetAssemblies();
            var list = new List<Type>();
            foreach (var assembly in assemblies)
            {
                try
                {
                    // An assembly whose types fail to load is skipped completely, and none of its
                    // types are added.
                    list.AddRange(assembly.GetTypes().Where(t => typeof(T).IsAssignableFrom(t)));
                }
                catch
                {
                }
            }

            return list;
        }

        /// <summary>
        /// Creates a new instance for a given type. In case object initializer and parameterless constructor don't exist,
        /// the new instance is created without calling any initialization logic.
        /// </summary>
        /// <typeparam name="T">The main type of the object</typeparam>
        /// <param name="type">Type of the new instance of the object</param>
        /// <returns>Created object</returns>
        public static T CreateInstance<T>(this Type type)
        {
            // Returns the default value instead of throwing when the type cannot be created as T.
            if (type.IsAbstract || type.IsInterface || !typeof(T).IsAssignableFrom(type))
            {
                return default(T);
            }

            try
            {
                return (T)Activator.CreateInstance(type);
            }
            catch (Exception ex)
            {
                // The exception is only logged, and creation falls back to the uninitialized path.
                Debug.WriteLine(ex);
            }

            // No constructor and no field initializer runs, so every field holds its default
            // value.
            return (T)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
        }
    }
}
