/*
 * Defines condition classes that can fill the ICondition array given to BusinessLogicConditions.
 * Each derives from ConditionBase and hands its ConditionSupport to it unchanged, and apart from
 * that argument it only keeps the managers it is given. None of the constructor arguments is lazy,
 * so constructing a condition builds all of its dependencies at once. Because the array is built
 * as a whole, every condition is created together.
 */
using Galmeria.Phoenix.BusinessLogic.CROSManager;
using Galmeria.Phoenix.BusinessLogic.FeedbackMeasurementManager;
using Galmeria.Phoenix.BusinessLogic.InstrumentSelectionManager;
using Galmeria.Phoenix.BusinessLogic.MemoryDataManager;
using Galmeria.Phoenix.BusinessLogic.Office;
using Galmeria.Phoenix.BusinessLogic.SessionManager;
using Galmeria.Phoenix.BusinessLogic.TinnitusManager;
using Galmeria.Phoenix.BusinessLogic.TrimmerManager;
using Galmeria.Phoenix.Configuration.HipcModel;

namespace Galmeria.Phoenix.Application.BusinessTierFacade
{
    /// <summary>
    /// Takes only ConditionSupport, as do BatteryProtectionModePreferenceAvailableCondition,
    /// ClientSelectedCondition, RemoteAssistanceAvailableCondition and
    /// TransferSettingsEnabledCondition. These classes add no state of their own.
    /// </summary>
    public sealed class AlwaysFalseCondition : ConditionBase
    {
        public AlwaysFalseCondition(ConditionSupport conditionSupport)
            : base(conditionSupport)
        {
        }
    }

    /// <summary>
    /// Lacks the Condition suffix, as does HasHybridFeedbackCanceller. PrintAll uses the short type
    /// name, so it shows them as AudioClipSupported and HasHybridFeedbackCanceller.
    /// </summary>
    public sealed class AudioClipSupported : ConditionBase
    {
        /// <summary>
        /// ITrimmerManager is not among the host registrations in CreateHostContainer, so it comes
        /// from the composition. If TrimmerManagerCached fills it, building this condition builds a
        /// program manager at once, while the inner trimmer manager stays behind its Lazy.
        /// </summary>
        private readonly ITrimmerManager trimmerManager;
        private readonly IInstrumentSelectionManager instrumentSelectionManager;

        public AudioClipSupported(ConditionSupport conditionSupport, ITrimmerManager trimmerManager, IInstrumentSelectionManager instrumentSelectionManager)
            : base(conditionSupport)
        {
            this.trimmerManager = trimmerManager;
            this.instrumentSelectionManager = instrumentSelectionManager;
        }
    }

    public sealed class BatteryProtectionModePreferenceAvailableCondition : ConditionBase
    {
        public BatteryProtectionModePreferenceAvailableCondition(ConditionSupport conditionSupport)
            : base(conditionSupport)
        {
        }
    }

    public sealed class BatteryProtectionModeSupportedCondition : ConditionBase
    {
        /// <summary>
        /// IInstrumentSelectionManager and IQueryHipcModel are host-registered single instances.
        /// This condition and the noise-suppression conditions that take the same pair therefore
        /// all hold the same two objects.
        /// </summary>
        private readonly IInstrumentSelectionManager instrumentSelectionManager;
        private readonly IQueryHipcModel queryHipcModel;

        public BatteryProtectionModeSupportedCondition(ConditionSupport conditionSupport, IInstrumentSelectionManager instrumentSelectionManager, IQueryHipcModel queryHipcModel)
            : base(conditionSupport)
        {
            this.instrumentSelectionManager = instrumentSelectionManager;
            this.queryHipcModel = queryHipcModel;
        }
    }

    public sealed class BimodalAvailableCondition : ConditionBase
    {
        private readonly ITrimmerManager trimmerManager;
        /// <summary>
        /// Takes three managers, the most of any condition here. The CROS manager is the host's
        /// instance, which it shares with CrosEnabledCondition.
        /// </summary>
        private readonly ICROSManager crosManager;
        private readonly IInstrumentSelectionManager instrumentSelectionManager;

        public BimodalAvailableCondition(ConditionSupport conditionSupport, ITrimmerManager trimmerManager, ICROSManager crosManager, IInstrumentSelectionManager instrumentSelectionManager)
            : base(conditionSupport)
        {
            this.trimmerManager = trimmerManager;
            this.crosManager = crosManager;
            this.instrumentSelectionManager = instrumentSelectionManager;
        }
    }

