/*
 * Defines business-tier event handlers and the marker interfaces that group them. Every class here
 * only stores the dependencies its constructor receives and has no behaviour of its own. Nine
 * classes implement IBusinessLogicEventHandler, so resolving that interface as an array collects
 * them. Five of those also implement ILockableOfficeHandler, and OfficeEventHandlerLocker receives
 * them as a sequence. Most dependencies arrive wrapped in Lazy, so building a handler builds none
 * of them until a Value is read.
 */
using System;
using System.Collections.Generic;
using Galmeria.Phoenix.Application.ApplicationCore;
using Galmeria.Phoenix.ApplicationService.LoggingService;
using Galmeria.Phoenix.BusinessLogic.BusinessLogicOrchestrator;
using Galmeria.Phoenix.BusinessLogic.ClientManager;
using Galmeria.Phoenix.BusinessLogic.InstrumentSelectionManager;
using Galmeria.Phoenix.BusinessLogic.Office;
using Galmeria.Phoenix.BusinessLogic.SessionManager;
using PrismEventAggregator = Microsoft.Practices.Prism.PubSubEvents.IEventAggregator;

namespace Galmeria.Phoenix.Application.BusinessTierFacade.EventHandlers
{
    /// <summary>
    /// Has no members; it only tags a class so that resolving IBusinessLogicEventHandler[] gathers
    /// every handler.
    /// </summary>
    public interface IBusinessLogicEventHandler
    {
    }

    /// <summary>
    /// A member-less tag for the handlers OfficeEventHandlerLocker receives: NewAudiogramHandler,
    /// NoahDisconnectRequestHandler, both switch-patient handlers and OfficeClientChangedHandler.
    /// </summary>
    public interface ILockableOfficeHandler
    {
    }

    /// <summary>
    /// Member-less; its only implementer here is NoahEventHandlerSupport, which NewAudiogramHandler
    /// takes lazily.
    /// </summary>
    public interface INoahEventHandlerSupport
    {
    }

    /// <summary>
    /// Takes both dependencies directly rather than through Lazy, so resolving this handler builds
    /// the condition catalog and event aggregator at once.
    /// </summary>
    public sealed class AdamStatusEventHandler : IBusinessLogicEventHandler
    {
        private readonly IConditionCatalog conditionCatalog;
        private readonly PrismEventAggregator eventAggregator;

        public AdamStatusEventHandler(IConditionCatalog conditionCatalog, PrismEventAggregator eventAggregator)
        {
            this.conditionCatalog = conditionCatalog;
            this.eventAggregator = eventAggregator;
        }
    }

    public sealed class CommunicationMediumsMonitor : IBusinessLogicEventHandler
    {
        private readonly PrismEventAggregator eventAggregator;

        public CommunicationMediumsMonitor(PrismEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
        }
    }

    /// <summary>
    /// Holds the session manager directly beside the aggregator, so both are built as soon as this
    /// handler is resolved.
    /// </summary>
    public sealed class InstrumentDataLoggingDataReady : IBusinessLogicEventHandler
    {
        private readonly PrismEventAggregator eventAggregator;
        private readonly ISessionManager sessionManager;

        public InstrumentDataLoggingDataReady(PrismEventAggregator eventAggregator, ISessionManager sessionManager)
        {
            this.eventAggregator = eventAggregator;
            this.sessionManager = sessionManager;
        }
    }

    /// <summary>
    /// All eight dependencies are deferred through Lazy. Resolving this handler creates none of
    /// them, and each one is built on the first read of its Value and then reused by that Lazy.
    /// </summary>
    public sealed class NewAudiogramHandler : IBusinessLogicEventHandler, ILockableOfficeHandler
    {
        private readonly Lazy<ISessionManager> sessionManager;
        private readonly Lazy<IClinicalDataManager> clinicalDataManager;
        private readonly Lazy<IInstrumentSelectionManager> instrumentSelectionManager;
        private readonly Lazy<IOfficeSessionManager> officeSessionManager;
        private readonly Lazy<IOfficeClientManager> officeClientManager;
        private readonly Lazy<INoahEventHandlerSupport> noahEventHandlerSupport;
        private readonly Lazy<IBusinessLogicOrchestrator> businessLogicOrchestrator;
        private readonly Lazy<ILogging> logging;

        public NewAudiogramHandler(Lazy<ISessionManager> sessionManager, Lazy<IClinicalDataManager> clinicalDataManager, Lazy<IInstrumentSelectionManager> instrumentSelectionManager, Lazy<IOfficeSessionManager> officeSessionManager, Lazy<IOfficeClientManager> officeClientManager, Lazy<INoahEventHandlerSupport> noahEventHandlerSupport, Lazy<IBusinessLogicOrchestrator> businessLogicOrchestrator, Lazy<ILogging> logging)
        {
            this.sessionManager = sessionManager;
            this.clinicalDataManager = clinicalDataManager;
            this.instrumentSelectionManager = instrumentSelectionManager;
            this.officeSessionManager = officeSessionManager;
            this.officeClientManager = officeClientManager;
            this.noahEventHandlerSupport = noahEventHandlerSupport;
            this.businessLogicOrchestrator = businessLogicOrchestrator;
            this.logging = logging;
        }
    }

