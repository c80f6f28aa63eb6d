/*
 * Reads the macro directory setting from Tekla Structures, treats it as a semicolon-separated list
 * and launches the NumberingDrawingHistory.exe found under the first directory's modeling
 * subfolder that contains it. The script blocks until that program exits. Errors while checking or
 * starting are swallowed silently.
 */
using Tekla.Technology.Akit.UserScript;
using Tekla.Structures;
using System.IO;
using System.Diagnostics;

namespace Tekla.Technology.Akit.UserScript
{
    public class Script
    {
        public static void Run(Tekla.Technology.Akit.IScript akit)
        {
            string path = "";
            string language = "";
            string startFailedMessage = "";
            string notFoundMessage = "";
            string closedMessage = "";

            Tekla.Structures.TeklaStructuresSettings.GetAdvancedOption("XS_LANGUAGE", ref language);
            Tekla.Structures.TeklaStructuresSettings.GetAdvancedOption("XS_MACRO_DIRECTORY", ref path);

            if (language == "RUSSIAN")
            {
                startFailedMessage = "Macro \"NumberingDrawingHistory\" невозможно запустить.";
                notFoundMessage = "Файл \"NumberingDrawingHistory.exe\" не найти.";
                closedMessage = "Macro \"NumberingDrawingHistory\" закрытый!";
            }
            else
            {
                startFailedMessage = "Unable to start macro \"Titles\".";
                notFoundMessage = "File \"NumberingDrawingHistory.exe\" not found.";
                closedMessage = "Macro \"NumberingDrawingHistory\" closed!";
            }

            // For example, "C:\a;D:\b" gives two entries, which are tried in that order.
            string[] macroDirectories = path.Split(';');
            for (int i = 0; i < macroDirectories.Length; i++)
            {
                try
                {
                    // The path is built by plain concatenation, so an entry ending in a backslash
                    // yields a doubled separator.
                    string exe = macroDirectories[i] + @"\modeling\NumberingDrawingHistory.exe";
                    Process proc = new Process();
                    
                    if (File.Exists(exe))
                    {
                        proc.StartInfo.FileName = exe;
                        try
                        {
                            proc.Start();
                            // This blocks the script until the launched tool is closed.
                            proc.WaitForExit();
                        }
                        catch
                        {
                        }
                        proc.Dispose();
                        // Pushing i past the end stops the search at the first directory holding
                        // the file, even when Start threw.
                        i = macroDirectories.Length + 1;
                    }
                }
                catch
                {
                }
            }
        }
    }
}
