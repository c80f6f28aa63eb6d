/*
 * Reads the probing privatePath values from an app domain's configuration file as a list of
 * directories. The XML is parsed, the semicolon-separated values under
 * configuration/runtime/assemblyBinding/probing are split, prefixed with the config file's
 * directory when asked, and de-duplicated.
 */
namespace Tekla.BIM.Internal.Reflection
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;

    public static class AppDomainSetupExtensions
    {
        public static string[] GetPrivatePaths(this AppDomainSetup domainSetup, bool asAbsolutePaths = true)
        {
            string configFilePath = domainSetup.ConfigurationFile;
            // No config file set, or none on disk, gives an empty array rather than an exception.
            if (string.IsNullOrEmpty(configFilePath) || !File.Exists(configFilePath))
            {
                return new string[0];
            }

            // With asAbsolutePaths false the base is empty, and Path.Combine returns each entry
            // unchanged.
            string configFileDirectory = asAbsolutePaths ? Path.GetDirectoryName(configFilePath) : string.Empty;
            if (configFileDirectory == null)
            {
                return new string[0];
            }

            XDocument configDocument;
            // DTDs are skipped and no external resources are resolved while loading.
            var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            using (XmlReader reader = XmlReader.Create(configFilePath, readerSettings))
            {
                configDocument = XDocument.Load(reader);
            }

            var privatePaths = configDocument
                                             .Elements("configuration")
                                             .Elements("runtime")
                                             .Elements("{urn:schemas-microsoft-com:asm.v1}assemblyBinding")
                                             .Elements("{urn:schemas-microsoft-com:asm.v1}probing")
                                             .Attributes("privatePath")
                                             .SelectMany(pathSequence =>
                                                             pathSequence.Value.Split(
                                                                 new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));

            // Example: config in directory D with privatePath "bin;lib;;bin" yields D\bin and
            // D\lib; the split drops the empty entry and Distinct, comparing strings exactly,
            // drops the repeat.
            return privatePaths.Select(path => Path.Combine(configFileDirectory, path)).Distinct().ToArray();
        }
    }
}
