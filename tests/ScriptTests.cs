/*
 * Tests that Script.Run finds and starts an external program through the XS_MACRO_DIRECTORY
 * variable. Each case builds temporary folders with a shell script named like the program, sets
 * the variable to a semicolon-separated list of them, and checks a marker file to see whether the
 * script ran, and how many times.
 */
using System;
using System.IO;
using Tekla.Technology.Akit.UserScript;
using Xunit;

namespace Tekla.Tests
{
    public class ScriptTests
    {
        private sealed class Host : Tekla.Technology.Akit.IScript
        {
        }

        private static void RunWith(string macroDirectory)
        {
            Environment.SetEnvironmentVariable("XS_MACRO_DIRECTORY", macroDirectory);
            try
            {
                Script.Run(new Host());
            }
            finally
            {
                // This runs in finally so that a failing Run still clears the variable and later
                // tests start without it.
                Environment.SetEnvironmentVariable("XS_MACRO_DIRECTORY", null);
            }
        }

        [Fact]
        public void RunStartsTheProgramOfTheFirstFolderThatHasItAndWaits()
        {
            var empty = AssemblyFactory.NewFolder();
            var first = AssemblyFactory.NewFolder();
            var second = AssemblyFactory.NewFolder();
            var mark = Path.Combine(first, "mark");
            foreach (var folder in new[] { first, second })
            {
                Directory.CreateDirectory(Path.Combine(folder, "modeling"));
                var program = Path.Combine(folder, "modeling", "NumberingDrawingHistory.exe");
                // The script sleeps one second before writing the marker, so the marker being
                // there right after Run shows that Run waited for it to exit.
                File.WriteAllText(program, "#!/bin/sh\nsleep 1\necho ran >> '" + mark + "'\n");
                System.Diagnostics.Process.Start("chmod", "+x '" + program + "'").WaitForExit();
            }

            // The empty folder has no program, so first is used, and a single "ran" line shows the
            // copy in second never started.
            RunWith(empty + ";" + first + ";" + second);
            Assert.Equal("ran\n", File.ReadAllText(mark));

            // These lists have no folder with the program, and the variable is unset. The marker
            // must stay unchanged, and Run must not throw.
            RunWith(empty + ";" + Path.Combine(empty, "missing"));
            RunWith(null);
            Assert.Equal("ran\n", File.ReadAllText(mark));
        }
    }
}
