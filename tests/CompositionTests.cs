/*
 * Checks the host container's wiring by resolving services and asserting on concrete types,
 * instance identity and counts. xUnit constructs the class afresh for each test, so each test gets
 * its own container from Program.CreateHostContainer and singletons never carry over between
 * tests. Two tests instead fill an empty Container from a single configuration class, to show that
 * part resolves, or fails, on its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DryIoc;
using Galmeria.Phoenix.Application.ApplicationCache;
using Galmeria.Phoenix.Application.ApplicationCore;
using Galmeria.Phoenix.Application.BusinessTierFacade;
using Galmeria.Phoenix.Application.BusinessTierFacade.EventHandlers;
using Galmeria.Phoenix.Application.BusinessTierFacade.UsageLogging;
using Galmeria.Phoenix.Application.Composition.Example;
using Galmeria.Phoenix.Application.StateMachineEngine;
using Galmeria.Phoenix.BusinessLogic.EventBroker;
using Galmeria.Phoenix.BusinessLogic.Office;
using Galmeria.Phoenix.BusinessLogic.ProgramManager;
using Galmeria.Phoenix.BusinessLogic.ResponseManager;
using Galmeria.Phoenix.BusinessLogic.SessionManager;
using Galmeria.Phoenix.BusinessLogic.TrimmerManager;
using Microsoft.Practices.Prism.Modularity;
using Xunit;

namespace Galmeria.Phoenix.Application.Composition.Tests
{
    public sealed class CompositionTests
    {
        private readonly Container container = Program.CreateHostContainer();

        [Fact]
        public void CacheLayerSharesOneControllerAndItsAccessors()
        {
            Assert.IsType<CacheBroker>(this.container.Resolve<ICacheBroker>());
            var controller = Assert.IsType<ApplicationCacheController>(this.container.Resolve<IApplicationCacheController>());
            // The keyed cache broker is the very controller object, so one shared controller
            // instance must sit behind both the unkeyed and the keyed registrations.
            Assert.Same(controller, this.container.Resolve<ICacheBroker>("ApplicationCache"));
            Assert.Same(controller, this.container.Resolve<IFittingEngineEventBroker>("FittingEngineCacheSupport"));
            Assert.IsType<AggregatingFittingEngineEventBroker>(this.container.Resolve<IFittingEngineEventBroker>("FittingEngineAggregating"));
            var accessors = new object[]
            {
                this.container.Resolve<IInstrumentSelectionSupportCacheAccessor>(), this.container.Resolve<IProgramManagerCacheDataAccessor>(),
                this.container.Resolve<IResponseManagerCacheDataAccessor>(), this.container.Resolve<ITrimmerManagerCacheDataAccessor>()
            };
            // Assert.Equal compares in order, so the four accessors must come back in registration
            // order, which the container keeps for arrays. Reading Value forces each Lazy to build
            // its accessor.
            Assert.Equal(accessors, this.container.Resolve<Lazy<IApplicationCacheDataAccessor>[]>().Select(accessor => accessor.Value));
        }

        [Fact]
        public void ServiceWrappersAreCachedWithoutBuildingTheirInnerServices()
        {
            Assert.IsType<InstrumentSelectionSupportCached>(this.container.Resolve<IInstrumentSelectionSupport>());
            Assert.IsType<ProgramManagerCached>(this.container.Resolve<IProgramManager>());
            Assert.IsType<ResponseManagerCached>(this.container.Resolve<IResponseManager>());
            Assert.IsType<SessionManagerCached>(this.container.Resolve<ISessionManager>());
            // The default ITrimmerManager is the usage-logging wrapper, and the keyed registration
            // gives the cached manager.
            Assert.IsType<TrimmerManagerUsageLoggingWrapper>(this.container.Resolve<ITrimmerManager>());
            Assert.IsType<TrimmerManagerCached>(this.container.Resolve<ITrimmerManager>("ServiceWrapperForUsageLogging"));
        }

        [Fact]
        public void CatalogsAreSingletonsAndTheVersionChainIsLinked()
        {
            // Getting the same object from two resolves proves singleton reuse; a transient
            // registration would give two distinct objects.
            Assert.Same(this.container.Resolve<ICommandCatalog>(), this.container.Resolve<ICommandCatalog>());
            Assert.Same(this.container.Resolve<IConditionCatalog>(), this.container.Resolve<IConditionCatalog>());
            Assert.IsType<ApplicationCore.PhoenixVersion>(this.container.Resolve<IPhoenixVersion>());
            Assert.IsType<PhoenixVersion>(this.container.Resolve<IPhoenixVersion>("PhoenixVersionImplementation"));
        }

        [Fact]
        public void EveryConditionReachesTheConditionArray()
        {
            var conditions = this.container.Resolve<ICondition[]>();
            // Exactly 31 conditions with 31 distinct types, so registering any condition type
            // twice, or dropping one, fails the test.
            Assert.Equal(31, conditions.Length);
            Assert.Equal(31, conditions.Select(condition => condition.GetType()).Distinct().Count());
            Assert.Contains(conditions, condition => condition is SessionSavedCondition);
        }

        [Fact]
        public void CommandFactoriesBuildANewCommandOnEveryCall()
        {
            var executePendingActions = this.container.Resolve<ExecutePendingActionsCommand.Factory>();
            // Each call of the resolved factory delegate must yield a new command object, so the
            // commands are transient.
            Assert.NotSame(executePendingActions(), executePendingActions());
            var exitPediatricMode = this.container.Resolve<UnconditionallyExitPediatricMode.Factory>();
            Assert.NotSame(exitPediatricMode(), exitPediatricMode());
        }

        [Fact]
        public void LockableOfficeHandlersAreTheEventHandlerInstances()
        {
            var handlers = this.container.Resolve<IBusinessLogicEventHandler[]>();
            // Nine distinct types, matching the nine IBusinessLogicEventHandler classes.
            Assert.Equal(9, handlers.Select(handler => handler.GetType()).Distinct().Count());
            var lockables = this.container.Resolve<IEnumerable<ILockableOfficeHandler>>().ToArray();
            Assert.Equal(5, lockables.Length);
            // Checked by reference: each lockable must be the same object already in the handler
            // array, which holds only if both collections share one instance per handler class.
            Assert.All(lockables, lockable => Assert.Contains(handlers, handler => ReferenceEquals(handler, lockable)));
            Assert.IsType<OfficeSystemCallback>(this.container.Resolve<IOfficeSystemCallback>("OfficeCallback"));
        }

        [Fact]
        public void ModulesInitializeAndTheFacadeIsTheFacadeCacheBroker()
        {
            var modules = this.container.Resolve<IModule[]>();
            // Assert.Collection also fixes count and order: exactly these two modules, with
            // core-dump logging first.
            Assert.Collection(modules, module => Assert.IsType<CoreDumpLoggingModule>(module), module => Assert.IsType<BusinessTierFacadeModule>(module));
            foreach (var module in modules)
            {
                module.Initialize();
            }

            // Checked only after every module is initialized: the keyed facade cache broker must
            // then be the second module itself.
            Assert.Same(modules[1], this.container.Resolve<ICacheBroker>("BusinessTierFacadeCache"));
        }

        [Fact]
        public void StateMachineIsOneInstance()
        {
            var engine = Assert.IsType<ApplicationStateMachine>(this.container.Resolve<IApplicationStateMachineEngine>());
            Assert.Same(engine, this.container.Resolve<IApplicationStateMachineEngine>());
        }

        [Fact]
        public void SplashScreenExportsResolveOnTheirOwn()
        {
            // This container is filled only by the splash-screen configuration, so these resolves
            // show it needs nothing from the host wiring.
            var splashScreen = new Container();
            new StaticSplashScreenConfiguration().RegisterExports(splashScreen);
            Assert.IsType<SplashScreenSettingsStorage>(splashScreen.Resolve<ISplashScreenSettingsStorage>());
            Assert.IsType<ApplicationCore.PhoenixVersion>(splashScreen.Resolve<IPhoenixVersion>());
            Assert.IsType<PhoenixVersion>(splashScreen.Resolve<IPhoenixVersion>("PhoenixVersionImplementation"));
        }

        [Fact]
        public void OptionalLoggingMayBeAbsentWhileRequiredLoggingFails()
        {
            var bare = new Container();
            // Configures the services into an empty container that has no ILogging; the four
            // resolves below must still succeed, while the command catalog must fail.
            new ContainerConfiguration().Configure(bare);
            Assert.NotNull(bare.Resolve<IApplicationStatusController>());
            Assert.NotNull(bare.Resolve<IFittingContextController>());
            Assert.NotNull(bare.Resolve<ISupportFile>());
            Assert.NotNull(bare.Resolve<IResponseManagerCacheDataAccessor>());
            var error = Assert.Throws<InvalidOperationException>(() => bare.Resolve<ICommandCatalog>());
            // The container's error names the full name of the type it could not resolve, so a
            // message containing ILogging shows that logging was the missing dependency.
            Assert.Contains("ILogging", error.Message);
        }
    }
}
