/*
 * Tests the service locator exposed as TestHost.Services. The library's own services resolve from
 * it, and parts registered at run time join the container with their imports filled. Named
 * contracts resolve by name, and IComponentCompositionTarget objects are called back once their
 * imports are set.
 */
using System.ComponentModel.Composition;
using System.Linq;
using VaultExplorer.Common.Interfaces;
using VaultExplorer.Common.Interfaces.Services;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    /// <summary>The library's service locator over the host's MEF container.</summary>
    public class CompositionTests
    {
        public interface IGreeting { string Text { get; } }

        [Export(typeof(IGreeting))]
        public class Hello : IGreeting
        {
            /// <summary>
            /// This import is filled from the container when Hello is created there, as checked in
            /// the second test.
            /// </summary>
            [Import] public IFileSystemService Files { get; set; }
            public string Text => "hello";
        }

        [Export("J5.Named", typeof(IGreeting))]
        public class Named : IGreeting { public string Text => "named"; }

        /// <summary>
        /// Given has no Export attribute, so it can only be registered as a ready instance.
        /// </summary>
        public class Given : IGreeting { public string Text => "given"; }

        public class Target : IComponentCompositionTarget
        {
            [Import] public IUserPreferencesService Preferences { get; set; }
            public bool ImportedBeforeCallback { get; private set; }
            /// <summary>
            /// Records whether Preferences was already set when the callback ran.
            /// </summary>
            public void OnSatisfyImports() => ImportedBeforeCallback = Preferences != null;
        }

        [Fact]
        public void TheLibrarysServicesResolveAndJoin()
        {
            var services = TestHost.Services;
            // The locator resolves itself as IComponentCompositionService.
            Assert.Same(services, services.TryResolve<IComponentCompositionService>());
            Assert.NotNull(services.TryResolve<ITaskService>());
            Assert.NotNull(services.TryResolve<ILifeCyclesProviderService>());
            Assert.NotNull(services.TryResolve<IUserInteractionService>());

            var target = new Target();
            services.ComposeParts(target);
            Assert.Same(services.TryResolve<IUserPreferencesService>(), target.Preferences);
        }

        [Fact]
        public void RegisteredComponentsResolveByTypeAndByContractName()
        {
            var services = TestHost.Services;
            services.RegisterComponent<Hello>();
            services.RegisterComponent<Named>();
            services.RegisterComponent<IGreeting>(new Given());

            var all = services.ResolveAll<IGreeting>();
            // Named is exported only under its contract name, so it is missing from this unnamed
            // list; the names are sorted first, so order is not checked.
            Assert.Equal(new[] { "given", "hello" }, all.Select(g => g.Text).OrderBy(t => t));
            Assert.Same(services.TryResolve<IFileSystemService>(), all.OfType<Hello>().Single().Files);
            Assert.Equal("named", services.TryResolve<IGreeting>("J5.Named").Text);
            // An unknown contract name gives null, not an exception.
            Assert.Null(services.TryResolve<IGreeting>("J5.Missing"));
        }

        [Fact]
        public void SatisfyImportsOnceCallsTheTargetBackAfterItsImports()
        {
            var target = new Target();
            TestHost.Services.SatisfyImportsOnce(target);
            Assert.True(target.ImportedBeforeCallback);
        }
    }
}
