/*
 * Composes the business tier facade: conditions built on one ConditionSupport, commands handed out
 * through factory delegates, the two IModule classes that Main initializes, and the office
 * callback with its filter. Building BusinessTierFacadeModule pulls in BusinessLogicConditions and
 * BusinessLogicCommands, and through them every condition and event handler in the container's
 * arrays. A single module resolve therefore constructs most of the graph. Which implementation
 * fills each interface is decided by the container registrations.
 */
using System;
using Galmeria.Phoenix.Application.ApplicationCache;
using Galmeria.Phoenix.Application.ApplicationCore;
using Galmeria.Phoenix.Application.BusinessTierFacade.EventHandlers;
using Galmeria.Phoenix.ApplicationService.LoggingService;
using Galmeria.Phoenix.BusinessLogic.ClientManager;
using Galmeria.Phoenix.BusinessLogic.CoreDumpLoggingManager;
using Galmeria.Phoenix.BusinessLogic.InstrumentSelectionManager;
using Galmeria.Phoenix.BusinessLogic.Office;
using Galmeria.Phoenix.BusinessLogic.SessionManager;
using Galmeria.Phoenix.Configuration.VariabilityModel;
using Microsoft.Practices.Prism.Modularity;
using PrismEventAggregator = Microsoft.Practices.Prism.PubSubEvents.IEventAggregator;

namespace Galmeria.Phoenix.Application.BusinessTierFacade
{
    public interface IInstrumentSelectionSupport
    {
    }

    public interface ICompressionConceptSupport
    {
    }

    public interface IPendingActionExecutor
    {
    }

    /// <summary>
    /// Every condition passes its ConditionSupport up to this base, so a dependency that all
    /// conditions share is added here once instead of to each subclass constructor.
    /// </summary>
    public abstract class ConditionBase : ICondition
    {
        private readonly ConditionSupport conditionSupport;

        protected ConditionBase(ConditionSupport conditionSupport)
        {
            this.conditionSupport = conditionSupport;
        }
    }

    public sealed class BusinessLogicCommands
    {
        private readonly ICommandCatalog commandCatalog;
        /// <summary>
        /// Takes factories rather than commands, so a command can be made where it is used instead
        /// of when BusinessLogicCommands is built.
        /// </summary>
        private readonly ExecutePendingActionsCommand.Factory executePendingActionsCommandFactory;
        private readonly UnconditionallyExitPediatricMode.Factory unconditionallyExitPediatricModeFactory;
        private readonly IViewController viewController;

        public BusinessLogicCommands(ICommandCatalog commandCatalog, ExecutePendingActionsCommand.Factory executePendingActionsCommandFactory, UnconditionallyExitPediatricMode.Factory unconditionallyExitPediatricModeFactory, IViewController viewController)
        {
            this.commandCatalog = commandCatalog;
            this.executePendingActionsCommandFactory = executePendingActionsCommandFactory;
            this.unconditionallyExitPediatricModeFactory = unconditionallyExitPediatricModeFactory;
            this.viewController = viewController;
        }
    }

    public sealed class BusinessLogicConditions
    {
        private readonly IPhoenixVersion phoenixVersion;
        private readonly IFittingContextController fittingContextController;
        private readonly ISessionManager sessionManager;
        private readonly PrismEventAggregator eventAggregator;
        /// <summary>
        /// Arrays receive every registered ICondition and IBusinessLogicEventHandler. None of them
        /// is lazy, so building this class builds each element and its dependencies. These are the
        /// same sets that Main prints through PrintAll.
        /// </summary>
        private readonly ICondition[] conditions;
        private readonly IBusinessLogicEventHandler[] businessLogicEventHandlers;

        public BusinessLogicConditions(IPhoenixVersion phoenixVersion, IFittingContextController fittingContextController, ISessionManager sessionManager, PrismEventAggregator eventAggregator, ICondition[] conditions, IBusinessLogicEventHandler[] businessLogicEventHandlers)
        {
            this.phoenixVersion = phoenixVersion;
            this.fittingContextController = fittingContextController;
            this.sessionManager = sessionManager;
            this.eventAggregator = eventAggregator;
            this.conditions = conditions;
            this.businessLogicEventHandlers = businessLogicEventHandlers;
        }
    }

    /// <summary>
    /// As an IModule it can appear in Main's IModule array. It is also an ICacheBroker, the same
    /// interface that ApplicationCacheController and CacheBroker implement.
    /// </summary>
    public sealed class BusinessTierFacadeModule : IModule, ICacheBroker
    {
        private readonly BusinessLogicConditions businessLogicConditions;
        private readonly BusinessLogicCommands businessLogicCommands;

        public BusinessTierFacadeModule(BusinessLogicConditions businessLogicConditions, BusinessLogicCommands businessLogicCommands)
        {
            this.businessLogicConditions = businessLogicConditions;
            this.businessLogicCommands = businessLogicCommands;
        }

