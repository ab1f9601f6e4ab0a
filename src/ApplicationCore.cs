/*
 * Declares the application-core service interfaces and the status, command, condition,
 * fitting-context, version, splash-screen and support-file classes, each of which only keeps its
 * constructor arguments. This namespace defines its own IEventAggregator, so inside it the bare
 * name means the local interface, and the Prism interface is reached through the
 * PrismEventAggregator alias.
 */
using System;
using Galmeria.Phoenix.ApplicationService.LoggingService;
using PrismEventAggregator = Microsoft.Practices.Prism.PubSubEvents.IEventAggregator;

namespace Galmeria.Phoenix.Application.ApplicationCore
{
    public interface IApplicationStatusController
    {
    }

    public interface ICommandCatalog
    {
    }

    public interface IConditionCatalog
    {
    }

    public interface ICondition
    {
    }

    /// <summary>
    /// EventAggregatorWrapper implements this interface over a lazily built Prism aggregator.
    /// Classes that take IEventAggregator get this type; those that take PrismEventAggregator get
    /// Prism's.
    /// </summary>
    public interface IEventAggregator
    {
    }

    public interface IPhoenixVersion
    {
    }

    public interface ISplashScreenSettingsFile
    {
    }

    public interface ISplashScreenSettingsStorage
    {
    }

    public interface ISupportFile
    {
    }

    public interface IFittingContextController
    {
    }

    public interface IViewController
    {
    }

    public interface IActiveViewBusyWatcher
    {
    }

    public interface IInsituConfirmationService
    {
    }

    public sealed class ApplicationStatusController : IApplicationStatusController
    {
        private readonly PrismEventAggregator eventAggregator;
        private readonly ILogging logging;

        public ApplicationStatusController(PrismEventAggregator eventAggregator, ILogging logging)
        {
            this.eventAggregator = eventAggregator;
            this.logging = logging;
        }
    }

    public sealed class CommandCatalog : ICommandCatalog
    {
        private readonly ILogging logging;

        public CommandCatalog(ILogging logging)
        {
            this.logging = logging;
        }
    }

    public sealed class ConditionCatalog : IConditionCatalog
    {
        private readonly ILogging logging;

        public ConditionCatalog(ILogging logging)
        {
            this.logging = logging;
        }
    }

    /// <summary>
    /// Implements the interface it consumes, so its argument has to come from another registration
    /// of that interface, or resolving it would recurse.
    /// </summary>
    public sealed class PhoenixVersion : IPhoenixVersion
    {
        private readonly IPhoenixVersion phoenixVersion;

        public PhoenixVersion(IPhoenixVersion phoenixVersion)
        {
            this.phoenixVersion = phoenixVersion;
        }
    }

    public sealed class EventAggregatorWrapper : IEventAggregator
    {
        /// <summary>
        /// Lazy, so building the wrapper does not resolve the Prism aggregator.
        /// ApplicationStatusController and FittingContextController take the aggregator directly
        /// instead.
        /// </summary>
        private readonly Lazy<PrismEventAggregator> eventAggregator;
        private readonly ILogging logging;

        public EventAggregatorWrapper(Lazy<PrismEventAggregator> eventAggregator, ILogging logging)
        {
            this.eventAggregator = eventAggregator;
            this.logging = logging;
        }
    }

    public sealed class FittingContextController : IFittingContextController
    {
        private readonly PrismEventAggregator eventAggregator;
        private readonly ILogging logging;

        public FittingContextController(PrismEventAggregator eventAggregator, ILogging logging)
        {
            this.eventAggregator = eventAggregator;
            this.logging = logging;
        }
    }

    public sealed class SplashScreenSettingsFile : ISplashScreenSettingsFile
    {
    }

    public sealed class SplashScreenSettingsStorage : ISplashScreenSettingsStorage
    {
        /// <summary>
        /// When this class provides the ISplashScreenSettingsStorage that Main resolves from the
        /// separate splash-screen container, that container must also be able to supply this file.
        /// </summary>
        private readonly ISplashScreenSettingsFile splashScreenSettingsFile;

        public SplashScreenSettingsStorage(ISplashScreenSettingsFile splashScreenSettingsFile)
        {
            this.splashScreenSettingsFile = splashScreenSettingsFile;
        }
    }

    public sealed class SupportFile : ISupportFile
    {
        private readonly ILogging logging;

        public SupportFile(ILogging logging)
        {
            this.logging = logging;
        }
    }
}
