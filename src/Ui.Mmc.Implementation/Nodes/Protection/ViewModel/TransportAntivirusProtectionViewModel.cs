/*
 * Transport-level antivirus page built on the common antivirus view model. ProtectionEnabled on
 * the general settings is exposed as a toggle, and visibility depends on whether the
 * "AntivirusTransport" component is installed. After a batch load, Rules is rebuilt as a one-item
 * collection with a rule for infected objects. That rule reads and writes ActionSettings.Infected
 * and carries the infected and external-recipient subject-prefix subsets.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using Common.Localizing;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.BatchLoading;
using Enterprise.Configuration.Subsets.Antivirus;
using Configuration.SecurityForExchange;
using Configuration.SecurityForExchange.Antivirus;

namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
    public sealed class TransportAntivirusProtectionViewModel : CommonAntivirusProtectionViewModel<ITransportAntivirusActionSettings2>, IBatchLoadable
    {
        private IEnumerable _rules;
        private readonly AntivirusActionLocalizer _antivirusActionLocalizer;
        public TransportAntivirusProtectionViewModel(IResourceProvider resourceProvider) : base(resourceProvider)
        {
            _antivirusActionLocalizer = new AntivirusActionLocalizer();
        }

        /// <summary>
        /// Write-only: the getter throws, and the setter stores the transport-specific settings in
        /// the base GeneralSettings.
        /// </summary>
        public ITransportAntivirusGeneralSettings TransportGeneralSettings
        {
            get { throw new NotSupportedException(); }
            set { GeneralSettings = value; }
        }

        public ITransportAntivirusActionSubjectPrefixSubset2 SubjectPrefixSubset { get; set; }

        public IRenviliaDeploymentInformation DeploymentInformation { get; set; }

        public bool IsVisible
        {
            // Computed on each read and raises no change notification, so it reflects
            // DeploymentInformation as it is at binding time.
            get { return DeploymentInformationExtension.IsComponentInstalled(DeploymentInformation, "AntivirusTransport"); }
        }

        public bool VirusProtectionTurnedOn
        {
            get { return GeneralSettings.ProtectionEnabled; }
            set
            {
                // Assigning the current state does nothing, so no notification is raised.
                if (value == GeneralSettings.ProtectionEnabled)
                    return;
                GeneralSettings.ProtectionEnabled = value;

                InvokePropertyChanged(() => VirusProtectionTurnedOn);
            }
        }

        public IEnumerable Rules
        {
            get { return _rules; }
            private set
            {
                _rules = value;
                InvokePropertyChanged(() => Rules);
            }
        }

        /// <summary>
        /// Has nothing to prepare before loading; all work happens in OnBatchLoaded.
        /// </summary>
        public void OnStartBatchLoading()
        {
        }

        public void OnBatchLoaded()
        {
            // Replaces Rules with a new collection on every batch load. SubjectPrefixSubset must
            // already be assigned, since its Infected and InfectedForExternal members are read
            // here.
            Rules = new ObservableCollection<object>
                {
                    new TransportAntivirusRuleForInfectedViewModel(
                        ResourcesStringsResourceProviderHelper.GetString_AvSettings_Threat(ResourceProvider),
                        () => ActionSettings.Infected,
                        value => ActionSettings.Infected = value,
			SubjectPrefixSubset.Infected,
                        action => action != AntivirusAction.Quarantine,
			SubjectPrefixSubset.InfectedForExternal,
                        _antivirusActionLocalizer,
                        ResourceProvider)
                };
        }
    }
}