        /// <summary>
        /// Main calls this once per resolved module, after construction. By then the conditions and
        /// commands this module holds already exist.
        /// </summary>
        public void Initialize()
        {
        }
    }

    public sealed class CompressionConceptSupport : ICompressionConceptSupport
    {
        /// <summary>
        /// Both dependencies are lazy, so creating this object builds neither the instrument
        /// selection manager nor the variability model; each is obtained on its first Value read.
        /// </summary>
        private readonly Lazy<IInstrumentSelectionManager> instrumentSelectionManager;
        private readonly Lazy<IQueryVariabilityModel> queryVariabilityModel;

        public CompressionConceptSupport(Lazy<IInstrumentSelectionManager> instrumentSelectionManager, Lazy<IQueryVariabilityModel> queryVariabilityModel)
        {
            this.instrumentSelectionManager = instrumentSelectionManager;
            this.queryVariabilityModel = queryVariabilityModel;
        }
    }

    public sealed class ConditionSupport
    {
        private readonly IConditionCatalog conditionCatalog;
        private readonly PrismEventAggregator eventAggregator;
        private readonly IQueryVariabilityModel queryVariabilityModel;

        public ConditionSupport(IConditionCatalog conditionCatalog, PrismEventAggregator eventAggregator, IQueryVariabilityModel queryVariabilityModel)
        {
            this.conditionCatalog = conditionCatalog;
            this.eventAggregator = eventAggregator;
            this.queryVariabilityModel = queryVariabilityModel;
        }
    }

    public sealed class CoreDumpLoggingModule : IModule
    {
        /// <summary>
        /// This is the application IEventAggregator from ApplicationCore, not Prism's.
        /// ICoreDumpFlowProcessor is the instance the host registers in CreateHostContainer.
        /// </summary>
        private readonly IEventAggregator eventAggregator;
        private readonly ICoreDumpFlowProcessor coreDumpFlowProcessor;
        private readonly IFittingContextController fittingContextController;

        public CoreDumpLoggingModule(IEventAggregator eventAggregator, ICoreDumpFlowProcessor coreDumpFlowProcessor, IFittingContextController fittingContextController)
        {
            this.eventAggregator = eventAggregator;
            this.coreDumpFlowProcessor = coreDumpFlowProcessor;
            this.fittingContextController = fittingContextController;
        }

        public void Initialize()
        {
        }
    }

    public sealed class ExecutePendingActionsCommand
    {
        /// <summary>
        /// The signature the container must satisfy for BusinessLogicCommands. It takes no
        /// arguments, so every dependency of the command comes from the container.
        /// </summary>
        public delegate ExecutePendingActionsCommand Factory();

        private readonly IPendingActionExecutor pendingActionExecutor;
        private readonly IFittingContextController fittingContextController;
        private readonly ILogging logging;

        public ExecutePendingActionsCommand(IPendingActionExecutor pendingActionExecutor, IFittingContextController fittingContextController, ILogging logging)
        {
            this.pendingActionExecutor = pendingActionExecutor;
            this.fittingContextController = fittingContextController;
            this.logging = logging;
        }
    }

    public sealed class OfficeSystemCallback : IOfficeSystemCallback
    {
        private readonly IApplicationStatusController applicationStatusController;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// OfficeSystemCallbackFilter implements this filter interface and itself needs the
        /// condition catalog, so building the callback builds the catalog too.
        /// </summary>
        private readonly ICallbackFilter callbackFilter;
        private readonly ILogging logging;

        public OfficeSystemCallback(IApplicationStatusController applicationStatusController, IEventAggregator eventAggregator, ICallbackFilter callbackFilter, ILogging logging)
        {
            this.applicationStatusController = applicationStatusController;
            this.eventAggregator = eventAggregator;
            this.callbackFilter = callbackFilter;
            this.logging = logging;
        }
    }

    public sealed class OfficeSystemCallbackFilter : ICallbackFilter
    {
        private readonly IConditionCatalog conditionCatalog;
        private readonly ILogging logging;

        public OfficeSystemCallbackFilter(IConditionCatalog conditionCatalog, ILogging logging)
        {
            this.conditionCatalog = conditionCatalog;
            this.logging = logging;
        }
    }

    public sealed class UnconditionallyExitPediatricMode
    {
        public delegate UnconditionallyExitPediatricMode Factory();

        /// <summary>
        /// IClinicalDataManager is one of the host-registered instances, so every command this
        /// factory makes receives the host's single object.
        /// </summary>
        private readonly IClinicalDataManager clinicalDataManager;
        private readonly IFittingContextController fittingContextController;

        public UnconditionallyExitPediatricMode(IClinicalDataManager clinicalDataManager, IFittingContextController fittingContextController)
        {
            this.clinicalDataManager = clinicalDataManager;
            this.fittingContextController = fittingContextController;
        }
    }
}
