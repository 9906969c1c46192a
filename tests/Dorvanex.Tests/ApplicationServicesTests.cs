/*
 * Exercises the process-wide ApplicationServices. The root context is a single RequestContext
 * instance, applications are registered under their full type name, child contexts wrap child
 * containers, a service version flows down to children, and custom configuration sections return
 * entries by name. Tests that register a service version do so in a disposable child, because
 * another test expects the root and its fresh children to have none.
 */
using System.Collections.Generic;
using System.Configuration;
using Autodesk.Dorvanex;
using Autodesk.Dorvanex.Configuration;
using Autodesk.Dorvanex.Diagnostics;
using Unity;
using Xunit;

namespace Dorvanex.Tests
{
    public class ApplicationServicesTests
    {
        [Fact]
        public void Context_IsTheConfiguredTypeOnceWithDiagnostics()
        {
            var context = ApplicationServices.Context;

            Assert.IsType<RequestContext>(context);
            // Reading Context a second time returns the same instance, so the root is built once
            // and then reused.
            Assert.Same(context, ApplicationServices.Context);
            Assert.NotNull(context.GetLogItem());
        }

        [Fact]
        public void RegisterApplication_InitializesAndRegistersUnderFullName()
        {
            var properties = new Dictionary<string, object> { { "mode", "test" } };

            var services = ApplicationServices.Instance.RegisterApplication<TestApplication>(properties);

            // The application is looked up by name, the full type name, and the cast reaches the
            // fields Initialize stored.
            var application = (TestApplication)ApplicationServices.Context.Container
                .Resolve<IApplication>(typeof(TestApplication).FullName);
            Assert.Same(ApplicationServices.Instance, services);
            Assert.Same(ApplicationServices.Context, application.Context);
            // Same rather than Equal: the caller's dictionary instance itself is handed to
            // Initialize.
            Assert.Same(properties, application.Properties);
        }

        [Fact]
        public void CreateChildContext_OwnsAChildContainerAndDisposesAlone()
        {
            var root = ApplicationServices.Context;

            var child = root.CreateChildContext();

            // The child container's Parent is the root container, so Unity resolves registrations
            // the child lacks from the root.
            Assert.Same(root.Container, child.Container.Parent);
            Assert.Same(root.Container, child.Parent.Container);
            child.Dispose();
            // After Dispose the child's Container is null, while the root still serves a log item
            // and can create further children.
            Assert.Null(child.Container);
            Assert.NotNull(root.GetLogItem());
            using (var next = root.CreateChildContext())
                Assert.Same(root.Container, next.Parent.Container);
        }

        [Fact]
        public void GetServiceVersion_IsNullUntilRegisteredThenInherited()
        {
            using (var context = ApplicationServices.Context.CreateChildContext())
            {
                // The tests never register a version on the root, so a fresh child answers null
                // rather than throwing.
                Assert.Null(context.GetServiceVersion());

                context.Container.RegisterInstance<IServiceVersion>(new ServiceVersion("2.1.0"));

                Assert.Equal("2.1.0", context.GetServiceVersion().GetVersion());
                // Registered on the parent, the version is still found from a grandchild through
                // the container's parent chain.
                using (var child = context.CreateChildContext())
                    Assert.Equal("2.1.0", child.GetServiceVersion().GetVersion());
            }
        }

        [Fact]
        public void Configuration_ReadsPathsAndConstantsByName()
        {
            // The sections are fetched by name and cast, so the test configuration must declare
            // "paths" and "constants" as these section types.
            var paths = ((PathSection)ConfigurationManager.GetSection("paths")).Paths;
            var constants = ((ConstantsSection)ConfigurationManager.GetSection("constants")).Constants;

            Assert.Equal("/var/log/app", paths.GetPath("logs").Value);
            Assert.Equal("/srv/data", paths.GetPath("data").Value);
            // An unknown name gives null, not an exception.
            Assert.Null(paths.GetPath("cache"));
            Assert.Equal("3", constants.GetConstant("retries").Value);
        }
    }
}
