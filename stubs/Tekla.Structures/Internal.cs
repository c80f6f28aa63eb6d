// Stand-in: a plain stand-in of the host's store of the values of the open dialog. The host, or here an
// example or a test, fills it; GetVariables gives a copy of what it holds.
namespace Tekla.Structures.Internal
{
    using System.Collections;

    public class StructuresDataStorage
    {
        private static IDictionary variables = new Hashtable();

        /// <summary>
        /// Replaces the values that the host holds for the open dialog.
        /// </summary>
        public static void SetVariables(IDictionary values)
        {
            variables = new Hashtable(values);
        }

        public IDictionary GetVariables()
        {
            return new Hashtable(variables);
        }
    }
}
