using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace DotNetKit
{
    /// <summary>
    /// Provides methods to retrieve folder and path locations.
    /// </summary>
    public static class CommonInteropData
    {
        /// <summary>
        /// Cached bin folder; once set to a non-empty path, StartupPaths does no further searching.
        /// </summary>
        private static string binDir = null;

        /// <summary>
        /// Get the version label number text of the current Tekla application.
        /// </summary>
        /// <returns>The returned value typically resembles "#.#"</returns>
        [DllImport("Common.dll")]
        private static extern IntPtr unx_get_version_label_text();

        /// <summary>
        /// Get the version label number text of the current Tekla application.
        /// </summary>
        /// <returns>The returned value typically resembles "91.0"</returns>
        [DllImport("Common.dll")]
        private static extern IntPtr unx_get_version_number_text();

        /// <summary>
        /// Get the full path to the tsappdata folder.
        /// </summary>
        /// <returns>The returned value typically resembles "C:\Documents and Settings\All Users"</returns>
        [DllImport("Common.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.LPStr)]
        private static extern string unx_get_full_ts_appdata_folder_text();

        /// <summary>
        /// Adds the bin folder to the native DLL search path so the Common.dll imports above can be
        /// found when first called.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetDllDirectory(String lpPathName);

        /// <summary>
        /// Get the path to the /ProgramData/Tekla Structures/21.0/ folder.
        /// </summary>
        /// <returns>Folder path</returns>
        public static string GetProgramDataFolder()
        {
            // Must run before the version call so Common.dll is resolvable from the bin folder.
            StartupPaths();

            string versionLabel = GetVersionLabelText();
            // Joins the machine-wide program data folder, "Tekla Structures" and the version
            // label.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Tekla Structures", versionLabel);
        }

        /// <summary>
        /// Get the version label text of the Tekla Structures excecutable.
        /// </summary>
        /// <returns>Version text</returns>
        public static string GetVersionLabelText()
        {
            StartupPaths();

            return Marshal.PtrToStringAnsi(unx_get_version_label_text());
        }

        /// <summary>
        /// Get the path to the bin folder
        /// </summary>
        /// <returns>Path to bin folder</returns>
        public static string GetBinDir()
        {
            StartupPaths();

            return binDir;
        }

        /// <summary>
        /// Get the path to the tsappdata folder.
        /// </summary>
        /// <returns>Path to the tsappdata folder, null if not found</returns>
        public static string GetTsAppDataFolder()
        {
            StartupPaths();

            try
            {
                // The import marshals the return as an ANSI string; any exception, including a
                // failed load of Common.dll, falls through to null.
                string folder = unx_get_full_ts_appdata_folder_text();
                // The native value may hold %VARIABLE% references, which are expanded here.
                return Environment.ExpandEnvironmentVariables(folder);
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Get the path to the user data folder.
        /// </summary>
        /// <returns>Path to user data folder, null if not found</returns>
        public static string GetUserDataFolder()
        {
            return GetTsAppDataFolder();
        }

        /// <summary>
        /// Finds the bin folder once. It walks up from this assembly's folder and falls back to a
        /// running TeklaStructures process, then registers that folder for native loading.
        /// </summary>
        private static void StartupPaths()
        {
            if (!string.IsNullOrEmpty(binDir))
            {
                return;
            }

            // Search starts at this assembly's own folder and stops at the first ancestor holding
            // TeklaStructures.exe.
            var binDirFromRecursion = RecursiveFolderSearch(new DirectoryInfo(Path.GetDirectoryName(typeof(CommonInteropData).Assembly.Location)), "TeklaStructures.exe");

            if (string.IsNullOrEmpty(binDirFromRecursion))
            {
                // With no process running, GetProcessPath returns an empty string, which is kept,
                // so binDir stays empty and the search repeats on the next call.
                var processPath = GetProcessPath("TeklaStructures");
                binDirFromRecursion = string.IsNullOrEmpty(processPath) ? processPath : Path.GetDirectoryName(processPath);
            }
            binDir = binDirFromRecursion;
            SetDllDirectory(binDir);
        }

        /// <summary>
        /// Throws when more than one process has the name; returns an empty string when none does.
        /// </summary>
        private static string GetProcessPath(string processName)
        {
            Process[] processes = Process.GetProcessesByName(processName);
            if (processes.Length > 1)
            {
                throw new InvalidOperationException("GetPid: multiple TS processes running.");
            }
            if (processes.Length == 1)
            {
                return processes[0].MainModule.FileName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Walks parent folders upward; the drive root's parent is null, which ends the walk with
        /// an empty string.
        /// </summary>
        private static string RecursiveFolderSearch(FileSystemInfo rootPath, string fileToLookUp)
        {
            if (rootPath == null)
            {
                return string.Empty;
            }

            bool itsInRoot = File.Exists(Path.Combine(rootPath.FullName, fileToLookUp));
            if (itsInRoot)
            {
                return rootPath.FullName;
            }

            return RecursiveFolderSearch(Directory.GetParent(rootPath.FullName), fileToLookUp);
        }
    }
}
