/*
 * Presents the antispam and antiphishing settings held in an AntispamSubsetsContainer as bindable
 * properties for the antispam protection node. Most properties read and write the container's
 * current subset objects directly, so when the container signals that a subset was reloaded, the
 * matching handler only re-points the few child view models that cache a subset and raises change
 * notifications. Action settings and antiphishing settings are turned into lists of
 * AntispamRuleViewModel, each wrapping an AntispamRuleAdapter. The severity level is shown through
 * two fixed integer-to-string maps built once in the constructor.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using global::Configuration.SecurityForExchange;
    using global::Configuration.SecurityForExchange.Antispam.BusinessRules;
    using global::Configuration.SecurityForExchange.Antispam.Engine;
    using Enterprise.Common.Collections;
    using Enterprise.Common.Helpers;
    using Enterprise.Common.Localizing;
    using Enterprise.Configuration.Subsets;
    using Enterprise.Ui.Mmc.Presentation.ViewModel;

    /// <summary>
    ///     Represents view model for antispam protection node.
    /// </summary>
    public sealed class AntispamProtectionViewModel : ViewModelBase
    {
        /// <summary>
        /// Adapters for the five action-setting categories, rebuilt on every ActionSettingsChanged
        /// event; null until the first such event.
        /// </summary>
        private IEnumerable<Implementation.Nodes.Protection.Model.AntispamRuleAdapter> _rules;
        /// <summary>
        /// Maps severity values 1 to 4 to localized level names; filled by
        /// InitializeSeverityDescriptionProvider during construction.
        /// </summary>
        private OneToOneMapper<int, string> _severityDescriptionProvider;
        private OneToOneMapper<int, string> _severityToolTipDescriptionProvider;
        private readonly IResourceProvider _resourceProvider;
        private readonly AntispamSubsetsContainer _subsetsContainer;

        /// <summary>
        /// Subscribes to the container's events before any child view model is created. The three
        /// ranged values are built with only a property selector, and they get their subset object
        /// later from the performance and advanced change handlers. The severity maps are built
        /// last because nothing reads them during construction.
        /// </summary>
        public AntispamProtectionViewModel(
            IResourceProvider resourceProvider,
            AntispamKsnSettingsViewModel antispamKsnSettingsViewModel,
            AntispamWhitelistViewModel antispamWhitelistViewModel,
            AntispamBlacklistViewModel antispamBlacklistViewModel,
            AntispamSubsetsContainer subsetsContainer)
        {
            _resourceProvider = resourceProvider;
            _subsetsContainer = subsetsContainer;

            SubscribeToSubsetChanges();

            AntispamKsnSettingsViewModel = antispamKsnSettingsViewModel;
            AntispamWhitelistViewModel = antispamWhitelistViewModel;
            AntispamBlacklistViewModel = antispamBlacklistViewModel;
            // Starts empty and is replaced by a new collection in OnActionListLoaded once action
            // settings arrive.
            AntispamRules = new ObservableCollection<AntispamRuleViewModel>();
            // This instance is kept for the object's lifetime; OnAntiphishingSettingsChanged swaps
            // its contents in place.
            AntiphishingRules = new ObservableCollection<AntispamRuleViewModel>();

            DnsTimeout =
                new SubsetRangedIntValueViewModel<IAntispamAdvancedSettings2>(
                    settings => settings.DnsTimeout);
            MaxScanTime =
                new SubsetRangedIntValueViewModel<IAntispamPerformanceSettings3>(
                    settings => settings.TimeoutInSeconds);
            MaxScanSize =
                new SubsetRangedIntValueViewModel<IAntispamPerformanceSettings3>(
                    settings => settings.MessageMaximumSizeInKb);

            InitializeSeverityDescriptionProvider();
            InitializeSeverityToolTipDescriptionProvider();
        }

        /// <summary>
        /// The setter is private because OnActionListLoaded assigns a whole new collection, so
        /// bound views must pick it up from the property change notification and not from
        /// collection events.
        /// </summary>
        public ObservableCollection<AntispamRuleViewModel> AntispamRules { get; private set; }

        public ObservableCollection<AntispamRuleViewModel> AntiphishingRules { get; }

        public AntispamKsnSettingsViewModel AntispamKsnSettingsViewModel { get; private set; }
        public AntispamWhitelistViewModel AntispamWhitelistViewModel { get; set; }
        public AntispamBlacklistViewModel AntispamBlacklistViewModel { get; set; }

        /// <summary>
        /// Checks the container's deployment information for the "Antispam" component each time it
        /// is read.
        /// </summary>
        public bool IsVisible => _subsetsContainer.DeploymentInformation.IsComponentInstalled("Antispam");

        /// <summary>
        /// True only when the "AntivirusTransport" component is not installed.
        /// </summary>
        public bool IsExpanded => !_subsetsContainer.DeploymentInformation.IsComponentInstalled("AntivirusTransport");

        /// <summary>
        /// Reads and writes the general settings subset the container currently holds, so a
        /// reloaded subset is seen without rebinding.
        /// </summary>
        public bool ProtectionEnabled
        {
            get { return _subsetsContainer.AntispamGeneralSettings.ProtectionEnabled; }
            set
            {
                _subsetsContainer.AntispamGeneralSettings.ProtectionEnabled = value;
                InvokePropertyChanged(() => ProtectionEnabled);
            }
        }

        public bool OutboundMailProtectionEnabled
        {
            get { return _subsetsContainer.AntispamGeneralSettings.OutboundMailProtectionEnabled; }
            set
            {
                _subsetsContainer.AntispamGeneralSettings.OutboundMailProtectionEnabled = value;
                InvokePropertyChanged(() => OutboundMailProtectionEnabled);
            }
        }

        /// <summary>
        /// Reports true if either checker is on, but the setter drives both together. Example:
        /// standard on and WMUF off reads as true; setting false then turns both off.
        /// </summary>
        public bool AntiphishingProtectionEnabled
        {
            get
            {
                return _subsetsContainer.AntiphishingSettings.UseStandardChecker ||
                    _subsetsContainer.AntiphishingSettings.UseWmufChecker;
            }
            set
            {
                _subsetsContainer.AntiphishingSettings.UseStandardChecker = value;
                _subsetsContainer.AntiphishingSettings.UseWmufChecker = value;
                InvokePropertyChanged(() => AntiphishingProtectionEnabled);
            }
        }

        /// <summary>
        /// Reads the localized level name for the current Severity through the map built in
        /// InitializeSeverityDescriptionProvider.
        /// </summary>
        public string AntispamFilteringLevelDescription
        {
            get { return _severityDescriptionProvider.Map(Severity); }
        }

        public string AntispamFilteringLevelToolTipDescription
        {
            get { return _severityToolTipDescriptionProvider.Map(Severity); }
        }

        /// <summary>
        /// Exposes the FiltrationSeverity enum as an int for binding, casting both ways.
        /// </summary>
        public int Severity
        {
            get { return (int)_subsetsContainer.AntispamGeneralSettings.Severity; }
            // Also raises notifications for both description properties, since they are derived
            // from Severity and would otherwise keep showing the old level's text.
            set
            {
                _subsetsContainer.AntispamGeneralSettings.Severity = (FiltrationSeverity)value;
                InvokePropertyChanged(() => Severity);
                InvokePropertyChanged(() => AntispamFilteringLevelDescription);
                InvokePropertyChanged(() => AntispamFilteringLevelToolTipDescription);
            }
        }

        public bool ParseMsoffice
        {
            get { return _subsetsContainer.AntispamGeneralSettings.ParseMsoffice; }
            set
            {
                _subsetsContainer.AntispamGeneralSettings.ParseMsoffice = value;
                InvokePropertyChanged(() => ParseMsoffice);
            }
        }

        public bool ParseRtf
        {
            get { return _subsetsContainer.AntispamGeneralSettings.ParseRtf; }
            set
            {
                _subsetsContainer.AntispamGeneralSettings.ParseRtf = value;
                InvokePropertyChanged(() => ParseRtf);
            }
        }

        public bool EnablePostmasterAddressExclusion
        {
            get { return _subsetsContainer.AntispamAdvancedSettings.EnablePostmasterAddressExclusion; }
            set
            {
                _subsetsContainer.AntispamAdvancedSettings.EnablePostmasterAddressExclusion = value;
                InvokePropertyChanged(() => EnablePostmasterAddressExclusion);
            }
        }

        /// <summary>
        /// Bound to the advanced settings' IgnoreConnectionTrust flag, passing the value through
        /// unchanged in both directions.
        /// </summary>
        public bool CheckTrustedConnections
        {
            get { return _subsetsContainer.AntispamAdvancedSettings.IgnoreConnectionTrust; }
            set
            {
                _subsetsContainer.AntispamAdvancedSettings.IgnoreConnectionTrust = value;
                InvokePropertyChanged(() => CheckTrustedConnections);
            }
        }

        public bool ConsiderUndisclosedRecipients
        {
            get { return _subsetsContainer.AntispamAdvancedSettings.ConsiderUndisclosedRecipients; }
            set
            {
                _subsetsContainer.AntispamAdvancedSettings.ConsiderUndisclosedRecipients = value;
                InvokePropertyChanged(() => ConsiderUndisclosedRecipients);
            }
        }

        public bool ConsiderDigitsInAddresses
        {
            get { return _subsetsContainer.AntispamAdvancedSettings.ConsiderDigitsInAddresses; }
            set
            {
                _subsetsContainer.AntispamAdvancedSettings.ConsiderDigitsInAddresses = value;
                InvokePropertyChanged(() => ConsiderDigitsInAddresses);
            }
        }

        public bool ConsiderDomainPartAbsenceInAddress
        {
            get { return _subsetsContainer.AntispamAdvancedSettings.ConsiderDomainPartAbsenceInAddress; }
            set
            {
                _subsetsContainer.AntispamAdvancedSettings.ConsiderDomainPartAbsenceInAddress = value;
                InvokePropertyChanged(() => ConsiderDomainPartAbsenceInAddress);
            }
        }

        public bool ConsiderTooLongSubject
        {
            get { return _subsetsContainer.AntispamAdvancedSettings.ConsiderTooLongSubject; }
            set
            {
                _subsetsContainer.AntispamAdvancedSettings.ConsiderTooLongSubject = value;
                InvokePropertyChanged(() => ConsiderTooLongSubject);
            }
        }

        public bool ConsiderWhitespacesOrDotsInSubject
        {
            get { return _subsetsContainer.AntispamAdvancedSettings.ConsiderWhitespacesOrDotsInSubject; }
            set
            {
                _subsetsContainer.AntispamAdvancedSettings.ConsiderWhitespacesOrDotsInSubject = value;
                InvokePropertyChanged(() => ConsiderWhitespacesOrDotsInSubject);
            }
        }

        public bool ConsiderDigitIdOrTimestampInSubject
        {
            get { return _subsetsContainer.AntispamAdvancedSettings.ConsiderDigitIdOrTimestampInSubject; }
            set
            {
                _subsetsContainer.AntispamAdvancedSettings.ConsiderDigitIdOrTimestampInSubject = value;
                InvokePropertyChanged(() => ConsiderDigitIdOrTimestampInSubject);
            }
        }

        public bool UseDns
        {
            get { return _subsetsContainer.AntispamAdvancedSettings.UseDns; }
            set
            {
                _subsetsContainer.AntispamAdvancedSettings.UseDns = value;
                InvokePropertyChanged(() => UseDns);
            }
        }

        /// <summary>
        /// Has no backing field here; it is bound to the advanced settings subset in
        /// OnModelChanged.
        /// </summary>
        public SubsetRangedIntValueViewModel<IAntispamAdvancedSettings2> DnsTimeout { get; }

        public bool CheckSenderIpInDns
        {
            get { return _subsetsContainer.AntispamAdvancedSettings.CheckSenderIpInDns; }
            set
            {
                _subsetsContainer.AntispamAdvancedSettings.CheckSenderIpInDns = value;
                InvokePropertyChanged(() => CheckSenderIpInDns);
            }
        }

        public bool UseSpf
        {
            get { return _subsetsContainer.AntispamAdvancedSettings.UseSpf; }
            set
            {
                _subsetsContainer.AntispamAdvancedSettings.UseSpf = value;
                InvokePropertyChanged(() => UseSpf);
            }
        }

        public bool UseGsg
        {
            get { return _subsetsContainer.AntispamAdvancedSettings.UseGsg; }
            set
            {
                _subsetsContainer.AntispamAdvancedSettings.UseGsg = value;
                InvokePropertyChanged(() => UseGsg);
            }
        }

        public bool UseSenderDnsDynamicResolving
        {
            get { return _subsetsContainer.AntispamAdvancedSettings.UseSenderDnsDynamicResolving; }
            set
            {
                _subsetsContainer.AntispamAdvancedSettings.UseSenderDnsDynamicResolving = value;
                InvokePropertyChanged(() => UseSenderDnsDynamicResolving);
            }
        }

        public bool TreatChineseAsSpam
        {
            get { return _subsetsContainer.AntispamAdvancedSettings.TreatChineseAsSpam; }
            set
            {
                _subsetsContainer.AntispamAdvancedSettings.TreatChineseAsSpam = value;
                InvokePropertyChanged(() => TreatChineseAsSpam);
            }
        }

        public bool TreatKoreanAsSpam
        {
            get { return _subsetsContainer.AntispamAdvancedSettings.TreatKoreanAsSpam; }
            set
            {
                _subsetsContainer.AntispamAdvancedSettings.TreatKoreanAsSpam = value;
                InvokePropertyChanged(() => TreatKoreanAsSpam);
            }
        }

        public bool TreatThaiAsSpam
        {
            get { return _subsetsContainer.AntispamAdvancedSettings.TreatThaiAsSpam; }
            set
            {
                _subsetsContainer.AntispamAdvancedSettings.TreatThaiAsSpam = value;
                InvokePropertyChanged(() => TreatThaiAsSpam);
            }
        }

        public bool TreatJapaneseAsSpam
        {
            get { return _subsetsContainer.AntispamAdvancedSettings.TreatJapaneseAsSpam; }
            set
            {
                _subsetsContainer.AntispamAdvancedSettings.TreatJapaneseAsSpam = value;
                InvokePropertyChanged(() => TreatJapaneseAsSpam);
            }
        }

        /// <summary>
        /// Assigned from outside through the public setter; the DNS blacklist change handler puts
        /// the newly loaded subset into its Model.
        /// </summary>
        public EditableListViewModel<IDnsListItem> CustomDNSBLList { get; set; }
        public EditableListViewModel<IDnsListItem> CustomSURBLList { get; set; }

        /// <summary>
        /// This and MaxScanSize share the performance settings subset and are rebound together in
        /// OnPerformanceChanged.
        /// </summary>
        public SubsetRangedIntValueViewModel<IAntispamPerformanceSettings3> MaxScanTime { get; }

        public SubsetRangedIntValueViewModel<IAntispamPerformanceSettings3> MaxScanSize { get; }

        public bool UseMoebius
        {
            get { return _subsetsContainer.MoebiusSettings.IsMoebiusEnabled; }
            set
            {
                _subsetsContainer.MoebiusSettings.IsMoebiusEnabled = value;
                InvokePropertyChanged(() => UseMoebius);
            }
        }

        /// <summary>
        /// Hooks one handler to each subset-changed event the container exposes. The handlers for
        /// the two DNS block lists put the new subset into the list view model before notifying,
        /// and the Moebius handler only raises notification for UseMoebius because that property
        /// reads the container directly.
        /// </summary>
        private void SubscribeToSubsetChanges()
        {
            // Advanced settings need their own handler because DnsTimeout holds a subset reference
            // that must be replaced.
            _subsetsContainer.AntispamAdvancedSettingsChanged += OnModelChanged;
            _subsetsContainer.AntispamGeneralSettingsChanged += OnPropertiesChanged;
            _subsetsContainer.AntispamDnsBlacklistSettingsChanged +=
                () =>
                {
                    CustomDNSBLList.Model = _subsetsContainer.AntispamDnsBlacklistSettings;
                    OnPropertiesChanged();
                };
            _subsetsContainer.AntispamSpamUrlRealtimeBlocklistSettingsChanged +=
                () =>
                {
                    CustomSURBLList.Model = _subsetsContainer.AntispamSpamUrlRealtimeBlocklistSettings;
                    OnPropertiesChanged();
                };
            // A reload of action settings rebuilds the whole AntispamRules collection.
            _subsetsContainer.ActionSettingsChanged += OnActionListLoaded;
            _subsetsContainer.AntispamPerformanceSettingsChanged += OnPerformanceChanged;
            _subsetsContainer.MoebiusSettingsChanged += () => InvokePropertyChanged(() => UseMoebius);
            _subsetsContainer.AntiphishingSettingsChanged += OnAntiphishingSettingsChanged;
        }

        /// <summary>
        /// Handles reloads of advanced settings. DnsTimeout is rebound first so it reads the new
        /// subset, then OnPropertiesChanged is called for the plain properties that already read
        /// through the container.
        /// </summary>
        private void OnModelChanged()
        {
            DnsTimeout.UpdatePropertySource(_subsetsContainer.AntispamAdvancedSettings);
            OnPropertiesChanged();
        }

        /// <summary>
        /// Builds a single rule for the phishing action and swaps it into AntiphishingRules. It
        /// then raises notification for AntiphishingProtectionEnabled, whose value depends on the
        /// reloaded checker flags.
        /// </summary>
        private void OnAntiphishingSettingsChanged()
        {
            // The action is passed as a delegate, so the adapter gets AntiphishingSettings through
            // the container each time it calls it and does not hold a subset object.
            var item = new Implementation.Nodes.Protection.Model.AntispamRuleAdapter(
                _resourceProvider.GetString_Antispam_Phishing(),
                () => _subsetsContainer.AntiphishingSettings.PhishingAction);

            var ruleViewModel = new AntispamRuleViewModel(_resourceProvider)
            {
                Rule = item
            };

            // Yield wraps the one view model as a sequence, so the collection ends up with exactly
            // one item.
            AntiphishingRules.ReplaceContentWithRange(ruleViewModel.Yield());
            InvokePropertyChanged(() => AntiphishingProtectionEnabled);
        }

        /// <summary>
        /// Runs each time action settings are loaded. It creates one adapter per category in a
        /// fixed order (spam, probable spam, formal, blacklisted, mass mail), wraps each in an
        /// AntispamRuleViewModel, and raises notification for the replaced collection.
        /// </summary>
        private void OnActionListLoaded()
        {
            // Each adapter's delegate reads ActionSettings through the container, so it gets the
            // subset held at the moment it is called.
            _rules = new List<Implementation.Nodes.Protection.Model.AntispamRuleAdapter>
            {
                new Implementation.Nodes.Protection.Model.AntispamRuleAdapter(_resourceProvider.GetString_Antispam_Spam(),
                    () => _subsetsContainer.ActionSettings.Spam),

                new Implementation.Nodes.Protection.Model.AntispamRuleAdapter(_resourceProvider.GetString_Antispam_ProbableSpam(),
                    () =>_subsetsContainer.ActionSettings.ProbableSpam),

                new Implementation.Nodes.Protection.Model.AntispamRuleAdapter(_resourceProvider.GetString_Antispam_Formal(),
                    () => _subsetsContainer.ActionSettings.Formal),

                new Implementation.Nodes.Protection.Model.AntispamRuleAdapter(_resourceProvider.GetString_Antispam_Blacklisted(),
                    () => _subsetsContainer.ActionSettings.Blacklisted),

                new Implementation.Nodes.Protection.Model.AntispamRuleAdapter(_resourceProvider.GetString_Antispam_MassMail(),
                    () => _subsetsContainer.ActionSettings.MassMail)
            };

            // Select is evaluated once by the ObservableCollection constructor, so each adapter
            // gets exactly one view model in the same order as _rules.
            AntispamRules = new ObservableCollection<AntispamRuleViewModel>(
                _rules.Select(
                    rule => new AntispamRuleViewModel(_resourceProvider)
                        {
                            Rule = rule
                        }));

            InvokePropertyChanged(
                () => AntispamRules);
        }

        /// <summary>
        /// Rebinds both ranged performance values to the newly loaded subset before calling
        /// OnPropertiesChanged, so they don't report values from the previous subset.
        /// </summary>
        private void OnPerformanceChanged()
        {
            var bindables = new[] { MaxScanTime, MaxScanSize };

            foreach (var bindable in bindables)
            {
                bindable.UpdatePropertySource(_subsetsContainer.AntispamPerformanceSettings);
            }

            OnPropertiesChanged();
        }

        /// <summary>
        /// Severity values 1 to 4 map to the resources with suffixes 0 to 3. For example, a stored
        /// Severity of 3 gives the FilteringLevel2 text. Only these four keys are defined.
        /// </summary>
        private void InitializeSeverityDescriptionProvider()
        {
            _severityDescriptionProvider = new OneToOneMapper<int, string>()
                .DefineMapping(1, _resourceProvider.GetString_Antispam_FilteringLevel0())
                .DefineMapping(2, _resourceProvider.GetString_Antispam_FilteringLevel1())
                .DefineMapping(3, _resourceProvider.GetString_Antispam_FilteringLevel2())
                .DefineMapping(4, _resourceProvider.GetString_Antispam_FilteringLevel3());
        }

        /// <summary>
        /// Uses the same four keys and the same off-by-one resource suffixes as the level names, so
        /// a tooltip always matches the level shown.
        /// </summary>
        private void InitializeSeverityToolTipDescriptionProvider()
        {
            _severityToolTipDescriptionProvider = new OneToOneMapper<int, string>()
                .DefineMapping(1, _resourceProvider.GetString_Antispam_ToolTipFilteringLevel0())
                .DefineMapping(2, _resourceProvider.GetString_Antispam_ToolTipFilteringLevel1())
                .DefineMapping(3, _resourceProvider.GetString_Antispam_ToolTipFilteringLevel2())
                .DefineMapping(4, _resourceProvider.GetString_Antispam_ToolTipFilteringLevel3());
        }
    }

    /// <summary>
    /// Pairs one AntispamRuleAdapter with a localized enum view model for its filter action; Rule
    /// must be set before Action refers to any adapter.
    /// </summary>
    public class AntispamRuleViewModel
    {
        private Implementation.Nodes.Protection.Model.AntispamRuleAdapter _rule;

        /// <summary>
        /// Action is created with a selector that reads an adapter's Action property and with an
        /// attribute-based localizer for the enum values. It is not bound to any adapter until Rule
        /// is set.
        /// </summary>
        public AntispamRuleViewModel(IResourceProvider resourceProvider)
        {
            Action = new EnumViewModel<Implementation.Nodes.Protection.Model.AntispamRuleAdapter, AntispamFilterAction>(
                rule => rule.Action,
                new AttributeBasedEnumValueLocalizer<AntispamFilterAction>(resourceProvider));
        }

        public Implementation.Nodes.Protection.Model.AntispamRuleAdapter Rule
        {
            get
            {
                return _rule;
            }
            // Setting a new adapter also rebinds Action to it, so the enum view model always works
            // on the same adapter that Rule returns.
            set
            {
                _rule = value;
                Action.UpdatePropertySource(value);
            }
        }

        /// <summary>
        /// Created once in the constructor and rebound on each Rule assignment; the setter is
        /// private, so the instance never changes after construction.
        /// </summary>
        public EnumViewModel<Implementation.Nodes.Protection.Model.AntispamRuleAdapter, AntispamFilterAction>
            Action { get; private set; }
    }
}
