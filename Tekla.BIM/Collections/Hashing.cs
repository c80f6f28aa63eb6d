using System.Collections;
using System.Linq;

namespace Tekla.BIM.Collections
{
    public static class Hashing
    {
        /// <summary>
        /// Combines the hash codes of the values; a sequence other than a string adds the hashes of
        /// its items, so equal lists hash alike. A null value adds zero.
        /// </summary>
        public static int GetHashCode(params object[] values)
        {
            unchecked
            {
                int hash = 17;
                foreach (var value in values)
                {
                    var items = value as IEnumerable;
                    hash = (hash * 31) + (items != null && !(value is string) ? GetHashCode(items.Cast<object>().ToArray()) : (value == null ? 0 : value.GetHashCode()));
                }

                return hash;
            }
        }
    }
}