    public sealed class ClientSelectedCondition : ConditionBase
    {
        public ClientSelectedCondition(ConditionSupport conditionSupport)
            : base(conditionSupport)
        {
        }
    }

    public sealed class CrosEnabledCondition : ConditionBase
    {
        private readonly ICROSManager crosManager;

        public CrosEnabledCondition(ConditionSupport conditionSupport, ICROSManager crosManager)
            : base(conditionSupport)
        {
            this.crosManager = crosManager;
        }
    }

    public sealed class DataLoggingAvailableCondition : ConditionBase
    {
        /// <summary>
        /// Combines the host's IMemoryDataManager with an ITrimmerManager from the composition.
        /// </summary>
        private readonly IMemoryDataManager memoryDataManager;
        private readonly ITrimmerManager trimmerManager;

        public DataLoggingAvailableCondition(ConditionSupport conditionSupport, IMemoryDataManager memoryDataManager, ITrimmerManager trimmerManager)
            : base(conditionSupport)
        {
            this.memoryDataManager = memoryDataManager;
            this.trimmerManager = trimmerManager;
        }
    }

    public sealed class FeedbackIndicatorAvailableCondition : ConditionBase
    {
        /// <summary>
        /// This condition takes the instrument selection manager, while
        /// FeedbackManagerAvailableCondition below takes IFeedbackMeasurementManager. The two
        /// feedback conditions share no dependency besides ConditionSupport.
        /// </summary>
        private readonly IInstrumentSelectionManager instrumentSelectionManager;

        public FeedbackIndicatorAvailableCondition(ConditionSupport conditionSupport, IInstrumentSelectionManager instrumentSelectionManager)
            : base(conditionSupport)
        {
            this.instrumentSelectionManager = instrumentSelectionManager;
        }
    }

    public sealed class FeedbackManagerAvailableCondition : ConditionBase
    {
        private readonly IFeedbackMeasurementManager feedbackMeasurementManager;

        public FeedbackManagerAvailableCondition(ConditionSupport conditionSupport, IFeedbackMeasurementManager feedbackMeasurementManager)
            : base(conditionSupport)
        {
            this.feedbackMeasurementManager = feedbackMeasurementManager;
        }
    }

    public sealed class FrequencyLoweringSupportedCondition : ConditionBase
    {
        /// <summary>
        /// FrequencyLoweringSupported, HasAnyWirelessRf, HasAnyWirelessRfOrMagnetDetector,
        /// HasHybridFeedbackCanceller and IsThreeStateFeedbackShield all take only ITrimmerManager.
        /// Each receives whatever the container resolves for that interface; whether they hold one
        /// instance depends on how it is registered.
        /// </summary>
        private readonly ITrimmerManager trimmerManager;

        public FrequencyLoweringSupportedCondition(ConditionSupport conditionSupport, ITrimmerManager trimmerManager)
            : base(conditionSupport)
        {
            this.trimmerManager = trimmerManager;
        }
    }

    public sealed class HasAnyWirelessRfCondition : ConditionBase
    {
        private readonly ITrimmerManager trimmerManager;

        public HasAnyWirelessRfCondition(ConditionSupport conditionSupport, ITrimmerManager trimmerManager)
            : base(conditionSupport)
        {
            this.trimmerManager = trimmerManager;
        }
    }

    public sealed class HasAnyWirelessRfOrMagnetDetectorCondition : ConditionBase
    {
        /// <summary>
        /// Has the same single dependency as HasAnyWirelessRfCondition but is a separate class, so
        /// it becomes a separate element of the condition array.
        /// </summary>
        private readonly ITrimmerManager trimmerManager;

        public HasAnyWirelessRfOrMagnetDetectorCondition(ConditionSupport conditionSupport, ITrimmerManager trimmerManager)
            : base(conditionSupport)
        {
            this.trimmerManager = trimmerManager;
        }
    }

    public sealed class HasDynamicFeedbackCancellerCondition : ConditionBase
    {
        private readonly IInstrumentSelectionManager instrumentSelectionManager;

