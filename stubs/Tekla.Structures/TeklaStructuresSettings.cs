// Stand-in: a plain stand-in of the host's advanced option store, which reads each option from the
// environment variable of the same name.
namespace Tekla.Structures
{
    using System;

    public static class TeklaStructuresSettings
    {
        /// <summary>
        /// Gives the option's value; an option that is not set leaves value as it is and gives false.
        /// </summary>
        public static bool GetAdvancedOption(string variableName, ref string value)
        {
            var option = Environment.GetEnvironmentVariable(variableName);
            if (option == null)
            {
                return false;
            }

            value = option;
            return true;
        }
    }
}
