namespace Tekla.Structures.Dialog.Data
{
    using System.Collections;
    using global::Tekla.Structures.Internal;
    using global::Tekla.Structures.Model;

    /// <summary>
    /// Provides functionalities to get The values of the applied attributes of the current component.
    /// </summary>
    public static class DialogData
    {
        /// <summary>
        /// Static cache shared by all callers; it stays null until GetCurrentValuesFromTs runs.
        /// </summary>
        private static IDictionary dictionary = null;
        private static string componentName = null;

        /// <summary>
        /// Sets the current values to the target component, if the current data stored under provided component's name.
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public static bool SetCurrentValues(this BaseComponent component)
        {
            // The name check runs before the dictionary is touched, so a matching name before any
            // GetCurrentValuesFromTs call is impossible except when both names are null, which
            // would throw on Name.Equals.
            if (component == null || component.Name.Equals(DialogData.componentName) == false || dictionary.Keys.Count == 0)
                return false;

            foreach (var key in dictionary.Keys)
            {
                var value = dictionary[key];
                // Only int, double and string values are applied; values of other types are
                // silently skipped.
                if (value is int)
                    component.SetAttribute(key as string, (int)value);
                else if (value is double)
                    component.SetAttribute(key as string, (double)value);
                else if (value is string)
                    component.SetAttribute(key as string, value as string);
            }

            return true;
        }

        /// <summary>
        /// Applies the cached position values to the target object, if it matches the previously cached component's name.
        /// </summary>
        /// <param name="customPart"></param>
        /// <returns></returns>
        public static bool ApplyCurrentPositionValues(this CustomPart customPart)
        {
            // Returns true whenever names match and the cache is non-empty, even if no key was a
            // position setting.
            if (customPart == null || customPart.Name.Equals(DialogData.componentName) == false || dictionary.Keys.Count == 0)
                return false;

            foreach (var key in dictionary.Keys)
            {
                var value = dictionary[key];

                var keyString = key as string;
                // Ints are treated as position options and doubles as offsets; unknown key names
                // fall through both setters without effect.
                if (keyString != null && value is int)
                    customPart.SetPositionOption(keyString, (int)value);
                else if (keyString != null && value is double)
                    customPart.SetPositionOffset(keyString, (double)value);
            }
            return true;
        }

        /// <summary>
        /// Stores the current values from the data storage under the given component name.
        /// </summary>
        /// <param name="name"></param>
        public static void GetCurrentValuesFromTs(string name)
        {
            var dataStorage = new StructuresDataStorage();
            // Each call replaces the whole cache and its owner name; earlier values are not
            // merged.
            dictionary = dataStorage.GetVariables();
            componentName = name;
        }

        /// <summary>
        /// Sets the position options from the cache data to the target customPart attributes.
        /// </summary>
        /// <param name="customPart"></param>
        /// <param name="attributeName"></param>
        /// <param name="value"></param>
        private static void SetPositionOption(this CustomPart customPart, string attributeName, int value)
        {
            // Key names are matched exactly and case-sensitively; the int is cast to the enum
            // without range checking.
            if (attributeName.Equals("AtDepth"))
                customPart.Position.Depth = (Position.DepthEnum)value;
            if (attributeName.Equals("OnPlane"))
                customPart.Position.Plane = (Position.PlaneEnum)value;
            if (attributeName.Equals("Rotation"))
                customPart.Position.Rotation = (Position.RotationEnum)value;
        }

        /// <summary>
        /// Sets the position offsets from the cache data to the target customPart attributes.
        /// </summary>
        /// <param name="customPart"></param>
        /// <param name="attributeName"></param>
        /// <param name="value"></param>
        private static void SetPositionOffset(this CustomPart customPart, string attributeName, double value)
        {
            if (attributeName.Equals("AtDepthValue"))
                customPart.Position.DepthOffset = value;
            if (attributeName.Equals("OnPlaneValue"))
                customPart.Position.PlaneOffset = value;
            if (attributeName.Equals("RotationValue"))
                customPart.Position.RotationOffset = value;
        }
    }
}
