/*
 * Declares the application-cache service interfaces and the classes built on them: caching
 * wrappers for the program, response, session, trimmer and instrument-selection services, one
 * cache accessor per cached service, the shared data storage those accessors take, and the
 * controller and brokers joined to the fitting-engine event broker. Every class only keeps its
 * constructor arguments, so what this code fixes is the shape of the dependency graph the
 * container has to build. Wrapped services are mostly taken as Lazy<T>, so building a wrapper does
 * not build the service behind it until Value is first read.
 */
using System;
using Galmeria.Phoenix.Application.ApplicationCore;
using Galmeria.Phoenix.Application.BusinessTierFacade;
using Galmeria.Phoenix.ApplicationService.LoggingService;
using Galmeria.Phoenix.BusinessLogic.EventBroker;
using Galmeria.Phoenix.BusinessLogic.ProgramManager;
using Galmeria.Phoenix.BusinessLogic.ResponseManager;
using Galmeria.Phoenix.BusinessLogic.SessionManager;
using Galmeria.Phoenix.BusinessLogic.TrimmerManager;

namespace Galmeria.Phoenix.Application.ApplicationCache
{
    /// <summary>
    /// Three classes in this document implement it: ApplicationCacheController, CacheBroker and
    /// BusinessTierFacadeModule. CacheBroker also consumes two of them.
    /// </summary>
    public interface ICacheBroker
    {
    }

    public interface IApplicationCacheController
    {
    }

    public interface IApplicationCacheDataStorage
    {
    }

    public interface IApplicationCacheDataAccessor
    {
    }

    /// <summary>
    /// The four accessor interfaces all derive from IApplicationCacheDataAccessor, so an
    /// implementation of any of them can fill an element of ApplicationCacheController's
    /// Lazy&lt;IApplicationCacheDataAccessor&gt; array.
    /// </summary>
    public interface IInstrumentSelectionSupportCacheAccessor : IApplicationCacheDataAccessor
    {
    }

    public interface IProgramManagerCacheDataAccessor : IApplicationCacheDataAccessor
    {
    }

    public interface IResponseManagerCacheDataAccessor : IApplicationCacheDataAccessor
    {
    }

    public interface ITrimmerManagerCacheDataAccessor : IApplicationCacheDataAccessor
    {
    }

    /// <summary>
    /// Implements the same interface it takes, so its argument must come from a different
    /// IFittingEngineEventBroker registration. A registration feeding itself would be a recursive
    /// dependency.
    /// </summary>
    public sealed class AggregatingFittingEngineEventBroker : IFittingEngineEventBroker
    {
        private readonly IFittingEngineEventBroker fittingEngineEventBroker;

        public AggregatingFittingEngineEventBroker(IFittingEngineEventBroker fittingEngineEventBroker)
        {
            this.fittingEngineEventBroker = fittingEngineEventBroker;
        }
    }

    /// <summary>
    /// This class is an IFittingEngineEventBroker and also takes one. As with
    /// AggregatingFittingEngineEventBroker, the injected broker has to be another registration.
    /// </summary>
    public sealed class ApplicationCacheController : IFittingEngineEventBroker, ICacheBroker, IApplicationCacheController
    {
        private readonly IFittingEngineEventBroker fittingEngineEventBroker;
        private readonly IApplicationCacheDataStorage applicationCacheDataStorage;
        /// <summary>
        /// Each element defers creating its accessor until its Value is read, so constructing the
        /// controller constructs none of them. The array has one entry per
        /// IApplicationCacheDataAccessor the container supplies.
        /// </summary>
        private readonly Lazy<IApplicationCacheDataAccessor>[] applicationCacheDataAccessors;
        private readonly ILogging logging;

        public ApplicationCacheController(IFittingEngineEventBroker fittingEngineEventBroker, IApplicationCacheDataStorage applicationCacheDataStorage, Lazy<IApplicationCacheDataAccessor>[] applicationCacheDataAccessors, ILogging logging)
        {
            this.fittingEngineEventBroker = fittingEngineEventBroker;
            this.applicationCacheDataStorage = applicationCacheDataStorage;
            this.applicationCacheDataAccessors = applicationCacheDataAccessors;
            this.logging = logging;
        }
    }

    public sealed class ApplicationCacheDataStorage : IApplicationCacheDataStorage
    {
    }

    public sealed class CacheBroker : ICacheBroker
    {
        /// <summary>
        /// Both brokers are Lazy&lt;ICacheBroker&gt;, so resolving a CacheBroker builds neither of
        /// the brokers it holds; each one is built only when its Value is first read.
        /// </summary>
        private readonly Lazy<ICacheBroker> applicationCacheBroker;
        private readonly Lazy<ICacheBroker> businessTierFacadeCacheBroker;

        public CacheBroker(Lazy<ICacheBroker> applicationCacheBroker, Lazy<ICacheBroker> businessTierFacadeCacheBroker)
        {
            this.applicationCacheBroker = applicationCacheBroker;
            this.businessTierFacadeCacheBroker = businessTierFacadeCacheBroker;
        }
    }

    public sealed class FittingEngineEventBrokerCallback : IFittingEngineEventBroker
    {
        /// <summary>
        /// This is the application's own IEventAggregator from ApplicationCore, implemented in this
        /// document by EventAggregatorWrapper. It is not the Prism interface that other classes
        /// alias as PrismEventAggregator.
        /// </summary>
        private readonly IEventAggregator eventAggregator;
        private readonly ILogging logging;

        public FittingEngineEventBrokerCallback(IEventAggregator eventAggregator, ILogging logging)
        {
            this.eventAggregator = eventAggregator;
            this.logging = logging;
        }
    }

