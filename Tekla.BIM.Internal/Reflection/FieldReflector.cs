/*
 * Reads and writes non-public fields by name through reflection. The public methods check their
 * inputs, then share GetFieldInfo, which searches the given type and then each base type, and
 * GetFieldValue, which adds type and null checks on the value read. Instance methods pass the
 * target and static ones pass null, and that null or non-null instance is also what selects static
 * or instance lookup.
 */
namespace Tekla.BIM.Internal.Reflection
{
    using System;
    using System.Reflection;

    public static class FieldReflector
    {
        public static TField GetInstanceField<TField>(this object target, string fieldName, bool canBeNull = false)
        {
            Assert.IsNotNull(target, "The input instance cannot be null.");
            Assert.IsNotNullOrEmpty(fieldName, "The field name cannot be null nor empty.");

            // Uses the runtime type of target, so fields declared on a derived class are found
            // even when target is typed as a base.
            return target.GetType().GetFieldValue<TField>(fieldName, target, canBeNull);
        }

        public static TField GetStaticField<TField>(this Type type, string fieldName, bool canBeNull = false)
        {
            Assert.IsNotNull(type, "The input type cannot be null.");
            Assert.IsNotNullOrEmpty(fieldName, "The field name cannot be null nor empty.");

            return type.GetFieldValue<TField>(fieldName, null, canBeNull);
        }

        public static void SetInstanceField<TField>(this object target, string fieldName, TField fieldValue)
        {
            Assert.IsNotNull(target, "The input instance cannot be null.");
            Assert.IsNotNullOrEmpty(fieldName, "The field name cannot be null nor empty.");

            target.GetType().SetFieldValue(fieldName, target, fieldValue);
        }

        public static void SetStaticField(this Type type, string fieldName, object fieldValue)
        {
            Assert.IsNotNull(type, "The input type cannot be null.");
            Assert.IsNotNullOrEmpty(fieldName, "The field name cannot be null nor empty.");

            type.SetFieldValue(fieldName, null, fieldValue);
        }

        /// <summary>
        /// The read never throws: any exception, such as a field holding a string read as int,
        /// gives default and false.
        /// </summary>
        public static bool TryGetValue<TValue>(this FieldInfo fieldInfo, object obj, out TValue value)
        {
            try
            {
                value = (TValue)fieldInfo.GetValue(obj);
                return true;
            }
            catch
            {
                value = default(TValue);
                return false;
            }
        }

        private static FieldInfo GetFieldInfo(this Type type, string fieldName, bool instanceField, bool setField = false)
        {
            // Only non-public fields match, so a public field fails the assertion below.
            BindingFlags bindingFlags = BindingFlags.NonPublic | BindingFlags.GetField;
            bindingFlags |= setField ? BindingFlags.SetField : 0;
            bindingFlags |= instanceField ? BindingFlags.Instance : BindingFlags.Static;
            // DeclaredOnly with the walk up BaseType is needed because private fields of a base
            // class are not returned when querying a derived type.
            bindingFlags |= BindingFlags.DeclaredOnly;

            FieldInfo fieldInfo = null;

            for (Type currentType = type; currentType != null; currentType = currentType.BaseType)
            {
                fieldInfo = currentType.GetField(fieldName, bindingFlags);
                if (fieldInfo != null)
                {
                    break;
                }
            }

            // The first match from the most derived type wins, so where a base class has a field
            // of the same name, the derived one is used.
            Assert.IsNotNull(fieldInfo, "Failed to get the field info for \"{0}\" from type \"{1}\". Check the field name.", fieldName, type.Name);
            return fieldInfo;
        }

        private static TField GetFieldValue<TField>(this Type type, string fieldName, object instance, bool canBeNull)
        {
            string instanceStr = (instance != null) ? "instance of " : string.Empty;

            object value = type.GetFieldInfo(fieldName, instance != null).GetValue(instance);

            if (value != null)
            {
                // A null value skips the type check; a field holding a string read as Uri fails
                // here.
                Assert.IsInstanceOf<TField>(value, "Field \"{0}\" from {1}type \"{2}\" is of an unexpected type. Check the field declaration.", fieldName, instanceStr, type.Name);
            }

            // Null is rejected unless canBeNull is true.
            if (!canBeNull)
            {
                Assert.IsNotNull(value, "Field \"{0}\" from {1}type \"{2}\" is not expected to be null. Check the field initialization or testing code.", fieldName, instanceStr, type.Name);
            }

            return (TField)value;
        }

        private static void SetFieldValue<TField>(this Type type, string fieldName, object instance, TField fieldValue)
        {
            type.GetFieldInfo(fieldName, instance != null, true).SetValue(instance, fieldValue);
        }
    }
}
