/*
 * Wraps an ITrimmerManager together with usage logging and ordinary logging. The tests expect
 * ITrimmerManager to resolve to this wrapper and the key "ServiceWrapperForUsageLogging" to give
 * TrimmerManagerCached.
 */
using System;
using Galmeria.Phoenix.ApplicationService.LoggingService;
using Galmeria.Phoenix.ApplicationService.UsageLoggingService;
using Galmeria.Phoenix.BusinessLogic.TrimmerManager;

namespace Galmeria.Phoenix.Application.BusinessTierFacade.UsageLogging
{
    public sealed class TrimmerManagerUsageLoggingWrapper : ITrimmerManager
    {
        /// <summary>
        /// All three are Lazy, so resolving the wrapper builds no inner trimmer manager until its
        /// Value is read.
        /// </summary>
        private readonly Lazy<ITrimmerManager> trimmerManager;
        private readonly Lazy<IApplicationUsageLogging> applicationUsageLogging;
        private readonly Lazy<ILogging> logging;

        public TrimmerManagerUsageLoggingWrapper(Lazy<ITrimmerManager> trimmerManager, Lazy<IApplicationUsageLogging> applicationUsageLogging, Lazy<ILogging> logging)
        {
            this.trimmerManager = trimmerManager;
            this.applicationUsageLogging = applicationUsageLogging;
            this.logging = logging;
        }
    }
}
