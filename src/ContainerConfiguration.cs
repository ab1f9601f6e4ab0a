/*
 * Registers the application's services with a DryIoc container by hand. Each registration uses a
 * DelegateFactory lambda that resolves constructor arguments from the resolver only when the
 * service is resolved, so the order of the registrations does not limit what can be resolved.
 * Several services form wrapper chains linked by service keys: a default registration wraps a
 * keyed one, which may wrap another keyed one. When one factory object is registered under several
 * service types, DryIoc keeps one singleton per factory, so all of those types share one instance.
 * Services registered many times without a key, such as conditions, event handlers and cache data
 * accessors, are collected by their consumers as arrays or sequences.
 */
using DryIoc;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.PubSubEvents;
using System.Collections.Generic;
using Galmeria.Phoenix.Application.ApplicationCache;
using Galmeria.Phoenix.Application.ApplicationCore;
using Galmeria.Phoenix.Application.BusinessTierFacade;
using Galmeria.Phoenix.Application.BusinessTierFacade.EventHandlers;
using Galmeria.Phoenix.Application.BusinessTierFacade.UsageLogging;
using Galmeria.Phoenix.Application.StateMachineEngine;
using Galmeria.Phoenix.ApplicationService.LoggingService;
using Galmeria.Phoenix.ApplicationService.UsageLoggingService;
using Galmeria.Phoenix.BusinessLogic.BusinessLogicOrchestrator;
using Galmeria.Phoenix.BusinessLogic.ClientManager;
using Galmeria.Phoenix.BusinessLogic.CoreDumpLoggingManager;
using Galmeria.Phoenix.BusinessLogic.CROSManager;
using Galmeria.Phoenix.BusinessLogic.EventBroker;
using Galmeria.Phoenix.BusinessLogic.FeedbackMeasurementManager;
using Galmeria.Phoenix.BusinessLogic.InstrumentSelectionManager;
using Galmeria.Phoenix.BusinessLogic.MemoryDataManager;
using Galmeria.Phoenix.BusinessLogic.Office;
using Galmeria.Phoenix.BusinessLogic.ProgramManager;
using Galmeria.Phoenix.BusinessLogic.ResponseManager;
using Galmeria.Phoenix.BusinessLogic.SessionManager;
using Galmeria.Phoenix.BusinessLogic.TinnitusManager;
using Galmeria.Phoenix.BusinessLogic.TrimmerManager;
using Galmeria.Phoenix.Configuration.HipcModel;
using Galmeria.Phoenix.Configuration.VariabilityModel;
using IEventAggregator = Galmeria.Phoenix.Application.ApplicationCore.IEventAggregator;
using PrismEventAggregator = Microsoft.Practices.Prism.PubSubEvents.IEventAggregator;

