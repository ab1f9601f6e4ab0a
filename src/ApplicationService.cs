/*
 * Declares the empty logging and usage-logging service interfaces, one namespace each.
 */
namespace Galmeria.Phoenix.ApplicationService.LoggingService
{
    public interface ILogging
    {
    }
}

namespace Galmeria.Phoenix.ApplicationService.UsageLoggingService
{
    public interface IApplicationUsageLogging
    {
    }
}
