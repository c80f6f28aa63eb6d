/*
 * Supplies text lines; IniFileParserHelper.ReadProperty searches them for set statements.
 */
namespace DotNetKit
{
    public interface IFileReader
    {
        string[] Lines();
    }
}
