namespace Tekla.BIM.Internal.Reflection
{
    using System;
    using System.Reflection;

    public static class MemberInfoExtensions
    {
        /// <summary>
        /// A typed wrapper whose inherit flag defaults to true.
        /// </summary>
        public static T[] GetCustomAttributes<T>(this MemberInfo member, bool inherit = true) where T : Attribute
        {
            object[] untypedAttributes = member.GetCustomAttributes(typeof(T), inherit);
            var typedAttributes = new T[untypedAttributes.Length];
            for (int i = 0; i < untypedAttributes.Length; ++i)
            {
                // The cast cannot fail, because the lookup was filtered by typeof(T).
                typedAttributes[i] = (T)untypedAttributes[i];
            }
            return typedAttributes;
        }
    }
}