    public sealed class NoahDisconnectRequestHandler : IBusinessLogicEventHandler, ILockableOfficeHandler
    {
        /// <summary>
        /// Because these are Lazy, a disconnect-request handler can be built before the aggregator
        /// or office event handler exists. Both switch-patient handlers below take the same three
        /// dependencies.
        /// </summary>
        private readonly Lazy<PrismEventAggregator> eventAggregator;
        private readonly Lazy<IOfficeEventHandler> officeEventHandler;
        private readonly Lazy<ILogging> logging;

        public NoahDisconnectRequestHandler(Lazy<PrismEventAggregator> eventAggregator, Lazy<IOfficeEventHandler> officeEventHandler, Lazy<ILogging> logging)
        {
            this.eventAggregator = eventAggregator;
            this.officeEventHandler = officeEventHandler;
            this.logging = logging;
        }
    }

    /// <summary>
    /// Implements only INoahEventHandlerSupport, not IBusinessLogicEventHandler, so it is not among
    /// the handlers collected as an array.
    /// </summary>
    public sealed class NoahEventHandlerSupport : INoahEventHandlerSupport
    {
        private readonly Lazy<PrismEventAggregator> eventAggregator;
        private readonly Lazy<IInsituConfirmationService> insituConfirmationService;
        private readonly Lazy<IConditionCatalog> conditionCatalog;

        public NoahEventHandlerSupport(Lazy<PrismEventAggregator> eventAggregator, Lazy<IInsituConfirmationService> insituConfirmationService, Lazy<IConditionCatalog> conditionCatalog)
        {
            this.eventAggregator = eventAggregator;
            this.insituConfirmationService = insituConfirmationService;
            this.conditionCatalog = conditionCatalog;
        }
    }

    public sealed class NoahSwitchPatientCompletedHandler : IBusinessLogicEventHandler, ILockableOfficeHandler
    {
        private readonly Lazy<PrismEventAggregator> eventAggregator;
        private readonly Lazy<IOfficeEventHandler> officeEventHandler;
        private readonly Lazy<ILogging> logging;

        public NoahSwitchPatientCompletedHandler(Lazy<PrismEventAggregator> eventAggregator, Lazy<IOfficeEventHandler> officeEventHandler, Lazy<ILogging> logging)
        {
            this.eventAggregator = eventAggregator;
            this.officeEventHandler = officeEventHandler;
            this.logging = logging;
        }
    }

    public sealed class NoahSwitchPatientRequestHandler : IBusinessLogicEventHandler, ILockableOfficeHandler
    {
        private readonly Lazy<PrismEventAggregator> eventAggregator;
        private readonly Lazy<IOfficeEventHandler> officeEventHandler;
        private readonly Lazy<ILogging> logging;

        public NoahSwitchPatientRequestHandler(Lazy<PrismEventAggregator> eventAggregator, Lazy<IOfficeEventHandler> officeEventHandler, Lazy<ILogging> logging)
        {
            this.eventAggregator = eventAggregator;
            this.officeEventHandler = officeEventHandler;
            this.logging = logging;
        }
    }

    /// <summary>
    /// Lockable like the Noah handlers, but it takes the condition catalog, client manager and
    /// clinical data manager instead of an office event handler.
    /// </summary>
    public sealed class OfficeClientChangedHandler : IBusinessLogicEventHandler, ILockableOfficeHandler
    {
        private readonly Lazy<IConditionCatalog> conditionCatalog;
        private readonly Lazy<IOfficeClientManager> officeClientManager;
        private readonly Lazy<IClinicalDataManager> clinicalDataManager;
        private readonly Lazy<PrismEventAggregator> eventAggregator;
        private readonly Lazy<ILogging> logging;

        public OfficeClientChangedHandler(Lazy<IConditionCatalog> conditionCatalog, Lazy<IOfficeClientManager> officeClientManager, Lazy<IClinicalDataManager> clinicalDataManager, Lazy<PrismEventAggregator> eventAggregator, Lazy<ILogging> logging)
        {
            this.conditionCatalog = conditionCatalog;
            this.officeClientManager = officeClientManager;
            this.clinicalDataManager = clinicalDataManager;
            this.eventAggregator = eventAggregator;
            this.logging = logging;
        }
    }

    /// <summary>
    /// It is itself a business-logic handler but not a lockable one, so it never appears in the
    /// sequence it receives.
    /// </summary>
    public sealed class OfficeEventHandlerLocker : IBusinessLogicEventHandler
    {
        /// <summary>
        /// Both the sequence and its contents are deferred, so the lockable handlers are resolved
        /// only when Value is read, not when this locker is built. The composition tests expect
        /// them to be the same instances that appear in the IBusinessLogicEventHandler array.
        /// </summary>
        private readonly Lazy<IEnumerable<ILockableOfficeHandler>> lockableOfficeHandlers;
        private readonly Lazy<PrismEventAggregator> eventAggregator;
        private readonly Lazy<ILogging> logging;

        public OfficeEventHandlerLocker(Lazy<IEnumerable<ILockableOfficeHandler>> lockableOfficeHandlers, Lazy<PrismEventAggregator> eventAggregator, Lazy<ILogging> logging)
        {
            this.lockableOfficeHandlers = lockableOfficeHandlers;
            this.eventAggregator = eventAggregator;
            this.logging = logging;
        }
    }
}