        public HasDynamicFeedbackCancellerCondition(ConditionSupport conditionSupport, IInstrumentSelectionManager instrumentSelectionManager)
            : base(conditionSupport)
        {
            this.instrumentSelectionManager = instrumentSelectionManager;
        }
    }

    public sealed class HasHybridFeedbackCanceller : ConditionBase
    {
        private readonly ITrimmerManager trimmerManager;

        public HasHybridFeedbackCanceller(ConditionSupport conditionSupport, ITrimmerManager trimmerManager)
            : base(conditionSupport)
        {
            this.trimmerManager = trimmerManager;
        }
    }

    public sealed class InstrumentSelectedCondition : ConditionBase
    {
        /// <summary>
        /// Takes ISessionManager, as do SessionDefinedCondition and SessionSavedCondition.
        /// ISessionManager is not host-registered. SessionManagerCached is an implementation of it
        /// that would also pull in IApplicationCacheController.
        /// </summary>
        private readonly ISessionManager sessionManager;

        public InstrumentSelectedCondition(ConditionSupport conditionSupport, ISessionManager sessionManager)
            : base(conditionSupport)
        {
            this.sessionManager = sessionManager;
        }
    }

    public sealed class IsThreeStateFeedbackShieldCondition : ConditionBase
    {
        private readonly ITrimmerManager trimmerManager;

        public IsThreeStateFeedbackShieldCondition(ConditionSupport conditionSupport, ITrimmerManager trimmerManager)
            : base(conditionSupport)
        {
            this.trimmerManager = trimmerManager;
        }
    }

    public sealed class NoiseSuppressionAdvancedNextNotSupportedCondition : ConditionBase
    {
        /// <summary>
        /// The three NoiseSuppressionAdvanced conditions and
        /// NoiseSuppressionBasicSupportedCondition take identical arguments, so each gets the same
        /// host instances and differs only in its class.
        /// </summary>
        private readonly IInstrumentSelectionManager instrumentSelectionManager;
        private readonly IQueryHipcModel queryHipcModel;

        public NoiseSuppressionAdvancedNextNotSupportedCondition(ConditionSupport conditionSupport, IInstrumentSelectionManager instrumentSelectionManager, IQueryHipcModel queryHipcModel)
            : base(conditionSupport)
        {
            this.instrumentSelectionManager = instrumentSelectionManager;
            this.queryHipcModel = queryHipcModel;
        }
    }

    public sealed class NoiseSuppressionAdvancedNextSupportedCondition : ConditionBase
    {
        private readonly IInstrumentSelectionManager instrumentSelectionManager;
        private readonly IQueryHipcModel queryHipcModel;

        public NoiseSuppressionAdvancedNextSupportedCondition(ConditionSupport conditionSupport, IInstrumentSelectionManager instrumentSelectionManager, IQueryHipcModel queryHipcModel)
            : base(conditionSupport)
        {
            this.instrumentSelectionManager = instrumentSelectionManager;
            this.queryHipcModel = queryHipcModel;
        }
    }

    public sealed class NoiseSuppressionAdvancedSupportedCondition : ConditionBase
    {
        private readonly IInstrumentSelectionManager instrumentSelectionManager;
        private readonly IQueryHipcModel queryHipcModel;

        public NoiseSuppressionAdvancedSupportedCondition(ConditionSupport conditionSupport, IInstrumentSelectionManager instrumentSelectionManager, IQueryHipcModel queryHipcModel)
            : base(conditionSupport)
        {
            this.instrumentSelectionManager = instrumentSelectionManager;
            this.queryHipcModel = queryHipcModel;
        }
    }

    public sealed class NoiseSuppressionBasicSupportedCondition : ConditionBase
    {
        private readonly IInstrumentSelectionManager instrumentSelectionManager;
        private readonly IQueryHipcModel queryHipcModel;

        public NoiseSuppressionBasicSupportedCondition(ConditionSupport conditionSupport, IInstrumentSelectionManager instrumentSelectionManager, IQueryHipcModel queryHipcModel)
            : base(conditionSupport)
        {
            this.instrumentSelectionManager = instrumentSelectionManager;
            this.queryHipcModel = queryHipcModel;
        }
    }

    public sealed class RealEarMeasurementSupportedCondition : ConditionBase
    {
        /// <summary>
        /// RealEarMeasurementSupported, RechargeabilitySupported and VisualIndicatorSupported each
        /// depend only on the instrument selection manager beyond ConditionSupport.
        /// </summary>
        private readonly IInstrumentSelectionManager instrumentSelectionManager;

