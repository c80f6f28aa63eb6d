/*
 * Tests reflection helpers that read and write fields and properties and bind methods by name,
 * including private and static members. The helpers also cover type discovery and creation,
 * loading assemblies from a folder through a resolver, and reading probing paths from a
 * configuration file. Nested fixture types give each test known members: Base holds a private
 * field, Derived adds private static and instance members and an event, and Square and Circle
 * implement IShape with and without a parameterless constructor. Lookups that fail are expected to
 * throw AssertionException rather than return a default.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Tekla.BIM.Internal.Reflection;
using Xunit;

namespace Tekla.Tests
{
    public class ReflectionTests
    {
        /// <summary>
        /// Inherited is true, so the mark on Base is visible through Derived when inherited
        /// attributes are requested.
        /// </summary>
        [AttributeUsage(AttributeTargets.Class, Inherited = true)]
        public sealed class MarkAttribute : Attribute
        {
        }

        [Mark]
        public class Base
        {
            private int hidden = 1;

            public int Hidden
            {
                get { return this.hidden; }
            }
        }

        public class Derived : Base
        {
            /// <summary>
            /// Static state outlives a single fact: FieldsPropertiesAndMethodsAreReachedByName sets
            /// this to "changed" and nothing resets it.
            /// </summary>
            private static string shared = "static";

            private readonly string name;

            public Derived(string name)
            {
                this.name = name;
            }

            public event EventHandler Changed;

            private string Name { get; set; }

            private static int Count { get; set; }

            private string Greet(string who)
            {
                return this.name + " greets " + who;
            }

            private static int Twice(int value)
            {
                return value * 2;
            }

            /// <summary>
            /// Each call adds another handler, so two calls leave two entries in the invocation
            /// list.
            /// </summary>
            public void Subscribe()
            {
                this.Changed += (s, e) => { };
            }
        }

        [Fact]
        public void FieldsPropertiesAndMethodsAreReachedByName()
        {
            var target = new Derived("d");

            // hidden is private to Base but is still found through a Derived instance, so instance
            // lookups reach fields of base types.
            Assert.Equal(1, target.GetInstanceField<int>("hidden"));
            target.SetInstanceField("hidden", 5);
            Assert.Equal(5, target.Hidden);
            Assert.Equal("static", typeof(Derived).GetStaticField<string>("shared"));
            typeof(Derived).SetStaticField("shared", "changed");
            Assert.Equal("changed", typeof(Derived).GetStaticField<string>("shared"));

            target.SetInstanceProperty("Name", "named");
            Assert.Equal("named", target.GetInstanceProperty<string>("Name"));
            typeof(Derived).SetStaticProperty("Count", 3);
            Assert.Equal(3, typeof(Derived).GetStaticProperty<int>("Count"));

            // Methods come back as typed delegates; the instance one is bound to target, so
            // calling it with "you" uses the name "d".
            Assert.Equal("d greets you", target.GetInstanceMethod<Func<string, string>>("Greet")("you"));
            Assert.Equal(8, typeof(Derived).GetStaticMethod<Func<int, int>>("Twice")(4));

            target.Subscribe();
            target.Subscribe();
            Delegate[] handlers;
            Assert.True(typeof(Derived).GetEvent("Changed").TryGetInvocationList(target, out handlers));
            Assert.Equal(2, handlers.Length);

            // Derived carries the mark only through inheritance, so it appears by default and
            // disappears when inherit is false.
            Assert.Single(MemberInfoExtensions.GetCustomAttributes<MarkAttribute>(typeof(Derived)));
            Assert.Empty(MemberInfoExtensions.GetCustomAttributes<MarkAttribute>(typeof(Derived), false));
        }

        [Fact]
        public void WrongNamesTypesAndNullsThrowAssertionException()
        {
            var target = new Derived("d");

            Assert.Throws<AssertionException>(() => target.GetInstanceField<int>("missing"));
            // A wrong type for an existing field fails as well as a missing name does.
            Assert.Throws<AssertionException>(() => target.GetInstanceField<string>("hidden"));
            Assert.Throws<AssertionException>(() => target.GetInstanceProperty<string>("Missing"));
            // A property holding null fails unless the true flag allows null.
            Assert.Throws<AssertionException>(() => new Derived("d").GetInstanceProperty<string>("Name"));
            Assert.Null(new Derived("d").GetInstanceProperty<string>("Name", true));
            Assert.Throws<AssertionException>(() => target.GetInstanceMethod<Func<string, string>>("Missing"));
            // When the delegate type does not match the method signature, the failure carries the
            // assertion text "Value cannot be null".
            var wrongSignature = Assert.Throws<AssertionException>(() => target.GetInstanceMethod<Func<int, int>>("Greet"));
            Assert.Equal("Value cannot be null", wrongSignature.Assertion);
            Assert.Throws<AssertionException>(() => ((object)null).GetInstanceField<int>("hidden"));
            Assert.Throws<AssertionException>(() => target.SetInstanceProperty("Hidden", 2));
        }

        public interface IShape
        {
        }

        public class Square : IShape
        {
            public Square(int side)
            {
                this.Side = side;
            }

            public int Side { get; private set; }
        }

        public class Circle : IShape
        {
            public int Radius = 4;
        }

        [Fact]
        public void TypeReflectorFindsAndCreatesTypes()
        {
            // The result holds every type assignable to IShape, including the interface itself.
            var types = AppDomain.CurrentDomain.GetTypes<IShape>();
            Assert.Contains(typeof(Square), types);
            Assert.Contains(typeof(Circle), types);
            Assert.Contains(typeof(IShape), types);

            // Square has no parameterless constructor, yet an instance still comes back, with Side
            // left at 0. An interface, or a type not assignable to IShape, gives null.
            Assert.Equal(4, ((Circle)typeof(Circle).CreateInstance<IShape>()).Radius);
            Assert.Equal(0, ((Square)typeof(Square).CreateInstance<IShape>()).Side);
            Assert.Null(typeof(IShape).CreateInstance<IShape>());
            Assert.Null(typeof(string).CreateInstance<IShape>());
        }

        [Fact]
        public void AssemblyResolverLoadsBySimpleNameAndReferencesLoadThroughIt()
        {
            // The GUID makes the emitted assembly names unique to this run. Referencing is built
            // against ResolvedBase, which lives in another folder, so loading its references fails
            // with an IOException until an AssemblyResolver for that folder is active; inside the
            // using block, Assembly.Load by simple name finds the file there.
            var id = Guid.NewGuid().ToString("N");
            var folder = AssemblyFactory.NewFolder();
            var baseType = AssemblyFactory.Emit(folder, "ResolvedBase" + id, "3.0.0.0");
            var referencingFolder = AssemblyFactory.NewFolder();
            AssemblyFactory.Emit(referencingFolder, "Referencing" + id, "1.0.0.0", baseType);
            var referencing = Assembly.LoadFile(Path.Combine(referencingFolder, "Referencing" + id + ".dll"));

            Assert.ThrowsAny<IOException>(() => referencing.LoadReferencedAssemblies());
            using (new AssemblyResolver(folder))
            {
                Assert.Equal(folder, Path.GetDirectoryName(Assembly.Load("ResolvedBase" + id).Location));
                referencing.LoadReferencedAssemblies();
            }
        }

        [Fact]
        public void GetPrivatePathsReadsProbingFromTheConfigurationFile()
        {
            var folder = AssemblyFactory.NewFolder();
            var config = Path.Combine(folder, "app.config");
            // privatePath lists bin twice, and the result keeps each path once in first-seen
            // order. By default the paths are joined to the config file's folder, and passing
            // false leaves them relative; a missing config file gives an empty list.
            File.WriteAllText(config, "<configuration><runtime><assemblyBinding xmlns=\"urn:schemas-microsoft-com:asm.v1\"><probing privatePath=\"bin;lib;bin\" /></assemblyBinding></runtime></configuration>");

            Assert.Equal(new[] { Path.Combine(folder, "bin"), Path.Combine(folder, "lib") }, new AppDomainSetup { ConfigurationFile = config }.GetPrivatePaths());
            Assert.Equal(new[] { "bin", "lib" }, new AppDomainSetup { ConfigurationFile = config }.GetPrivatePaths(false));
            Assert.Empty(new AppDomainSetup { ConfigurationFile = Path.Combine(folder, "missing.config") }.GetPrivatePaths());
        }
    }
}
