/*
 * Checks SimpleContainer's registration and resolution rules, the app-wide Resolver that serves a
 * container's resolver, and how CustomCommand<T> treats typed and mistyped parameters.
 * Registrations chain, and resolvers are taken from the container after registering.
 */
using System.Linq;
using System.Text;
using System.Windows.Input;
using AMSApp.Helpers;
using FenlaNor.AMS.Xamarin.Core;
using Xunit;

namespace AMS.Tests
{
    // One test sets the app-wide Resolver: it runs with the other classes that use the started app, and puts the app's back.
    [Collection("App")]
    public class ContainerTests
    {
        /// <summary>
        /// A factory is run again on every Resolve and gets the resolver, so it can resolve other
        /// types and sees captured variables as they are at that moment.
        /// </summary>
        [Fact]
        public void FactoriesRunOnEachResolveThroughTheResolver()
        {
            var name = "first";
            var container = new SimpleContainer();
            container
                .Register<string>(t => name)
                .Register<StringBuilder>(t => new StringBuilder(t.Resolve<string>()));
            var resolver = container.GetResolver();

            Assert.Equal("first", resolver.Resolve<StringBuilder>().ToString());
            name = "later";
            Assert.Equal("later", resolver.Resolve<StringBuilder>().ToString());
            // Since the factory runs each time, two resolves give two different builders.
            Assert.NotSame(resolver.Resolve<StringBuilder>(), resolver.Resolve<StringBuilder>());
        }

        [Fact]
        public void InstancesAreGivenBackAsRegistered()
        {
            var builder = new StringBuilder();
            var container = new SimpleContainer();
            // Register returns the container, so registrations chain; an instance registration
            // gives back that very object.
            container.Register<IDependencyContainer>(container).Register(builder);

            Assert.Same(container, container.GetResolver().Resolve<IDependencyContainer>());
            Assert.Same(builder, container.GetResolver().Resolve(typeof(StringBuilder)));
        }

        [Fact]
        public void MissingRegistrationGivesNullAndNoneForAll()
        {
            // An unregistered type gives null rather than an exception, and ResolveAll gives an
            // empty sequence.
            var resolver = new SimpleContainer().Register<string>("x").GetResolver();

            Assert.Null(resolver.Resolve<StringBuilder>());
            Assert.Empty(resolver.ResolveAll<StringBuilder>());
        }

        [Fact]
        public void FirstRegistrationResolvesAndAllAreListedInOrder()
        {
            // With an instance and a factory registered for one type, Resolve takes the first and
            // ResolveAll gives both in registration order.
            var resolver = new SimpleContainer().Register<string>("a").Register<string>(t => "b").GetResolver();

            Assert.Equal("a", resolver.Resolve<string>());
            Assert.Equal(new[] { "a", "b" }, resolver.ResolveAll<string>().ToArray());
        }

        [Fact]
        public void ResolverServesTheContainerSetOnIt()
        {
            // The app's container is kept first so that the finally puts it back even if an
            // assertion fails.
            IDependencyContainer app = Resolver.Resolve<IDependencyContainer>();
            Resolver.SetResolver(new SimpleContainer().Register<string>("set").GetResolver());
            try
            {
                Assert.True(Resolver.IsSet);
                Assert.Equal("set", Resolver.Resolve<string>());
            }
            finally { Resolver.SetResolver(app.GetResolver()); }
        }

        [Fact]
        public void CustomCommandRunsWithItsTypedParameter()
        {
            int got = 0;
            ICommand<int> command = new CustomCommand<int>(x => got = x);

            command.Execute(3);
            Assert.Equal(3, got);
            ((ICommand)command).Execute(5);
            Assert.Equal(5, got);
        }

        [Fact]
        public void CustomCommandRefusesParametersOfAnotherType()
        {
            int runs = 0;
            ICommand command = new CustomCommand<int>(x => runs++);

            // For an int command, a string or null is refused by CanExecute, and Execute ignores
            // it instead of throwing.
            Assert.False(command.CanExecute("5"));
            Assert.False(command.CanExecute(null));
            command.Execute("5");
            command.Execute(null);
            Assert.Equal(0, runs);
            // For a reference type, null counts as a valid parameter.
            Assert.True(new CustomCommand<string>(x => runs++).CanExecute(null));
        }
    }
}