        public RealEarMeasurementSupportedCondition(ConditionSupport conditionSupport, IInstrumentSelectionManager instrumentSelectionManager)
            : base(conditionSupport)
        {
            this.instrumentSelectionManager = instrumentSelectionManager;
        }
    }

    public sealed class RechargeabilitySupportedCondition : ConditionBase
    {
        private readonly IInstrumentSelectionManager instrumentSelectionManager;

        public RechargeabilitySupportedCondition(ConditionSupport conditionSupport, IInstrumentSelectionManager instrumentSelectionManager)
            : base(conditionSupport)
        {
            this.instrumentSelectionManager = instrumentSelectionManager;
        }
    }

    public sealed class RemoteAssistanceAvailableCondition : ConditionBase
    {
        public RemoteAssistanceAvailableCondition(ConditionSupport conditionSupport)
            : base(conditionSupport)
        {
        }
    }

    public sealed class SessionDefinedCondition : ConditionBase
    {
        private readonly ISessionManager sessionManager;
        /// <summary>
        /// The only condition that takes both a session manager and the host's
        /// IOfficeSessionManager. The office one is a registered instance; the session one comes
        /// from the composition.
        /// </summary>
        private readonly IOfficeSessionManager officeSessionManager;

        public SessionDefinedCondition(ConditionSupport conditionSupport, ISessionManager sessionManager, IOfficeSessionManager officeSessionManager)
            : base(conditionSupport)
        {
            this.sessionManager = sessionManager;
            this.officeSessionManager = officeSessionManager;
        }
    }

    public sealed class SessionSavedCondition : ConditionBase
    {
        /// <summary>
        /// Depends on the same ISessionManager service as SessionDefinedCondition and
        /// InstrumentSelectedCondition.
        /// </summary>
        private readonly ISessionManager sessionManager;

        public SessionSavedCondition(ConditionSupport conditionSupport, ISessionManager sessionManager)
            : base(conditionSupport)
        {
            this.sessionManager = sessionManager;
        }
    }

    public sealed class TinnitusEnabledCondition : ConditionBase
    {
        /// <summary>
        /// TinnitusEnabled, TinnitusSupportedAndEnabled and TinnitusSupported all take the host's
        /// ITinnitusManager instance. The combined condition holds its own reference rather than
        /// taking the other two conditions.
        /// </summary>
        private readonly ITinnitusManager tinnitusManager;

        public TinnitusEnabledCondition(ConditionSupport conditionSupport, ITinnitusManager tinnitusManager)
            : base(conditionSupport)
        {
            this.tinnitusManager = tinnitusManager;
        }
    }

    public sealed class TinnitusSupportedAndEnabledCondition : ConditionBase
    {
        private readonly ITinnitusManager tinnitusManager;

        public TinnitusSupportedAndEnabledCondition(ConditionSupport conditionSupport, ITinnitusManager tinnitusManager)
            : base(conditionSupport)
        {
            this.tinnitusManager = tinnitusManager;
        }
    }

    public sealed class TinnitusSupportedCondition : ConditionBase
    {
        private readonly ITinnitusManager tinnitusManager;

        public TinnitusSupportedCondition(ConditionSupport conditionSupport, ITinnitusManager tinnitusManager)
            : base(conditionSupport)
        {
            this.tinnitusManager = tinnitusManager;
        }
    }

    public sealed class TransferSettingsEnabledCondition : ConditionBase
    {
        public TransferSettingsEnabledCondition(ConditionSupport conditionSupport)
            : base(conditionSupport)
        {
        }
    }

    public sealed class VisualIndicatorSupportedCondition : ConditionBase
    {
        /// <summary>
        /// Like every condition it is built together with the whole array. If its instrument
        /// selection manager cannot be resolved, resolving BusinessLogicConditions fails as a
        /// whole.
        /// </summary>
        private readonly IInstrumentSelectionManager instrumentSelectionManager;

        public VisualIndicatorSupportedCondition(ConditionSupport conditionSupport, IInstrumentSelectionManager instrumentSelectionManager)
            : base(conditionSupport)
        {
            this.instrumentSelectionManager = instrumentSelectionManager;
        }
    }
}
