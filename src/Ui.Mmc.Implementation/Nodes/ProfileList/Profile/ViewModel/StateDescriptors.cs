/*
 * Turns component status inputs (license, module, SQL database, antivirus, updater) into a
 * ComponentStateViewModel, an immutable pair of a dashboard state and a localized description. The
 * four provider classes build their result in the constructor from the inputs they receive.
 * ComponentUpdaterState builds its result on request and can first merge several updaters. For the
 * license, simple and SQL providers, an enum value outside their switches raises
 * InvalidEnumValueException during construction.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Dashboard;
using Enterprise.Common;
using Enterprise.Common.Licensing;
using Enterprise.Common.Localizing;
using Enterprise.Eka.Interfaces.Licensing;
using FunctionalityLevel = Enterprise.Eka.Interfaces.Licensing.FunctionalityLevel;

namespace Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ViewModel
{
    /// <summary>
    /// Builds a license tile once from the licensing details; the state and the description are
    /// derived separately from the same details.
    /// </summary>
    public sealed class LicenseStateDescriptionProvider
    {
        public LicenseStateDescriptionProvider(LicensingDetails licensingDetails, IResourceProvider resourceProvider)
        {
            ComponentStateViewModel = new ComponentStateViewModel(
                GetComponentState(licensingDetails), GetStateDescription(resourceProvider, licensingDetails));
        }

        public ComponentStateViewModel ComponentStateViewModel { get; private set; }

        private static ComponentState GetComponentState(LicensingDetails licensingDetails)
        {
            switch (licensingDetails.LicenseFunctionality)
            {
                case FunctionalityLevel.Full:
                {
                    // A full license still shows Warning when either the license or the ticket is
                    // about to expire. For example, Full with WillTicketExpireSoon true gives
                    // Warning rather than Running.
                    if (licensingDetails.LicenseStatus == InvalidityReason.LicenseWillExpireSoon
                        || licensingDetails.WillTicketExpireSoon)
                    {
                        return ComponentState.Warning;
                    }
                    return ComponentState.Running;
                }
                // The demo, expired-key and single-component levels all count as working with
                // errors; any other functionality level throws.
                case FunctionalityLevel.Demo:
                case FunctionalityLevel.KeyExpired:
                case FunctionalityLevel.AntivirusOnly:
                case FunctionalityLevel.AntispamOnly:
                {
                    return ComponentState.WorksWithErrors;
                }
                default:
                {
                    throw new InvalidEnumValueException(licensingDetails.LicenseFunctionality);
                }
            }
        }

        private static string GetStateDescription(IResourceProvider resourceProvider, LicensingDetails licensingDetails)
        {
            // A valid license whose ticket is about to expire is described by the ticket update
            // error for LastTicketRefreshCode. Every other case, including LicenseWillExpireSoon,
            // is described by the localized invalidity reason.
            if (licensingDetails.LicenseStatus == InvalidityReason.Valid
                && licensingDetails.WillTicketExpireSoon)
            {
                return LicensingLocalizationHelpers.GetLocalizedTicketUpdateError(resourceProvider,
                    licensingDetails.LastTicketRefreshCode);
            }
            // Builds a lookup from each invalidity reason to its localized text and picks the
            // entry for the current status.
            var reasonLocalizer = new DictionaryBasedEnumValueLocalizer<InvalidityReason>(
                new InvalidityReasonEnumLocalizer().GetLocalizedValuesDictionary(resourceProvider));
            return reasonLocalizer.GetLocalizedString(licensingDetails.LicenseStatus);
        }
    }

    public sealed class SimpleStateDescriptorProvider
    {
        public SimpleStateDescriptorProvider(IResourceProvider resourceProvider, ProductComponentState moduleState)
        {
            // The description is the localized text of the module state value itself.
            var moduleStateLocalizer =
                new AttributeBasedEnumValueLocalizer<ProductComponentState>(resourceProvider);
            ComponentStateViewModel = new ComponentStateViewModel(
                GetComponentState(moduleState), moduleStateLocalizer.GetLocalizedString(moduleState));
        }

        public ComponentStateViewModel ComponentStateViewModel { get; private set; }

        private ComponentState GetComponentState(ProductComponentState moduleState)
        {
            switch (moduleState)
            {
                // Undefined, not-installed and not-applicable modules all show as Undefined; for
                // example, NotApplicable gives Undefined with its own localized text.
                case ProductComponentState.Undefined:
                case ProductComponentState.NotInstalled:
                case ProductComponentState.NotApplicable:
                {
                    return ComponentState.Undefined;
                }
                case ProductComponentState.Disabled:
                {
                    return ComponentState.Disabled;
                }
                case ProductComponentState.Working:
                {
                    return ComponentState.Running;
                }
                case ProductComponentState.WorksWithErrors:
                {
                    return ComponentState.WorksWithErrors;
                }
                // Any value not listed above throws, so a new ProductComponentState member needs a
                // case here before this provider can show it.
                default:
                {
                    throw new InvalidEnumValueException(moduleState);
                }
            }
        }
    }

    public class SqlDatabaseStateDescriptionProvider
    {
        public SqlDatabaseStateDescriptionProvider(IResourceProvider resourceProvider, ProductComponentState componentState)
        {
            AdvancedGuard.CheckValuesNotNull(resourceProvider);
            ComponentStateViewModel = new ComponentStateViewModel(GetComponentState(componentState), GetStateDescription(resourceProvider, componentState));
        }

        public ComponentStateViewModel ComponentStateViewModel { get; private set; }

        private static ComponentState GetComponentState(ProductComponentState componentState)
        {
            // Only Working, WorksWithErrors and Undefined are accepted. Any other value, such as
            // Disabled or NotInstalled, throws here and in GetStateDescription, so construction
            // fails.
            switch (componentState)
            {
                case ProductComponentState.Working:
                {
                    return ComponentState.Running;
                }
                case ProductComponentState.WorksWithErrors:
                {
                    return ComponentState.WorksWithErrors;
                }
                case ProductComponentState.Undefined:
                {
                    return ComponentState.Undefined;
                }
                default:
                {
                    throw new InvalidEnumValueException("componentState");
                }
            }
        }

        private static string GetStateDescription(IResourceProvider resourceProvider, ProductComponentState componentState)
        {
            switch (componentState)
            {
                case ProductComponentState.Working:
                {
                    return ResourcesStringsResourceProviderHelper.GetString_Dashboard_SqlServer_Available(resourceProvider);
                }
                case ProductComponentState.WorksWithErrors:
                {
                    return ResourcesStringsResourceProviderHelper.GetString_Dashboard_SqlServer_Unavailable(resourceProvider);
                }
                // For the SQL tile, Undefined is worded as not installed.
                case ProductComponentState.Undefined:
                {
                    return ResourcesStringsResourceProviderHelper.GetString_Dashboard_ProductComponentStateNotInstalled(resourceProvider);
                }
                default:
                {
                    throw new InvalidEnumValueException("componentState");
                }
            }
        }
    }

    public class AntivirusProtectionStateDescriptorProvider
    {
        private readonly IResourceProvider _resourceProvider;

        public AntivirusProtectionStateDescriptorProvider(IResourceProvider resourceProvider, ProductComponentState hubComponentState, ProductComponentState mailboxComponentState)
        {
            AdvancedGuard.CheckValuesNotNull(resourceProvider);
            _resourceProvider = resourceProvider;
            // Both roles' states feed one tile: the state comes from a priority merge, and the
            // description from a role-aware combination.
            ComponentStateViewModel = new ComponentStateViewModel(MergeComponentStates(hubComponentState, mailboxComponentState), MergeComponentStatesDescription(hubComponentState, mailboxComponentState));
        }

        public ComponentStateViewModel ComponentStateViewModel { get; private set; }

        /// <summary>
        /// Merges by priority: any WorksWithErrors wins, then any Working, then any Disabled,
        /// otherwise Undefined. For example, hub Working with mailbox WorksWithErrors gives
        /// WorksWithErrors, and hub Disabled with mailbox NotInstalled gives Disabled.
        /// </summary>
        private ComponentState MergeComponentStates(params ProductComponentState[] componentStates)
        {
            if (componentStates.Contains(ProductComponentState.WorksWithErrors))
            {
                return ComponentState.WorksWithErrors;
            }
            if (componentStates.Contains(ProductComponentState.Working))
            {
                return ComponentState.Running;
            }
            if (componentStates.Contains(ProductComponentState.Disabled))
            {
                return ComponentState.Disabled;
            }
            return ComponentState.Undefined;
        }

        private string MergeComponentStatesDescription(ProductComponentState hubComponentState, ProductComponentState mailboxComponentState)
        {
            // Equal states need only one description, and this check also ensures that the Single
            // calls below find exactly one other state.
            if (hubComponentState == mailboxComponentState)
            {
                return GetStateLocalizedString(hubComponentState);
            }
            var mergedComponentStates = new[] { hubComponentState, mailboxComponentState };
            // A role that is not installed is left out of the text, so hub NotInstalled with
            // mailbox Working shows only Working's text. When one state is NotInstalled and the
            // other Undefined, this branch wins and Undefined's text is shown.
            if (mergedComponentStates.Contains(ProductComponentState.NotInstalled))
            {
                return GetStateLocalizedString(mergedComponentStates.Single(state => state != ProductComponentState.NotInstalled));
            }
            if (mergedComponentStates.Contains(ProductComponentState.Undefined))
            {
                return GetStateLocalizedString(mergedComponentStates.Single(state => state != ProductComponentState.Undefined));
            }
            // Two different states are shown per role, in the form "hub title: state; mailbox
            // title: state".
            return string.Format("{0}: {1}; {2}: {3}",
                _resourceProvider.GetString_Dashboard_AntivirusHubRoleShortTitle(), GetStateLocalizedString(hubComponentState),
                _resourceProvider.GetString_Dashboard_AntivirusMailboxRoleShortTitle(), GetStateLocalizedString(mailboxComponentState));
        }

        private string GetStateLocalizedString(ProductComponentState state)
        {
            // A new localizer is built on every call from the stored resource provider.
            return new AttributeBasedEnumValueLocalizer<ProductComponentState>(_resourceProvider).GetLocalizedString(state);
        }
    }

    public class ComponentStateViewModel
    {
         /// <summary>
         /// The description must be non-null, and both values are fixed once the object is
         /// constructed.
         /// </summary>
         public ComponentStateViewModel(ComponentState componentState, string description)
        {
            AdvancedGuard.CheckValuesNotNull(description);
            ComponentState = componentState;
            Description = description;
        }
        
        public ComponentState ComponentState { get; private set; }
        
        public string Description { get; private set; }
    }

    public class ErrorComponentStateViewModel
    {
        /// <summary>
        /// The parameterless form uses an empty description; the state is still WorksWithErrors.
        /// </summary>
        public ErrorComponentStateViewModel()
            : this(string.Empty)
        {
        }

        public ErrorComponentStateViewModel(string stateDescription)
        {
            AdvancedGuard.CheckValuesNotNull(stateDescription);
            ComponentStateViewModel = new ComponentStateViewModel(ComponentState.WorksWithErrors, stateDescription);
        }

        public ComponentStateViewModel ComponentStateViewModel { get; private set; }
    }

    public class ComponentUpdaterState
    {
        private readonly bool _isConsistent;
        private readonly bool _lastUpdateSucceeded;
        private readonly bool _basesUpToDate;

        /// <summary>
        /// Parameters come in the order isConsistent, lastUpdateSucceeded, basesUpToDate, which is
        /// also the order Merge passes them in.
        /// </summary>
        public ComponentUpdaterState(bool isConsistent, bool lastUpdateSucceeded, bool basesUpToDate)
        {
            _lastUpdateSucceeded = lastUpdateSucceeded;
            _basesUpToDate = basesUpToDate;
            _isConsistent = isConsistent;
        }

        public ComponentStateViewModel ToComponentStateViewModel(IResourceProvider resourceProvider)
        {
            // Running needs all three flags to be true. Any false flag gives WorksWithErrors, and
            // Describe picks which problem to report.
            return new ComponentStateViewModel((_isConsistent && _lastUpdateSucceeded && _basesUpToDate
                                                    ? ComponentState.Running
                                                    : ComponentState.WorksWithErrors),
                                               Describe(resourceProvider));
        }

        public static ComponentUpdaterState Merge(ICollection<ComponentUpdaterState> updaterStates)
        {
            // Combines the flags one by one with logical AND, so one failing updater fails the
            // merge. For example, (true,true,false) and (true,false,true) give (true,false,false),
            // which is reported as a bases error. An empty collection gives all true, which means
            // Running and up to date.
            return new ComponentUpdaterState(
                updaterStates.All(state => state._isConsistent),
                updaterStates.All(state => state._lastUpdateSucceeded),
                updaterStates.All(state => state._basesUpToDate));
        }

        private string Describe(IResourceProvider resourceProvider)
        {
            // Inconsistency or a failed update takes precedence over outdated bases, so a state
            // with both problems reports the bases error.
            if (!_isConsistent || !_lastUpdateSucceeded)
            {
                return ResourcesStringsResourceProviderHelper.GetString_ProfileDashboard_BasesError(resourceProvider);
            }
            if (!_basesUpToDate)
            {
                return ResourcesStringsResourceProviderHelper.GetString_ProfileDashboard_BasesOutdated(resourceProvider);
            }
            return ResourcesStringsResourceProviderHelper.GetString_ProfileDashboard_BasesAreUpToDate(
                resourceProvider);
        }
    }
}
