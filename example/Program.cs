// Plays the host application: its start-up creates the container, hands in the services that the
// rest of the application registers (here one-line stand-ins, not the real services), configures the
// composition and has the modules initialized, as Prism does.
using System;
using System.Linq;
using DryIoc;
using Galmeria.Phoenix.Application.ApplicationCache;
using Galmeria.Phoenix.Application.ApplicationCore;
using Galmeria.Phoenix.Application.BusinessTierFacade;
using Galmeria.Phoenix.Application.BusinessTierFacade.EventHandlers;
using Galmeria.Phoenix.Application.StateMachineEngine;
using Galmeria.Phoenix.ApplicationService.LoggingService;
using Galmeria.Phoenix.BusinessLogic.ClientManager;
using Galmeria.Phoenix.BusinessLogic.CoreDumpLoggingManager;
using Galmeria.Phoenix.BusinessLogic.CROSManager;
using Galmeria.Phoenix.BusinessLogic.FeedbackMeasurementManager;
using Galmeria.Phoenix.BusinessLogic.InstrumentSelectionManager;
using Galmeria.Phoenix.BusinessLogic.MemoryDataManager;
using Galmeria.Phoenix.BusinessLogic.Office;
using Galmeria.Phoenix.BusinessLogic.TinnitusManager;
using Galmeria.Phoenix.BusinessLogic.TrimmerManager;
using Galmeria.Phoenix.Configuration.HipcModel;
using Galmeria.Phoenix.Configuration.VariabilityModel;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.PubSubEvents;
using PrismEventAggregator = Microsoft.Practices.Prism.PubSubEvents.IEventAggregator;

namespace Galmeria.Phoenix.Application.Composition.Example
{
    public static class Program
    {
        /// <summary>
        /// Registers every host service first and runs ContainerConfiguration.Configure last, on
        /// the same container. Nothing is resolved before the method returns.
        /// </summary>
        public static Container CreateHostContainer()
        {
            var container = new Container();
            // The explicit type argument on each call fixes the service type. Add(new
            // HostLogging()) alone would infer TService as HostLogging and register the concrete
            // class, so resolving ILogging would fail. The delegate ignores its resolver and
            // returns the captured object, so every resolve yields that one instance.
            void Add<TService>(TService service) => container.RegisterDelegate(r => service, Reuse.Singleton);
            Add<ILogging>(new HostLogging());
            Add<PrismEventAggregator>(new EventAggregator());
            Add<IInstrumentSelectionManager>(new HostInstrumentSelectionManager());
            Add<IQueryHipcModel>(new HostQueryHipcModel());
            Add<IQueryVariabilityModel>(new HostQueryVariabilityModel());
            Add<ICROSManager>(new HostCrosManager());
            Add<IMemoryDataManager>(new HostMemoryDataManager());
            Add<IFeedbackMeasurementManager>(new HostFeedbackMeasurementManager());
            Add<ITinnitusManager>(new HostTinnitusManager());
            Add<IOfficeSessionManager>(new HostOfficeSessionManager());
            Add<IClinicalDataManager>(new HostClinicalDataManager());
            Add<IPendingActionExecutor>(new HostPendingActionExecutor());
            Add<IViewController>(new HostViewController());
            Add<IActiveViewBusyWatcher>(new HostActiveViewBusyWatcher());
            Add<ICoreDumpFlowProcessor>(new HostCoreDumpFlowProcessor());
            new ContainerConfiguration().Configure(container);
            return container;
        }

        public static void Main()
        {
            var container = CreateHostContainer();
            // Resolving IModule[] yields every registered module in one array. Each module is
            // initialized and then printed, in array order. An exception from Initialize ends Main
            // before the later modules and resolves.
            foreach (var module in container.Resolve<IModule[]>())
            {
                module.Initialize();
                Print("IModule initialized", module);
            }

            // Each Resolve builds the service and its whole dependency graph on demand. A service
            // that cannot be built makes DryIoc throw here rather than print.
            Print("ICacheBroker", container.Resolve<ICacheBroker>());
            Print("IApplicationStateMachineEngine", container.Resolve<IApplicationStateMachineEngine>());
            Print("ITrimmerManager", container.Resolve<ITrimmerManager>());
            // Resolves the IOfficeSystemCallback registration whose service key is
            // "OfficeCallback"; an unkeyed registration of that interface does not answer this
            // call.
            Print("IOfficeSystemCallback \"OfficeCallback\"", container.Resolve<IOfficeSystemCallback>("OfficeCallback"));
            PrintAll("ICondition[]", container.Resolve<ICondition[]>());
            PrintAll("IBusinessLogicEventHandler[]", container.Resolve<IBusinessLogicEventHandler[]>());

            // A second container built apart from the host one. It holds only what RegisterExports
            // adds, none of the services from CreateHostContainer.
            var splashScreenContainer = new Container();
            new StaticSplashScreenConfiguration().RegisterExports(splashScreenContainer);
            Print("Splash screen ISplashScreenSettingsStorage", splashScreenContainer.Resolve<ISplashScreenSettingsStorage>());
            Print("Splash screen IPhoenixVersion", splashScreenContainer.Resolve<IPhoenixVersion>());
        }

        /// <summary>
        /// Prints the full type name, so the output shows which implementation the container chose.
        /// A null instance would throw at GetType.
        /// </summary>
        private static void Print(string service, object instance)
        {
            Console.WriteLine("{0}: {1}", service, instance.GetType().FullName);
        }

        private static void PrintAll(string service, object[] instances)
        {
            // Prints the count and the short type names. For example, an array holding an
            // AlwaysFalseCondition and a ClientSelectedCondition prints "ICondition[]: 2
            // (AlwaysFalseCondition, ClientSelectedCondition)", and an empty array prints
            // "ICondition[]: 0 ()".
            Console.WriteLine("{0}: {1} ({2})", service, instances.Length, string.Join(", ", instances.Select(instance => instance.GetType().Name)));
        }
    }

    /// <summary>
    /// Each class implements its empty interface with no members and is registered under that
    /// interface by CreateHostContainer.
    /// </summary>
    internal sealed class HostLogging : ILogging { }
    internal sealed class HostInstrumentSelectionManager : IInstrumentSelectionManager { }
    internal sealed class HostQueryHipcModel : IQueryHipcModel { }
    internal sealed class HostQueryVariabilityModel : IQueryVariabilityModel { }
    internal sealed class HostCrosManager : ICROSManager { }
    internal sealed class HostMemoryDataManager : IMemoryDataManager { }
    internal sealed class HostFeedbackMeasurementManager : IFeedbackMeasurementManager { }
    internal sealed class HostTinnitusManager : ITinnitusManager { }
    internal sealed class HostOfficeSessionManager : IOfficeSessionManager { }
    internal sealed class HostClinicalDataManager : IClinicalDataManager { }
    internal sealed class HostPendingActionExecutor : IPendingActionExecutor { }
    internal sealed class HostViewController : IViewController { }
    internal sealed class HostActiveViewBusyWatcher : IActiveViewBusyWatcher { }
    internal sealed class HostCoreDumpFlowProcessor : ICoreDumpFlowProcessor { }
}
