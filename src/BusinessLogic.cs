/*
 * Declares the empty business-logic service interfaces, one namespace each except Office, which
 * holds five. CreateHostContainer registers prebuilt instances for several of them.
 * IProgramManager, IResponseManager, ISessionManager and ITrimmerManager are instead implemented
 * by the caching classes.
 */
namespace Galmeria.Phoenix.BusinessLogic.BusinessLogicOrchestrator
{
    public interface IBusinessLogicOrchestrator
    {
    }
}

namespace Galmeria.Phoenix.BusinessLogic.ClientManager
{
    public interface IClinicalDataManager
    {
    }
}

namespace Galmeria.Phoenix.BusinessLogic.CoreDumpLoggingManager
{
    public interface ICoreDumpFlowProcessor
    {
    }
}

namespace Galmeria.Phoenix.BusinessLogic.CROSManager
{
    public interface ICROSManager
    {
    }
}

namespace Galmeria.Phoenix.BusinessLogic.EventBroker
{
    /// <summary>
    /// Implemented by AggregatingFittingEngineEventBroker, ApplicationCacheController and
    /// FittingEngineEventBrokerCallback; the first two also take one as a constructor argument.
    /// </summary>
    public interface IFittingEngineEventBroker
    {
    }
}

namespace Galmeria.Phoenix.BusinessLogic.FeedbackMeasurementManager
{
    public interface IFeedbackMeasurementManager
    {
    }
}

namespace Galmeria.Phoenix.BusinessLogic.InstrumentSelectionManager
{
    public interface IInstrumentSelectionManager
    {
    }
}

namespace Galmeria.Phoenix.BusinessLogic.MemoryDataManager
{
    public interface IMemoryDataManager
    {
    }
}

namespace Galmeria.Phoenix.BusinessLogic.Office
{
    public interface IOfficeSessionManager
    {
    }

    public interface IOfficeClientManager
    {
    }

    public interface IOfficeEventHandler
    {
    }

    /// <summary>
    /// OfficeSystemCallback implements it, and Main resolves it under the service key
    /// "OfficeCallback".
    /// </summary>
    public interface IOfficeSystemCallback
    {
    }

    public interface ICallbackFilter
    {
    }
}

namespace Galmeria.Phoenix.BusinessLogic.ProgramManager
{
    public interface IProgramManager
    {
    }
}

namespace Galmeria.Phoenix.BusinessLogic.ResponseManager
{
    public interface IResponseManager
    {
    }
}

namespace Galmeria.Phoenix.BusinessLogic.SessionManager
{
    public interface ISessionManager
    {
    }
}

namespace Galmeria.Phoenix.BusinessLogic.TinnitusManager
{
    public interface ITinnitusManager
    {
    }
}

namespace Galmeria.Phoenix.BusinessLogic.TrimmerManager
{
    public interface ITrimmerManager
    {
    }
}
