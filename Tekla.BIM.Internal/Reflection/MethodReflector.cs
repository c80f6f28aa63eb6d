/*
 * Turns a method found by name into a delegate of type TMethod, bound to a target instance or, for
 * static methods, to none. GetMethod searches the given type, falls back to its base types when
 * nothing matches, then tries each same-named overload until one binds to TMethod's signature.
 */
namespace Tekla.BIM.Internal.Reflection
{
    using System;
    using System.Linq;
    using System.Reflection;

    public static class MethodReflector
    {
        public static TMethod GetInstanceMethod<TMethod>(this object target, string methodName)
        {
            Assert.IsNotNull(target, "The input instance cannot be null.");
            Assert.IsNotNullOrEmpty(methodName, "The method name cannot be null nor empty.");

            return target.GetType().GetMethod<TMethod>(methodName, target);
        }

        public static TMethod GetStaticMethod<TMethod>(this Type type, string methodName)
        {
            Assert.IsNotNull(type, "The input type cannot be null.");
            Assert.IsNotNullOrEmpty(methodName, "The method name cannot be null nor empty.");

            return type.GetMethod<TMethod>(methodName, null);
        }

        private static TMethod GetMethod<TMethod>(this Type type, string methodName, object target)
        {
            // These flags do not return private methods declared on base types, which is why the
            // recursion below walks BaseType.
            BindingFlags bindingFlags =
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy | (target != null
                                                                                                     ? BindingFlags
                                                                                                           .Instance
                                                                                                     : BindingFlags
                                                                                                           .Static);
            var methodInfos =
                type.GetMethods(bindingFlags)
                    .Where(method => method.Name.Equals(methodName, StringComparison.InvariantCulture))
                    .ToList();

            // The walk stops at the first type with any method of this name; if none has one, the
            // assertion below fails on the last type searched.
            if (methodInfos.Count < 1 && type.BaseType != null)
            {
                return type.BaseType.GetMethod<TMethod>(methodName, target);
            }

            Assert.GreaterOrEqual(
                methodInfos.Count,
                1,
                "Failed to get the method info for \"{0}\" from type \"{1}\". Check the method name.",
                methodName,
                type.Name);

            Type methodType = typeof(TMethod);

            TMethod delegateMethod =
                methodInfos.Select(method => Delegate.CreateDelegate(methodType, target, method, false))
                           .Where(method => method != null)
                           .OfType<TMethod>()
                           .FirstOrDefault();

            // Example: asking for Func<int, int> on a type whose only Twice method is void
            // Twice(string) fails here.
            Assert.IsNotNull(
                delegateMethod,
                "Failed to get a delegate to method \"{0}\" from {1}type \"{2}\". The method signature is expected to match {3}.",
                methodName,
                target != null ? "instance of " : string.Empty,
                type.Name,
                methodType);

            return delegateMethod;
        }
    }
}
