/*
 * Reads the file's lines once when constructed; Lines returns that same stored array each time.
 */
using System.IO;

namespace DotNetKit
{
    public class FileReader : IFileReader
    {
        private readonly string[] lines;

        public FileReader(string @file)
        {
            lines = File.ReadAllLines(@file);
        }

        string[] IFileReader.Lines()
        {
            return lines;
        }
    }
}
