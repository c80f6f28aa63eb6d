/*
 * Checks three areas of DotNetKit: IniFileParserHelper.ReadProperty over an ini-style file read
 * through FileReader, ExtensionsReferencesResolver.RegisterResolver making assemblies in given
 * folders loadable by name, and the CommonInteropData queries for the host's folders and version.
 * The resolver tests emit single-class assemblies with AssemblyFactory into fresh temporary
 * folders and beside DotNetKit itself. A new GUID goes into every assembly name so that a resolver
 * or assembly left by another test cannot answer for them. The assembly attribute below stops
 * xUnit from running test collections in parallel, since tests in this assembly share process-wide
 * state such as the static dialog store and the folders beside DotNetKit.
 */
using System;
using System.IO;
using System.Reflection;
using DotNetKit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tekla.Tests
{
    public class DotNetKitTests
    {
        /// <summary>
        /// Writes the lines to a new temporary file and wraps it in FileReader, so each call gets
        /// its own file.
        /// </summary>
        private static IFileReader Ini(params string[] lines)
        {
            var file = Path.GetTempFileName();
            File.WriteAllLines(file, lines);
            return new FileReader(file);
        }

        [Fact]
        public void ReadPropertyTakesTheLastUncommentedLineAndExpandsReferences()
        {
            // Each line has the form set NAME=value; together they cover a repeated name, a
            // commented-out line, a reference, an undefined reference, a self reference, a
            // two-name cycle and an equals sign inside a value.
            var reader = Ini(
                "set ROOT=c:\\old",
                "set ROOT=c:\\tekla",
                "// set ROOT=c:\\commented",
                "set MODELS=%ROOT%\\models",
                "set UNSET=%NOWHERE%\\x",
                "set SELF=%SELF%;more",
                "set PING=%PONG%\\a",
                "set PONG=%PING%\\b",
                "set EQ=a=b");

            // Both ROOT lines count and the last one wins, while the later line starting with //
            // is skipped.
            Assert.Equal("c:\\tekla", IniFileParserHelper.ReadProperty(reader, "ROOT"));
            // %ROOT% is replaced with c:\tekla, giving c:\tekla\models.
            Assert.Equal("c:\\tekla\\models", IniFileParserHelper.ReadProperty(reader, "MODELS"));
            // A reference to a name that no line sets stays as written.
            Assert.Equal("%NOWHERE%\\x", IniFileParserHelper.ReadProperty(reader, "UNSET"));
            // A self reference is left unexpanded rather than looping.
            Assert.Equal("%SELF%;more", IniFileParserHelper.ReadProperty(reader, "SELF"));
            // PING expands %PONG% once to %PING%\b and leaves the inner %PING% alone, so the cycle
            // stops after one step and gives %PING%\b\a.
            Assert.Equal("%PING%\\b\\a", IniFileParserHelper.ReadProperty(reader, "PING"));
            // Only the first equals sign separates the name from the value.
            Assert.Equal("a=b", IniFileParserHelper.ReadProperty(reader, "EQ"));
            // A name that no line sets gives an empty string, not null.
            Assert.Equal(string.Empty, IniFileParserHelper.ReadProperty(reader, "MISSING"));
            Assert.Throws<ArgumentNullException>(() => IniFileParserHelper.ReadProperty(null, "ROOT"));
        }

        [Fact]
        public void RegisterResolverLoadsFromFeaturesUserExtensionsAndExternalFolders()
        {
            // A fresh id keeps these names apart from assemblies emitted by other tests or earlier
            // runs in the same process.
            var id = Guid.NewGuid().ToString("N");
            var features = AssemblyFactory.NewFolder();
            var user = AssemblyFactory.NewFolder();
            var external = AssemblyFactory.NewFolder();
            AssemblyFactory.Emit(features, "ResolverFeatures" + id);
            AssemblyFactory.Emit(user, "ResolverUser" + id);
            AssemblyFactory.Emit(external, "ResolverExternal" + id);
            // An assembly in a Features folder under the user folder; the last assert expects it
            // not to be found.
            AssemblyFactory.Emit(Directory.CreateDirectory(Path.Combine(user, "Features")).FullName, "ResolverUserFeatures" + id);

            // Folders beside DotNetKit: the installation's plugins and an external path given relative to it.
            var kit = Path.GetDirectoryName(typeof(ExtensionsReferencesResolver).Assembly.Location);
            var plugins = Directory.CreateDirectory(Path.Combine(kit, "plugins", "Tekla")).FullName;
            var relative = "ext" + id;
            AssemblyFactory.Emit(plugins, "ResolverPlugins" + id);
            AssemblyFactory.Emit(Directory.CreateDirectory(Path.Combine(kit, relative)).FullName, "ResolverRelative" + id);
            try
            {
                // The first argument is a semicolon list of the features folder and a relative
                // Features entry; the third holds an absolute external folder and one given
                // relative to DotNetKit's folder.
                ExtensionsReferencesResolver.RegisterResolver(features + ";Features", user, new[] { external, relative });

                Assert.Equal(features, Path.GetDirectoryName(Assembly.Load("ResolverFeatures" + id + ", Version=1.0.0.0").Location));
                Assert.Equal(user, Path.GetDirectoryName(Assembly.Load("ResolverUser" + id + ", Version=1.0.0.0").Location));
                var byName = Assembly.Load("ResolverExternal" + id + ", Version=2.0.0.0");
                Assert.Equal(new Version(1, 0, 0, 0), byName.GetName().Version);
                Assert.Equal(external, Path.GetDirectoryName(byName.Location));
                // The plugins\Tekla folder beside DotNetKit is searched even though no argument
                // names it.
                Assert.NotNull(Assembly.Load("ResolverPlugins" + id));
                Assert.NotNull(Assembly.Load("ResolverRelative" + id));
                // The relative Features entry does not reach user\Features, so this load fails
                // with an IOException such as FileNotFoundException.
                Assert.ThrowsAny<IOException>(() => Assembly.Load("ResolverUserFeatures" + id));
            }
            finally
            {
                // Removes the folders made beside DotNetKit so that later runs start without them;
                // the temporary folders are left in place.
                Directory.Delete(Path.Combine(kit, "plugins"), true);
                Directory.Delete(Path.Combine(kit, relative), true);
            }
        }

        [Fact]
        public void RegisterResolverWithCustomPathsLoadsOnlyFromThem()
        {
            var id = Guid.NewGuid().ToString("N");
            var custom = AssemblyFactory.NewFolder();
            var other = AssemblyFactory.NewFolder();
            AssemblyFactory.Emit(custom, "ResolverCustom" + id);
            AssemblyFactory.Emit(other, "ResolverOther" + id);

            // The overload that takes only a list of paths is expected to search those folders and
            // not the other one.
            ExtensionsReferencesResolver.RegisterResolver(new[] { custom });

            Assert.Equal(custom, Path.GetDirectoryName(Assembly.Load("ResolverCustom" + id).Location));
            Assert.ThrowsAny<IOException>(() => Assembly.Load("ResolverOther" + id));
        }

        [Fact]
        public void HostFoldersAndVersionComeFromTheHostLibraries()
        {
            var assemblies = Path.GetDirectoryName(typeof(CommonInteropData).Assembly.Location);
            // The bin folder is expected to be the folder DotNetKit was loaded from, and the
            // version label to be 21.0.
            Assert.Equal(assemblies, CommonInteropData.GetBinDir());
            Assert.Equal("21.0", CommonInteropData.GetVersionLabelText());

            var programData = CommonInteropData.GetProgramDataFolder();
            // The ProgramData folder ends in 21.0 and its grandparent is the common application
            // data folder, so exactly one folder lies between them.
            Assert.Equal("21.0", Path.GetFileName(programData));
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Path.GetDirectoryName(Path.GetDirectoryName(programData)));

            // When HOME is not set, the expected path keeps the literal text %HOME%.
            var home = Environment.GetEnvironmentVariable("HOME") ?? "%HOME%";
            Assert.Equal(home + "/tsappdata/21.0", CommonInteropData.GetTsAppDataFolder());
            Assert.Equal(CommonInteropData.GetTsAppDataFolder(), CommonInteropData.GetUserDataFolder());
        }

        [Fact]
        public void HostFoldersWithoutTheHostLeaveTheBinFolderEmpty()
        {
            // DotNetKit and the native stand-ins in a folder that has no host executable above it.
            var assemblies = Path.GetDirectoryName(typeof(CommonInteropData).Assembly.Location);
            var folder = AssemblyFactory.NewFolder();
            // Copies the native .so libraries too, so that the copied DotNetKit has them beside
            // it, as the original does.
            foreach (var file in Directory.GetFiles(assemblies, "*.so"))
            {
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            }

            File.Copy(Path.Combine(assemblies, "DotNetKit.dll"), Path.Combine(folder, "DotNetKit.dll"));
            File.Copy(Path.Combine(assemblies, "DotNetKit.dll.config"), Path.Combine(folder, "DotNetKit.dll.config"));
            // LoadFile loads this copy as an assembly separate from the one already loaded, so its
            // methods work from the new location; they are called through reflection because its
            // types are not the compiled-in ones.
            var interop = Assembly.LoadFile(Path.Combine(folder, "DotNetKit.dll")).GetType(typeof(CommonInteropData).FullName);

            // With no host executable above the copy, GetBinDir gives an empty string, while the
            // app data folder does not depend on where DotNetKit lies.
            Assert.Equal(string.Empty, interop.GetMethod("GetBinDir").Invoke(null, null));
            Assert.Equal(CommonInteropData.GetTsAppDataFolder(), interop.GetMethod("GetTsAppDataFolder").Invoke(null, null));
        }
    }
}