    public sealed class InstrumentSelectionSupportCacheAccessor : IInstrumentSelectionSupportCacheAccessor
    {
    }

    public sealed class InstrumentSelectionSupportCached : IInstrumentSelectionSupport
    {
        /// <summary>
        /// Held lazily, so the cached wrapper can be built without the wrapped
        /// IInstrumentSelectionSupport. The accessor and the logging are built together with the
        /// wrapper.
        /// </summary>
        private readonly Lazy<IInstrumentSelectionSupport> instrumentSelectionSupport;
        private readonly IInstrumentSelectionSupportCacheAccessor instrumentSelectionSupportCacheAccessor;
        private readonly ILogging logging;

        public InstrumentSelectionSupportCached(Lazy<IInstrumentSelectionSupport> instrumentSelectionSupport, IInstrumentSelectionSupportCacheAccessor instrumentSelectionSupportCacheAccessor, ILogging logging)
        {
            this.instrumentSelectionSupport = instrumentSelectionSupport;
            this.instrumentSelectionSupportCacheAccessor = instrumentSelectionSupportCacheAccessor;
            this.logging = logging;
        }
    }

    public sealed class ProgramManagerCacheDataAccessor : IProgramManagerCacheDataAccessor
    {
        /// <summary>
        /// The program, response and trimmer accessors all take IApplicationCacheDataStorage. Each
        /// constructor just keeps what it is given, so they work on one storage only if the
        /// container reuses a single instance.
        /// </summary>
        private readonly IApplicationCacheDataStorage applicationCacheDataStorage;

        public ProgramManagerCacheDataAccessor(IApplicationCacheDataStorage applicationCacheDataStorage)
        {
            this.applicationCacheDataStorage = applicationCacheDataStorage;
        }
    }

    public sealed class ProgramManagerCached : IProgramManager
    {
        private readonly Lazy<IProgramManager> programManager;
        private readonly IProgramManagerCacheDataAccessor programManagerCacheDataAccessor;

        public ProgramManagerCached(Lazy<IProgramManager> programManager, IProgramManagerCacheDataAccessor programManagerCacheDataAccessor)
        {
            this.programManager = programManager;
            this.programManagerCacheDataAccessor = programManagerCacheDataAccessor;
        }
    }

    public sealed class ResponseManagerCacheDataAccessor : IResponseManagerCacheDataAccessor
    {
        private readonly IApplicationCacheDataStorage applicationCacheDataStorage;
        private readonly ILogging logging;

        public ResponseManagerCacheDataAccessor(IApplicationCacheDataStorage applicationCacheDataStorage, ILogging logging)
        {
            this.applicationCacheDataStorage = applicationCacheDataStorage;
            this.logging = logging;
        }
    }

    public sealed class ResponseManagerCached : IResponseManager
    {
        /// <summary>
        /// ProgramManagerCached takes IProgramManager lazily, while ResponseManagerCached and
        /// TrimmerManagerCached take it directly, so building either of those builds a program
        /// manager at once. If that program manager is a ProgramManagerCached, its inner program
        /// manager still waits behind its Lazy.
        /// </summary>
        private readonly IProgramManager programManager;
        private readonly Lazy<IResponseManager> responseManager;
        private readonly IResponseManagerCacheDataAccessor responseManagerCacheDataAccessor;

        public ResponseManagerCached(IProgramManager programManager, Lazy<IResponseManager> responseManager, IResponseManagerCacheDataAccessor responseManagerCacheDataAccessor)
        {
            this.programManager = programManager;
            this.responseManager = responseManager;
            this.responseManagerCacheDataAccessor = responseManagerCacheDataAccessor;
        }
    }

    public sealed class SessionManagerCached : ISessionManager
    {
        private readonly Lazy<ISessionManager> sessionManager;
        /// <summary>
        /// Reaches the controller through IApplicationCacheController rather than ICacheBroker or
        /// IFittingEngineEventBroker. The wrapped session manager stays deferred until its Value is
        /// read.
        /// </summary>
        private readonly IApplicationCacheController applicationCacheController;

        public SessionManagerCached(Lazy<ISessionManager> sessionManager, IApplicationCacheController applicationCacheController)
        {
            this.sessionManager = sessionManager;
            this.applicationCacheController = applicationCacheController;
        }
    }

    public sealed class TrimmerManagerCacheDataAccessor : ITrimmerManagerCacheDataAccessor
    {
        private readonly IApplicationCacheDataStorage applicationCacheDataStorage;
        private readonly ILogging logging;

        public TrimmerManagerCacheDataAccessor(IApplicationCacheDataStorage applicationCacheDataStorage, ILogging logging)
        {
            this.applicationCacheDataStorage = applicationCacheDataStorage;
            this.logging = logging;
        }
    }

    public sealed class TrimmerManagerCached : ITrimmerManager
    {
        private readonly IProgramManager programManager;
        private readonly Lazy<ITrimmerManager> trimmerManager;
        private readonly ITrimmerManagerCacheDataAccessor trimmerManagerCacheDataAccessor;
        private readonly ILogging logging;

        public TrimmerManagerCached(IProgramManager programManager, Lazy<ITrimmerManager> trimmerManager, ITrimmerManagerCacheDataAccessor trimmerManagerCacheDataAccessor, ILogging logging)
        {
            this.programManager = programManager;
            this.trimmerManager = trimmerManager;
            this.trimmerManagerCacheDataAccessor = trimmerManagerCacheDataAccessor;
            this.logging = logging;
        }
    }
}
