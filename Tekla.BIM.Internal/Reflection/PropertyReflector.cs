/*
 * Reads and writes properties by name through reflection, public or not. Instance methods pass the
 * target and static ones pass null, and that choice also selects the Instance or Static binding
 * flag. Reads use one GetProperty call on the given type, while writes walk the type and its bases
 * one level at a time; both report failures as AssertionException.
 */
namespace Tekla.BIM.Internal.Reflection
{
    using System.Reflection;

    public static class PropertyReflector
    {
        public static TProperty GetInstanceProperty<TProperty>(this object target, string propertyName, bool canBeNull = false)
        {
            Assert.IsNotNull(target, "The input instance cannot be null.");
            Assert.IsNotNullOrEmpty(propertyName, "The property name cannot be null nor empty.");

            // The runtime type of target is searched, so properties added by a derived class are
            // found.
            return target.GetType().GetPropertyValue<TProperty>(propertyName, target, canBeNull);
        }

        public static TProperty GetStaticProperty<TProperty>(this System.Type type, string propertyName, bool canBeNull = false)
        {
            Assert.IsNotNull(type, "The input type cannot be null.");
            Assert.IsNotNullOrEmpty(propertyName, "The property name cannot be null nor empty.");

            return type.GetPropertyValue<TProperty>(propertyName, null, canBeNull);
        }

        public static void SetInstanceProperty<TProperty>(this object target, string propertyName, TProperty propertyValue)
        {
            Assert.IsNotNull(target, "The input instance cannot be null.");
            Assert.IsNotNullOrEmpty(propertyName, "The property name cannot be null nor empty.");

            target.GetType().SetPropertyValue(propertyName, target, propertyValue);
        }

        /// <summary>
        /// Example: SetStaticProperty(typeof(C), "Limit", 3) finds Limit on C or, failing that, on
        /// one of C's base types.
        /// </summary>
        public static void SetStaticProperty<TProperty>(this System.Type type, string propertyName, TProperty propertyValue)
        {
            Assert.IsNotNull(type, "The input type cannot be null.");
            Assert.IsNotNullOrEmpty(propertyName, "The property name cannot be null nor empty.");

            type.SetPropertyValue(propertyName, null, propertyValue);
        }

        private static TProperty GetPropertyValue<TProperty>(this System.Type type, string propertyName, object instance, bool canBeNull)
        {
            string instanceStr = (instance != null) ? "instance of " : string.Empty;

            BindingFlags bindingFlags =
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy | BindingFlags.GetProperty
                | (instance != null ? BindingFlags.Instance : BindingFlags.Static);

            // More than one matching property, such as overloaded indexers, makes GetProperty
            // throw AmbiguousMatchException instead of asserting.
            PropertyInfo propertyInfo = type.GetProperty(propertyName, bindingFlags);
            Assert.IsNotNull(
                propertyInfo, 
                "Failed to get the property info for \"{0}\" from type \"{1}\". Check the property name.",
                propertyName,
                type.Name);

            // Passing no index means only non-indexed properties can be read this way.
            object value = propertyInfo.GetValue(instance, null);
            // Same rules as field reads: null skips the type check, an int property read as long
            // fails it, and null passes only when canBeNull is true.
            if (value != null)
            {
                Assert.IsInstanceOf<TProperty>(
                    value, 
                    "Property \"{0}\" from {1}type \"{2}\" is of an unexpected type. Check the property declaration.",
                    propertyName,
                    instanceStr,
                    type.Name);
            }

            if (!canBeNull)
            {
                Assert.IsNotNull(
                    value, 
                    "Property \"{0}\" from {1}type \"{2}\" is not expected to be null. Check the property initialization or testing code.",
                    propertyName,
                    instanceStr,
                    type.Name);
            }

            return (TProperty)value;
        }

        private static void SetPropertyValue<TProperty>(this System.Type type, string propertyName, object instance, TProperty propertyValue)
        {
            BindingFlags bindingFlags =
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.SetProperty
                | (instance != null ? BindingFlags.Instance : BindingFlags.Static);

            // DeclaredOnly with the loop over BaseType finds setters on base types, including
            // private properties declared there, starting from the most derived type.
            bindingFlags |= BindingFlags.DeclaredOnly;

            PropertyInfo propertyInfo = null;

            for (System.Type currentType = type; currentType != null; currentType = currentType.BaseType)
            {
                propertyInfo = currentType.GetProperty(propertyName, bindingFlags);
                if (propertyInfo != null)
                {
                    break;
                }
            }

            Assert.IsNotNull(
                propertyInfo,
                "Failed to get the property info for \"{0}\" from type \"{1}\". Check the property name.",
                propertyName,
                type.Name);

            // Checked before SetValue so a get-only property fails with an assertion naming type
            // and property rather than a reflection exception.
            Assert.IsTrue(
                propertyInfo.CanWrite,
                "Unable to write to \"{0}.{1}\". Verify that the property actually has a setter.",
                type.Name,
                propertyName);

            // A value that doesn't fit the property type makes SetValue throw ArgumentException.
            propertyInfo.SetValue(instance, propertyValue, null);
        }
    }
}