namespace Galmeria.Phoenix.Application.Composition
{
    /// <summary>
    /// Defines the classes and modules that are container managed.
    /// </summary>
    public sealed class ContainerConfiguration
    {
        /// <summary>
        /// Configures the specified classes and modules.
        /// </summary>
        /// <param name="builder">The DryIoc registrator.</param>
        public void Configure(IRegistrator builder)
        {
            // This is the outer link of the fitting engine broker chain and is registered only
            // under key FittingEngineAggregating. It wraps the broker keyed
            // FittingEngineCacheSupport, which is the ApplicationCacheController from the shared
            // factory below. That controller in turn receives the broker keyed
            // FittingEngineEventBrokerCallback.
            builder.Register(typeof(IFittingEngineEventBroker), new DelegateFactory(r => new AggregatingFittingEngineEventBroker(r.Resolve<IFittingEngineEventBroker>("FittingEngineCacheSupport")), Reuse.Singleton),
                serviceKey: "FittingEngineAggregating");
            // The default ICacheBroker combines two keyed brokers: the ApplicationCacheController
            // under key ApplicationCache and the BusinessTierFacadeModule under key
            // BusinessTierFacadeCache. Both arrive as Lazy, so neither is built when CacheBroker
            // is created. Each is resolved only when CacheBroker first reads its Value.
            builder.Register(typeof(ICacheBroker), new DelegateFactory(r => new CacheBroker(r.Resolve<System.Lazy<ICacheBroker>>("ApplicationCache"), r.Resolve<System.Lazy<ICacheBroker>>("BusinessTierFacadeCache")), Reuse.Singleton));

            // The three registrations below share this one factory object. With Reuse.Singleton,
            // the FittingEngineCacheSupport broker, the ApplicationCache broker and the default
            // IApplicationCacheController are therefore the same instance. Its accessor argument
            // is an array of Lazy that covers the unkeyed IApplicationCacheDataAccessor
            // registrations, four of which are made in this method, without building any of them
            // up front. ILogging resolves to null instead of throwing when it is not registered.
            var applicationCacheControllerFactory = new DelegateFactory(r => new ApplicationCacheController(r.Resolve<IFittingEngineEventBroker>("FittingEngineEventBrokerCallback"), r.Resolve<IApplicationCacheDataStorage>(), r.Resolve<System.Lazy<IApplicationCacheDataAccessor>[]>(), r.Resolve<ILogging>(IfUnresolved.ReturnDefaultIfNotRegistered)),
                Reuse.Singleton);
            builder.Register(typeof(IFittingEngineEventBroker), applicationCacheControllerFactory, serviceKey: "FittingEngineCacheSupport");
            builder.Register(typeof(ICacheBroker), applicationCacheControllerFactory, serviceKey: "ApplicationCache");
            builder.Register(typeof(IApplicationCacheController), applicationCacheControllerFactory);

            // ApplicationCacheDataAccessor
            builder.Register(typeof(IApplicationCacheDataStorage), new DelegateFactory(r => new ApplicationCacheDataStorage(), Reuse.Singleton));
            // Because the factory is shared, the accessor resolved as
            // IInstrumentSelectionSupportCacheAccessor and the one inside
            // ApplicationCacheController's accessor array are one singleton. The program, response
            // and trimmer accessors below follow the same pattern.
            var instrumentSelectionSupportCacheAccessorFactory = new DelegateFactory(r => new InstrumentSelectionSupportCacheAccessor(), Reuse.Singleton);
            builder.Register(typeof(IInstrumentSelectionSupportCacheAccessor), instrumentSelectionSupportCacheAccessorFactory);
            builder.Register(typeof(IApplicationCacheDataAccessor), instrumentSelectionSupportCacheAccessorFactory);

            // Service wrappers
            builder.Register(typeof(IInstrumentSelectionSupport), new DelegateFactory(r => new InstrumentSelectionSupportCached(r.Resolve<System.Lazy<IInstrumentSelectionSupport>>("ServiceWrapperForCache"),
                                r.Resolve<IInstrumentSelectionSupportCacheAccessor>(), r.Resolve<ILogging>()), Reuse.Singleton));

            // Each cached wrapper like this one takes the underlying service lazily under key
            // ServiceWrapperForCache and becomes the default registration of its interface. As a
            // result, ResponseManagerCached and TrimmerManagerCached, which resolve
            // IProgramManager without a key, receive this cached program manager.
            builder.Register(typeof(IProgramManager), new DelegateFactory(r => new ProgramManagerCached(r.Resolve<System.Lazy<IProgramManager>>("ServiceWrapperForCache"),
                r.Resolve<IProgramManagerCacheDataAccessor>()), Reuse.Singleton));

            // This accessor is built on the single IApplicationCacheDataStorage singleton. The
            // response and trimmer accessors and the ApplicationCacheController use the same
            // storage, so their cached data lives in one store.
            var programManagerCacheDataAccessorFactory = new DelegateFactory(r => new ProgramManagerCacheDataAccessor(r.Resolve<IApplicationCacheDataStorage>()), Reuse.Singleton);
            builder.Register(typeof(IProgramManagerCacheDataAccessor), programManagerCacheDataAccessorFactory);
            builder.Register(typeof(IApplicationCacheDataAccessor), programManagerCacheDataAccessorFactory);
            // The IProgramManager it receives is ProgramManagerCached rather than the unwrapped
            // program manager.
            builder.Register(typeof(IResponseManager), new DelegateFactory(r => new ResponseManagerCached(r.Resolve<IProgramManager>(),
                                r.Resolve<System.Lazy<IResponseManager>>("ServiceWrapperForCache"), r.Resolve<IResponseManagerCacheDataAccessor>()), Reuse.Singleton));

            // Logging is optional here: when ILogging is not registered, the accessor is built
            // with null.
            var responseManagerCacheDataAccessorFactory = new DelegateFactory(r => new ResponseManagerCacheDataAccessor(
                r.Resolve<IApplicationCacheDataStorage>(), r.Resolve<ILogging>(IfUnresolved.ReturnDefaultIfNotRegistered)), Reuse.Singleton);
            builder.Register(typeof(IResponseManagerCacheDataAccessor), responseManagerCacheDataAccessorFactory);
            builder.Register(typeof(IApplicationCacheDataAccessor), responseManagerCacheDataAccessorFactory);

            // Unlike the other cached wrappers, this one takes no data accessor. It takes the
            // default IApplicationCacheController instead, which is the shared controller
            // singleton from above.
            builder.Register(typeof(ISessionManager), new DelegateFactory(r => new SessionManagerCached(r.Resolve<System.Lazy<ISessionManager>>("ServiceWrapperForCache"),
                                r.Resolve<IApplicationCacheController>()), Reuse.Singleton));

            // The cached trimmer manager is not the default ITrimmerManager. It sits under key
            // ServiceWrapperForUsageLogging and is wrapped by TrimmerManagerUsageLoggingWrapper,
            // which is registered further down as the default. The full chain is: usage logging
            // wrapper, then this cache wrapper, then the service keyed ServiceWrapperForCache.
            builder.Register(typeof(ITrimmerManager), new DelegateFactory(r => new TrimmerManagerCached(
                r.Resolve<IProgramManager>(), r.Resolve<System.Lazy<ITrimmerManager>>("ServiceWrapperForCache"),
                r.Resolve<ITrimmerManagerCacheDataAccessor>(), r.Resolve<ILogging>()),
                Reuse.Singleton),
                serviceKey: "ServiceWrapperForUsageLogging");

            // Unlike the response accessor, this one resolves ILogging without a fallback, so
            // building it needs a logging registration.
            var trimmerManagerCacheDataAccessorFactory = new DelegateFactory(r => new TrimmerManagerCacheDataAccessor(
                r.Resolve<IApplicationCacheDataStorage>(), r.Resolve<ILogging>()), Reuse.Singleton);
            builder.Register(typeof(ITrimmerManagerCacheDataAccessor), trimmerManagerCacheDataAccessorFactory);
            builder.Register(typeof(IApplicationCacheDataAccessor), trimmerManagerCacheDataAccessorFactory);

            // Application Core Classes
            builder.Register(typeof(IApplicationStatusController), new DelegateFactory(r => new ApplicationStatusController(
                r.Resolve<PrismEventAggregator>(IfUnresolved.ReturnDefaultIfNotRegistered), r.Resolve<ILogging>(IfUnresolved.ReturnDefaultIfNotRegistered)), Reuse.Singleton));

            // Both catalogs are singletons. The navigation controller, BusinessLogicCommands, the
            // state machine core, every ConditionSupport and several event handlers all receive
            // the same catalog instances.
            builder.Register(typeof(ICommandCatalog), new DelegateFactory(r => new CommandCatalog(r.Resolve<ILogging>()), Reuse.Singleton));
            builder.Register(typeof(IConditionCatalog), new DelegateFactory(r => new ConditionCatalog(r.Resolve<ILogging>()), Reuse.Singleton));

            // This is the application's own IEventAggregator, aliased in the usings to keep it
            // apart from Prism's. It wraps the Prism aggregator through Lazy, so the Prism
            // instance is resolved only when the wrapper first reads it.
            builder.Register(typeof(IEventAggregator), new DelegateFactory(r => new EventAggregatorWrapper(r.Resolve<System.Lazy<PrismEventAggregator>>(), r.Resolve<ILogging>()), Reuse.Singleton));

            // The default IPhoenixVersion is a chain of three objects.
            // ApplicationCore.PhoenixVersion wraps the version keyed PhoenixVersionImplementation,
            // which wraps the one keyed PhoenixVersionExpiryImplementation. Each inner link
            // resolves to null when its key is not registered, so a wrapper can receive null as
            // its inner version.
            builder.Register(typeof(IPhoenixVersion), new DelegateFactory(r => new ApplicationCore.PhoenixVersion(r.Resolve<IPhoenixVersion>("PhoenixVersionImplementation", IfUnresolved.ReturnDefaultIfNotRegistered)), Reuse.Singleton));
            builder.Register(typeof(ISplashScreenSettingsFile), new DelegateFactory(r => new SplashScreenSettingsFile(), Reuse.Singleton));
            // The storage gets the single ISplashScreenSettingsFile instance registered on the
            // line above.
            builder.Register(typeof(ISplashScreenSettingsStorage), new DelegateFactory(r => new SplashScreenSettingsStorage(r.Resolve<ISplashScreenSettingsFile>()), Reuse.Singleton));
            builder.Register(typeof(ISupportFile), new DelegateFactory(r => new SupportFile(r.Resolve<ILogging>(IfUnresolved.ReturnDefaultIfNotRegistered)), Reuse.Singleton));

            // Facade Classes
            builder.Register(typeof(ICompressionConceptSupport), new DelegateFactory(r => new CompressionConceptSupport(
                r.Resolve<System.Lazy<IInstrumentSelectionManager>>(), r.Resolve<System.Lazy<IQueryVariabilityModel>>()), Reuse.Singleton));

            // Conditions
            builder.Register(typeof(ICondition), new DelegateFactory(r => new HasHybridFeedbackCanceller(r.Resolve<ConditionSupport>(), r.Resolve<ITrimmerManager>()), Reuse.Singleton));
            // The pediatric mode command is registered twice: as a transient concrete type and as
            // a Factory delegate. The delegate calls the constructor directly instead of going
            // through the registration above. A change to the constructor's arguments therefore
            // has to be made in both places.
            builder.Register(typeof(UnconditionallyExitPediatricMode), new DelegateFactory(r => new UnconditionallyExitPediatricMode(
                r.Resolve<IClinicalDataManager>(), r.Resolve<IFittingContextController>()), Reuse.Transient));
            // Each call of the Factory returns a new instance, with dependencies resolved at that
            // call through the captured resolver. This lets the singleton BusinessLogicCommands
            // create these commands on demand.
            builder.RegisterDelegate<UnconditionallyExitPediatricMode.Factory>(r => () =>
                new UnconditionallyExitPediatricMode(
                    r.Resolve<IClinicalDataManager>(),
                    r.Resolve<IFittingContextController>()),
                Reuse.Transient
            );
            // This follows the same double registration as the pediatric mode command, so the
            // constructor arguments here and in the Factory delegate below must stay in step.
            builder.Register(typeof(ExecutePendingActionsCommand), new DelegateFactory(r => new ExecutePendingActionsCommand(
                r.Resolve<IPendingActionExecutor>(), r.Resolve<IFittingContextController>(), r.Resolve<ILogging>()), Reuse.Transient));
            // Each invocation builds a fresh ExecutePendingActionsCommand and resolves its
            // executor, fitting context controller and logging at that moment.
            builder.RegisterDelegate<ExecutePendingActionsCommand.Factory>(r => () =>
                new ExecutePendingActionsCommand(
                    r.Resolve<IPendingActionExecutor>(),
                    r.Resolve<IFittingContextController>(),
                    r.Resolve<ILogging>()),
                Reuse.Transient);
            // Every condition, including HasHybridFeedbackCanceller above, is registered without a
            // key under ICondition, so BusinessLogicConditions receives them all in one
            // ICondition[]. Each condition is a singleton. Because ConditionSupport is transient,
            // each condition also holds its own ConditionSupport instance.
            builder.Register(typeof(ICondition), new DelegateFactory(r => new IsThreeStateFeedbackShieldCondition(r.Resolve<ConditionSupport>(), r.Resolve<ITrimmerManager>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new NoiseSuppressionAdvancedNextNotSupportedCondition(r.Resolve<ConditionSupport>(), r.Resolve<IInstrumentSelectionManager>(), r.Resolve<IQueryHipcModel>()), Reuse.Singleton));
            // The navigation controller is registered among the conditions but is not one of them.
            // ApplicationStateMachineEngineCore resolves it lazily further down.
            builder.Register(typeof(INavigationFlowController), new DelegateFactory(r => new NavigationFlowController(
                r.Resolve<ICommandCatalog>(), r.Resolve<IConditionCatalog>(), r.Resolve<ILogging>(), r.Resolve<IFittingContextController>(), r.Resolve<IEventAggregator>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new BatteryProtectionModeSupportedCondition(r.Resolve<ConditionSupport>(), r.Resolve<IInstrumentSelectionManager>(), r.Resolve<IQueryHipcModel>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new AlwaysFalseCondition(r.Resolve<ConditionSupport>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new AudioClipSupported(r.Resolve<ConditionSupport>(), r.Resolve<ITrimmerManager>(), r.Resolve<IInstrumentSelectionManager>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new BimodalAvailableCondition(r.Resolve<ConditionSupport>(), r.Resolve<ITrimmerManager>(), r.Resolve<ICROSManager>(), r.Resolve<IInstrumentSelectionManager>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new ClientSelectedCondition(r.Resolve<ConditionSupport>()), Reuse.Singleton));
            // Because this is transient, each condition that resolves ConditionSupport gets a
            // separate instance. The IConditionCatalog inside each instance is still the one
            // catalog singleton.
            builder.Register(typeof(ConditionSupport), new DelegateFactory(r => new ConditionSupport(r.Resolve<IConditionCatalog>(), r.Resolve<PrismEventAggregator>(), r.Resolve<IQueryVariabilityModel>()), Reuse.Transient));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new CrosEnabledCondition(r.Resolve<ConditionSupport>(), r.Resolve<ICROSManager>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new DataLoggingAvailableCondition(r.Resolve<ConditionSupport>(), r.Resolve<IMemoryDataManager>(), r.Resolve<ITrimmerManager>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new FeedbackIndicatorAvailableCondition(r.Resolve<ConditionSupport>(), r.Resolve<IInstrumentSelectionManager>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new FeedbackManagerAvailableCondition(r.Resolve<ConditionSupport>(), r.Resolve<IFeedbackMeasurementManager>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new FrequencyLoweringSupportedCondition(r.Resolve<ConditionSupport>(), r.Resolve<ITrimmerManager>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new HasAnyWirelessRfCondition(r.Resolve<ConditionSupport>(), r.Resolve<ITrimmerManager>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new HasAnyWirelessRfOrMagnetDetectorCondition(r.Resolve<ConditionSupport>(), r.Resolve<ITrimmerManager>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new HasDynamicFeedbackCancellerCondition(r.Resolve<ConditionSupport>(), r.Resolve<IInstrumentSelectionManager>()), Reuse.Singleton));
            // The ISessionManager this condition receives is SessionManagerCached, the default
            // registration above.
            builder.Register(typeof(ICondition), new DelegateFactory(r => new InstrumentSelectedCondition(r.Resolve<ConditionSupport>(), r.Resolve<ISessionManager>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new NoiseSuppressionAdvancedNextSupportedCondition(r.Resolve<ConditionSupport>(), r.Resolve<IInstrumentSelectionManager>(), r.Resolve<IQueryHipcModel>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new NoiseSuppressionAdvancedSupportedCondition(r.Resolve<ConditionSupport>(), r.Resolve<IInstrumentSelectionManager>(), r.Resolve<IQueryHipcModel>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new NoiseSuppressionBasicSupportedCondition(r.Resolve<ConditionSupport>(), r.Resolve<IInstrumentSelectionManager>(), r.Resolve<IQueryHipcModel>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new RealEarMeasurementSupportedCondition(r.Resolve<ConditionSupport>(), r.Resolve<IInstrumentSelectionManager>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new VisualIndicatorSupportedCondition(r.Resolve<ConditionSupport>(), r.Resolve<IInstrumentSelectionManager>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new RechargeabilitySupportedCondition(r.Resolve<ConditionSupport>(), r.Resolve<IInstrumentSelectionManager>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new RemoteAssistanceAvailableCondition(r.Resolve<ConditionSupport>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new SessionDefinedCondition(r.Resolve<ConditionSupport>(), r.Resolve<ISessionManager>(), r.Resolve<IOfficeSessionManager>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new SessionSavedCondition(r.Resolve<ConditionSupport>(), r.Resolve<ISessionManager>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new BatteryProtectionModePreferenceAvailableCondition(r.Resolve<ConditionSupport>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new TinnitusEnabledCondition(r.Resolve<ConditionSupport>(), r.Resolve<ITinnitusManager>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new TinnitusSupportedAndEnabledCondition(r.Resolve<ConditionSupport>(), r.Resolve<ITinnitusManager>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new TinnitusSupportedCondition(r.Resolve<ConditionSupport>(), r.Resolve<ITinnitusManager>()), Reuse.Singleton));
            builder.Register(typeof(ICondition), new DelegateFactory(r => new TransferSettingsEnabledCondition(r.Resolve<ConditionSupport>()), Reuse.Singleton));

            // Event handlers are also registered without a key under IBusinessLogicEventHandler.
            // They arrive together as the IBusinessLogicEventHandler[] passed to
            // BusinessLogicConditions.
            builder.Register(typeof(IBusinessLogicEventHandler), new DelegateFactory(r => new AdamStatusEventHandler(r.Resolve<IConditionCatalog>(), r.Resolve<PrismEventAggregator>()), Reuse.Singleton));
            builder.Register(typeof(IBusinessLogicEventHandler), new DelegateFactory(r => new CommunicationMediumsMonitor(r.Resolve<PrismEventAggregator>()), Reuse.Singleton));
            // This is one of the two unkeyed IModule registrations in this method; the other is
            // BusinessTierFacadeModule.
            builder.Register(typeof(IModule), new DelegateFactory(r => new CoreDumpLoggingModule(
                r.Resolve<IEventAggregator>(), r.Resolve<ICoreDumpFlowProcessor>(), r.Resolve<IFittingContextController>()), Reuse.Singleton));
            // This takes the two Factory delegates rather than built commands. A pending-actions
            // or pediatric-exit command is therefore created only when its factory is invoked.
            builder.Register(typeof(BusinessLogicCommands), new DelegateFactory(r => new BusinessLogicCommands(
                r.Resolve<ICommandCatalog>(), r.Resolve<ExecutePendingActionsCommand.Factory>(), r.Resolve<UnconditionallyExitPediatricMode.Factory>(), r.Resolve<IViewController>()), Reuse.Singleton));
            // This registration is transient, but within this method only the singleton
            // BusinessTierFacadeModule factory resolves it, so it is built once for that module.
            // Resolving the two arrays builds every registered condition and event handler at that
            // moment, together with each dependency they do not take as Lazy.
            builder.Register(typeof(BusinessLogicConditions), new DelegateFactory(r => new BusinessLogicConditions(
                r.Resolve<IPhoenixVersion>(), r.Resolve<IFittingContextController>(), r.Resolve<ISessionManager>(), r.Resolve<PrismEventAggregator>(),
                r.Resolve<ICondition[]>(), r.Resolve<IBusinessLogicEventHandler[]>()), Reuse.Transient));
            // Because the factory is shared, the IModule registration and the ICacheBroker keyed
            // BusinessTierFacadeCache, which CacheBroker reaches lazily, are one singleton.
            var businessTierFacadeModuleFactory = new DelegateFactory(r => new BusinessTierFacadeModule(r.Resolve<BusinessLogicConditions>(), r.Resolve<BusinessLogicCommands>()), Reuse.Singleton);
            builder.Register(typeof(ICacheBroker), businessTierFacadeModuleFactory, serviceKey: "BusinessTierFacadeCache");
            builder.Register(typeof(IModule), businessTierFacadeModuleFactory);
            // Implementations

            builder.Register(typeof(IBusinessLogicEventHandler), new DelegateFactory(r => new InstrumentDataLoggingDataReady(r.Resolve<PrismEventAggregator>(), r.Resolve<ISessionManager>()),
                Reuse.Singleton));

            // All of its dependencies are Lazy, so building this handler resolves nothing else.
            // The shared factory makes the handler in the IBusinessLogicEventHandler array the
            // same object that OfficeEventHandlerLocker collects as an ILockableOfficeHandler.
            var officeClientChangedHandlerFactory = new DelegateFactory(r => new OfficeClientChangedHandler(
                r.Resolve<System.Lazy<IConditionCatalog>>(), r.Resolve<System.Lazy<IOfficeClientManager>>(), r.Resolve<System.Lazy<IClinicalDataManager>>(),
                r.Resolve<System.Lazy<PrismEventAggregator>>(), r.Resolve<System.Lazy<ILogging>>()), Reuse.Singleton);
            builder.Register(typeof(IBusinessLogicEventHandler), officeClientChangedHandlerFactory);
            builder.Register(typeof(ILockableOfficeHandler), officeClientChangedHandlerFactory);
            // This singleton fitting context is handed to conditions, commands, navigation and the
            // core dump module. Both of its dependencies fall back to null when they are not
            // registered.
            builder.Register(typeof(IFittingContextController), new DelegateFactory(r => new FittingContextController(
                r.Resolve<PrismEventAggregator>(IfUnresolved.ReturnDefaultIfNotRegistered), r.Resolve<ILogging>(IfUnresolved.ReturnDefaultIfNotRegistered)), Reuse.Singleton));
            // This is the inner link of the fitting engine broker chain.
            // ApplicationCacheController receives it through this key, and it is built on the
            // application's IEventAggregator wrapper.
            builder.Register(typeof(IFittingEngineEventBroker), new DelegateFactory(r => new FittingEngineEventBrokerCallback(r.Resolve<IEventAggregator>(), r.Resolve<ILogging>()), Reuse.Singleton),
                serviceKey: "FittingEngineEventBrokerCallback");
            // It collects every ILockableOfficeHandler through a lazy sequence. Five are
            // registered in this method, each through a factory that is also registered as
            // IBusinessLogicEventHandler, so the locker and the handler array hold the same
            // instances. The sequence is resolved only when the locker reads the Lazy value.
            builder.Register(typeof(IBusinessLogicEventHandler), new DelegateFactory(r => new OfficeEventHandlerLocker(
                r.Resolve<System.Lazy<IEnumerable<ILockableOfficeHandler>>>(), r.Resolve<System.Lazy<PrismEventAggregator>>(), r.Resolve<System.Lazy<ILogging>>()), Reuse.Singleton));
            // This callback is registered only under key OfficeCallback. Its ICallbackFilter is
            // the OfficeSystemCallbackFilter registered on the next line, which is resolved when
            // the callback is built, so the later registration is not a problem.
            builder.Register(typeof(IOfficeSystemCallback), new DelegateFactory(r => new OfficeSystemCallback(
                r.Resolve<IApplicationStatusController>(), r.Resolve<IEventAggregator>(), r.Resolve<ICallbackFilter>(), r.Resolve<ILogging>()), Reuse.Singleton),
                serviceKey: "OfficeCallback");
            builder.Register(typeof(ICallbackFilter), new DelegateFactory(r => new OfficeSystemCallbackFilter(r.Resolve<IConditionCatalog>(), r.Resolve<ILogging>()), Reuse.Singleton));
            // This is the default ITrimmerManager. Every unkeyed Resolve<ITrimmerManager> gets
            // this usage logging wrapper, including those made by the conditions,
            // TrimmerManagerCached itself excepted. The wrapper reaches the cached manager through
            // key ServiceWrapperForUsageLogging only when it reads that Lazy value.
            builder.Register(typeof(ITrimmerManager), new DelegateFactory(r => new TrimmerManagerUsageLoggingWrapper(
                r.Resolve<System.Lazy<ITrimmerManager>>("ServiceWrapperForUsageLogging"), r.Resolve<System.Lazy<IApplicationUsageLogging>>(), r.Resolve<System.Lazy<ILogging>>()), Reuse.Singleton));
            // Each Noah handler below uses the same pattern: a singleton with lazy dependencies,
            // registered through one factory as both an event handler and a lockable office
            // handler.
            var noahDisconnectRequestHandlerFactory = new DelegateFactory(r => new NoahDisconnectRequestHandler(
                r.Resolve<System.Lazy<PrismEventAggregator>>(), r.Resolve<System.Lazy<IOfficeEventHandler>>(), r.Resolve<System.Lazy<ILogging>>()), Reuse.Singleton);
            builder.Register(typeof(IBusinessLogicEventHandler), noahDisconnectRequestHandlerFactory);
            builder.Register(typeof(ILockableOfficeHandler), noahDisconnectRequestHandlerFactory);
            var noahSwitchPatientCompletedHandlerFactory = new DelegateFactory(r => new NoahSwitchPatientCompletedHandler(
                r.Resolve<System.Lazy<PrismEventAggregator>>(), r.Resolve<System.Lazy<IOfficeEventHandler>>(), r.Resolve<System.Lazy<ILogging>>()), Reuse.Singleton);
            builder.Register(typeof(IBusinessLogicEventHandler), noahSwitchPatientCompletedHandlerFactory);
            builder.Register(typeof(ILockableOfficeHandler), noahSwitchPatientCompletedHandlerFactory);
            var noahSwitchPatientRequestHandlerFactory = new DelegateFactory(r => new NoahSwitchPatientRequestHandler(
                r.Resolve<System.Lazy<PrismEventAggregator>>(), r.Resolve<System.Lazy<IOfficeEventHandler>>(), r.Resolve<System.Lazy<ILogging>>()), Reuse.Singleton);
            builder.Register(typeof(IBusinessLogicEventHandler), noahSwitchPatientRequestHandlerFactory);
            builder.Register(typeof(ILockableOfficeHandler), noahSwitchPatientRequestHandlerFactory);
            // The support object is reached lazily by NewAudiogramHandler, so it is built only
            // when that handler first reads it.
            builder.Register(typeof(INoahEventHandlerSupport), new DelegateFactory(r => new NoahEventHandlerSupport(
                r.Resolve<System.Lazy<PrismEventAggregator>>(), r.Resolve<System.Lazy<IInsituConfirmationService>>(), r.Resolve<System.Lazy<IConditionCatalog>>()), Reuse.Singleton));
            // The handler has eight lazy dependencies, including the business logic orchestrator.
            // None of them is built until the handler reads its Value.
            var newAudiogramHandlerFactory = new DelegateFactory(r => new NewAudiogramHandler(
                r.Resolve<System.Lazy<ISessionManager>>(), r.Resolve<System.Lazy<IClinicalDataManager>>(), r.Resolve<System.Lazy<IInstrumentSelectionManager>>(),
                r.Resolve<System.Lazy<IOfficeSessionManager>>(), r.Resolve<System.Lazy<IOfficeClientManager>>(), r.Resolve<System.Lazy<INoahEventHandlerSupport>>(),
                r.Resolve<System.Lazy<IBusinessLogicOrchestrator>>(), r.Resolve<System.Lazy<ILogging>>()), Reuse.Singleton);
            builder.Register(typeof(IBusinessLogicEventHandler), newAudiogramHandlerFactory);
            builder.Register(typeof(ILockableOfficeHandler), newAudiogramHandlerFactory);
            // This is the middle link of the version chain. It is reached only through key
            // PhoenixVersionImplementation, and its inner version is null when
            // PhoenixVersionExpiryImplementation is not registered.
            builder.Register(typeof(IPhoenixVersion), new DelegateFactory(r => new PhoenixVersion(r.Resolve<IPhoenixVersion>("PhoenixVersionExpiryImplementation", IfUnresolved.ReturnDefaultIfNotRegistered)), Reuse.Singleton),
                serviceKey: "PhoenixVersionImplementation");

            // Every resolve creates a new evaluator. In this method only
            // ApplicationStateMachineEngineCore resolves it, so each core gets its own evaluator
            // over the shared condition catalog.
            builder.Register(typeof(IGuardEvaluator), new DelegateFactory(r => new GuardEvaluator(r.Resolve<IConditionCatalog>()), Reuse.Transient));
            // The singleton state machine takes one engine core and one task queue when it is
            // created. Both are transient, so any other resolve of them gets separate instances
            // rather than these.
            builder.Register(typeof(IApplicationStateMachineEngine), new DelegateFactory(r => new ApplicationStateMachine(
                r.Resolve<IApplicationStateMachineEngineCore>(), r.Resolve<ITaskQueue>(), r.Resolve<PrismEventAggregator>(), r.Resolve<IActiveViewBusyWatcher>(), r.Resolve<ILogging>()), Reuse.Singleton));
            // The view controller and the navigation controller come in as Lazy, so building the
            // core does not build them. The application status controller is the same singleton
            // that TaskQueue receives.
            builder.Register(typeof(IApplicationStateMachineEngineCore), new DelegateFactory(r => new ApplicationStateMachineEngineCore(
                r.Resolve<ICommandCatalog>(), r.Resolve<IGuardEvaluator>(), r.Resolve<IApplicationStatusController>(),
                r.Resolve<System.Lazy<IViewController>>(), r.Resolve<System.Lazy<INavigationFlowController>>(), r.Resolve<ILogging>()), Reuse.Transient));
            // Each TaskQueue receives the singleton IApplicationStatusController, so queues and
            // the engine core report to the same status controller.
            builder.Register(typeof(ITaskQueue), new DelegateFactory(r => new TaskQueue(r.Resolve<IApplicationStatusController>()), Reuse.Transient));
        }
    }
}
