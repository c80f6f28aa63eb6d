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
            string l = "";
            string s1 = "";
            string s2 = "";
            string s3 = "";

            Tekla.Structures.TeklaStructuresSettings.GetAdvancedOption("XS_LANGUAGE", ref l);
            Tekla.Structures.TeklaStructuresSettings.GetAdvancedOption("XS_MACRO_DIRECTORY", ref path);

            if (l == "RUSSIAN")
            {
                s1 = "Macro \"NumberingDrawingHistory\" невозможно запустить.";
                s2 = "Файл \"NumberingDrawingHistory.exe\" не найти.";
                s3 = "Macro \"NumberingDrawingHistory\" закрытый!";
            }
            else
            {
                s1 = "Unable to start macro \"Titles\".";
                s2 = "File \"NumberingDrawingHistory.exe\" not found.";
                s3 = "Macro \"NumberingDrawingHistory\" closed!";
            }

            // XS_MACRO_DIRECTORY may list several folders separated by semicolons, and they are
            // searched in that order.
            string[] macro = path.Split(';');
            for (int i = 0; i < macro.Length; i++)
            {
                // Errors from a malformed folder entry are ignored, and the search moves on to the
                // next folder.
                try
                {
                    string exe = macro[i] + @"\modeling\NumberingDrawingHistory.exe";
                    Process proc = new Process();
                    
                    // Folders without the program are skipped, so only the first folder that has
                    // it is used.
                    if (File.Exists(exe))
                    {
                        proc.StartInfo.FileName = exe;
                        try
                        {
                            // WaitForExit blocks the script until the helper program closes.
                            proc.Start();
                            proc.WaitForExit();
                        }
                        catch
                        {
                        }
                        proc.Dispose();
                        // This ends the loop even when starting the program failed, so at most one
                        // start is attempted.
                        i = macro.Length + 1;
                    }
                }
                catch
                {
                }
            }
        }
    }
}
