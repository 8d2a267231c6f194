/*
 * Builds the protection pane's tab pages from the deployed features. Pages are listed in a fixed
 * order: mailbox antivirus, then hub protection, then general antivirus settings. The list is
 * rebuilt on construction and each time the features model reports a change. When it changes, tab
 * items are regenerated and the first tab is selected.
 */
using Configuration.SecurityForExchange.Antivirus;
using Enterprise.Common.Collections;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using Ui.Mmc.Implementation.Configuration;
using Ui.Mmc.Implementation.ViewModel.Features;

namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
    public class ProtectionPaneViewModel : ViewModelBase
    {
        private int _currentPage = 0;
        private readonly AntivirusGeneralSettingsViewModel _antivirusGeneralSettingsViewModel;
        private readonly IFeaturesViewModel _features;
        public ProtectionPaneViewModel(AntivirusGeneralSettingsViewModel antivirusGeneralSettingsViewModel,
            MailboxAntivirusProtectionViewModel mailboxAntivirusProtectionViewModel,
            HubProtectionViewModel hubProtectionViewModel,
            IFeaturesViewModel features, 
            ProfileCentralizationViewModel profileCentralization)
        {
            // The child view models and Pages must be assigned before OnFeaturesChanged runs
            // below, since it reads them.
            _antivirusGeneralSettingsViewModel = antivirusGeneralSettingsViewModel;
            MailboxAntivirusProtectionViewModel = mailboxAntivirusProtectionViewModel;
            HubProtectionViewModel = hubProtectionViewModel;
            _features = features;

            Pages = new ObservableCollection<object>();
            ProfileCentralization = profileCentralization;
            OnFeaturesChanged();
            // Subscribed only after the first build, so the initial pages come from the direct
            // call above.
            _features.ModelChanged += OnFeaturesChanged;
        }

        public ProfileCentralizationViewModel ProfileCentralization { get; private set; }

        public ObservableCollection<object> Pages { get; }

        public IEnumerable<TabItem> TabItems { get; private set; }

        /// <summary>
        /// Always raises a notification, even when the same index is assigned again.
        /// </summary>
        public int CurrentPage
        {
            get => _currentPage;
            set
            {
                _currentPage = value;
                InvokePropertyChanged(() => CurrentPage);
            }
        }

        public HubProtectionViewModel HubProtectionViewModel { get; }

        public MailboxAntivirusProtectionViewModel MailboxAntivirusProtectionViewModel { get; }

        private void OnFeaturesChanged()
        {
            // Example: with "AntivirusEws" and "Antivirus" deployed but neither
            // "AntivirusTransport" nor "Antispam", this yields mailbox then general settings.
            var pages = GetPagesFromComponentIds(_features).ToArray();
            // An unchanged page list returns early, which keeps the current tab selection instead
            // of resetting it to 0.
            if (pages.SequenceEqual(Pages))
                return;
            Pages.ReplaceContentWithRange(pages);

            // The cast succeeds because every page added in GetPagesFromComponentIds implements
            // ITitleableViewModel. The Select is deferred over the live Pages collection, so each
            // enumeration builds new TabItem objects.
            TabItems = Pages.Cast<ITitleableViewModel>().Select(page => new TabItem { Content = page, Header = page.Title });
            CurrentPage = 0;
        }

        private IEnumerable<object> GetPagesFromComponentIds(IFeaturesViewModel features)
        {
            var result = new List<object>();
            if (features.IsFeatureDeployed("AntivirusEws"))
            {
                result.Add(MailboxAntivirusProtectionViewModel);
            }
            // Either transport antivirus or antispam being deployed is enough to show the hub
            // page.
            if (features.IsFeatureDeployed("AntivirusTransport") || features.IsFeatureDeployed("Antispam"))
            {
                result.Add(HubProtectionViewModel);
            }

            if (features.IsFeatureDeployed("Antivirus"))
                result.Add(_antivirusGeneralSettingsViewModel);

            return result;
        }
    }
}
