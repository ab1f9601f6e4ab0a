/*
 * Declares the application state machine's engine, core, guard evaluator, task queue and
 * navigation flow controller, each as an empty interface with one class that only stores its
 * constructor dependencies. ApplicationStateMachine sits on top and holds the engine core and the
 * task queue. The core in turn holds the guard evaluator and, through Lazy, the view and
 * navigation flow controllers, which are built only on the first read of Value. GuardEvaluator and
 * NavigationFlowController both read the condition catalog, and the core and the task queue share
 * the application status controller.
 */
using System;
using Galmeria.Phoenix.Application.ApplicationCore;
using Galmeria.Phoenix.ApplicationService.LoggingService;
using PrismEventAggregator = Microsoft.Practices.Prism.PubSubEvents.IEventAggregator;

namespace Galmeria.Phoenix.Application.StateMachineEngine
{
    public interface IApplicationStateMachineEngine
    {
    }

    public interface IApplicationStateMachineEngineCore
    {
    }

    public interface IGuardEvaluator
    {
    }

    public interface ITaskQueue
    {
    }

    public interface INavigationFlowController
    {
    }

    /// <summary>
    /// Every dependency is taken directly, so resolving the engine builds its core, task queue,
    /// aggregator and busy watcher at once; the tests expect the same instance on every resolve.
    /// </summary>
    public sealed class ApplicationStateMachine : IApplicationStateMachineEngine
    {
        private readonly IApplicationStateMachineEngineCore applicationStateMachineEngineCore;
        private readonly ITaskQueue taskQueue;
        private readonly PrismEventAggregator eventAggregator;
        private readonly IActiveViewBusyWatcher activeViewBusyWatcher;
        private readonly ILogging logging;

        public ApplicationStateMachine(IApplicationStateMachineEngineCore applicationStateMachineEngineCore, ITaskQueue taskQueue, PrismEventAggregator eventAggregator, IActiveViewBusyWatcher activeViewBusyWatcher, ILogging logging)
        {
            this.applicationStateMachineEngineCore = applicationStateMachineEngineCore;
            this.taskQueue = taskQueue;
            this.eventAggregator = eventAggregator;
            this.activeViewBusyWatcher = activeViewBusyWatcher;
            this.logging = logging;
        }
    }

    public sealed class ApplicationStateMachineEngineCore : IApplicationStateMachineEngineCore
    {
        private readonly ICommandCatalog commandCatalog;
        private readonly IGuardEvaluator guardEvaluator;
        private readonly IApplicationStatusController applicationStatusController;
        /// <summary>
        /// Deferred through Lazy, so constructing the core builds neither the view controller nor
        /// the navigation flow controller. The latter needs the command catalog this core already
        /// holds.
        /// </summary>
        private readonly Lazy<IViewController> viewController;
        private readonly Lazy<INavigationFlowController> navigationFlowController;
        private readonly ILogging logging;

        public ApplicationStateMachineEngineCore(ICommandCatalog commandCatalog, IGuardEvaluator guardEvaluator, IApplicationStatusController applicationStatusController, Lazy<IViewController> viewController, Lazy<INavigationFlowController> navigationFlowController, ILogging logging)
        {
            this.commandCatalog = commandCatalog;
            this.guardEvaluator = guardEvaluator;
            this.applicationStatusController = applicationStatusController;
            this.viewController = viewController;
            this.navigationFlowController = navigationFlowController;
            this.logging = logging;
        }
    }

    public sealed class GuardEvaluator : IGuardEvaluator
    {
        private readonly IConditionCatalog conditionCatalog;

        public GuardEvaluator(IConditionCatalog conditionCatalog)
        {
            this.conditionCatalog = conditionCatalog;
        }
    }

    public sealed class NavigationFlowController : INavigationFlowController
    {
        private readonly ICommandCatalog commandCatalog;
        private readonly IConditionCatalog conditionCatalog;
        private readonly ILogging logging;
        private readonly IFittingContextController fittingContextController;
        /// <summary>
        /// Unlike the Prism alias used elsewhere in this file, this is the unaliased
        /// IEventAggregator from the imported namespaces, which is a different type.
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        public NavigationFlowController(ICommandCatalog commandCatalog, IConditionCatalog conditionCatalog, ILogging logging, IFittingContextController fittingContextController, IEventAggregator eventAggregator)
        {
            this.commandCatalog = commandCatalog;
            this.conditionCatalog = conditionCatalog;
            this.logging = logging;
            this.fittingContextController = fittingContextController;
            this.eventAggregator = eventAggregator;
        }
    }

    public sealed class TaskQueue : ITaskQueue
    {
        /// <summary>
        /// The tests resolve IApplicationStatusController from a container with no ILogging, so
        /// this queue's only dependency needs no logging.
        /// </summary>
        private readonly IApplicationStatusController applicationStatusController;

        public TaskQueue(IApplicationStatusController applicationStatusController)
        {
            this.applicationStatusController = applicationStatusController;
        }
    }
}
