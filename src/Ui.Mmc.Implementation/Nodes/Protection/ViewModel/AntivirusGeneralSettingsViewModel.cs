/*
 * Backs the general antivirus settings page by mapping an exclusion-settings subset onto bindable
 * properties and child view models. Assigning ExclusionSettings rebinds the file-mask list, the
 * email-address list and the depth control to the new subset. It also raises change notifications
 * for the two boolean properties. Two commands open the same replacement-content editor dialog,
 * each with its own current and default subsets.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Input;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Configuration.SecurityForExchange;
using Configuration.SecurityForExchange.Antivirus;
using Configuration.SecurityForExchange.AttachmentFiltering;
using Configuration.SecurityForExchange.ScanExcludedItem;
using Ui.Mmc.Implementation.Controls.AdObjectsEditableList;

namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
    public sealed class AntivirusGeneralSettingsViewModel : ViewModelBase, ITitleableViewModel
    {
        /// <summary>
        /// Backing store for ExclusionSettings; null until the setter runs, so ScanArchives and
        /// UseMaximumDepth cannot be read or written before then.
        /// </summary>
        private IAntivirusExclusionSettings3 _exclusionSettings;

        public AntivirusGeneralSettingsViewModel(
            string helpTopicId,
            KsnSettingsViewModel<ICommonAntivirusSettings2> ksnSettingsViewModel,
            IResourceProvider resourceProvider, 
            IDialogPresenter dialogPresenter,
            IHelpExecuter helpExecuter,
            IAntivirusReplacementFileContentSubset defaultAntivirusReplacementFileContentSubset,
            IAttachmentFilteringReplacementFileContentSubset defaultAttachmentFilteringReplacementFileContentSubset)
        {
            HelpTopicId = helpTopicId;

            // The lambda reads the AntivirusReplacementFileContentSubset property when the command
            // runs, not now. A subset assigned after construction is therefore the one edited,
            // while the default subset is captured here once.
            EditDeletedAttachmentsReplacementContentTemplateCommand = new CommandSkeleton(() =>
                DeletedAttachmentReplacementContentEditorViewModel.ShowDialog(
                    resourceProvider,
                    helpExecuter,
                    dialogPresenter,
                    AntivirusReplacementFileContentSubset,
                    defaultAntivirusReplacementFileContentSubset));

            // Same editor dialog as the command above, but it works on the attachment-filtering
            // subset and its own default.
            EditReplacerTemplateCommand = new CommandSkeleton(() =>
                DeletedAttachmentReplacementContentEditorViewModel.ShowDialog(
                    resourceProvider,
                    helpExecuter,
                    dialogPresenter,
                    AttachmentFilteringReplacementFileContentSubset,
                    defaultAttachmentFilteringReplacementFileContentSubset));

            KsnSettingsViewModel = ksnSettingsViewModel;
            
            Title = ResourcesStringsResourceProviderHelper.GetString_Protection_AntivirusExclusionSettings(resourceProvider);
            // Binds to the MaximumDepth property through an expression. The concrete subset is
            // attached later by UpdatePropertySource in the ExclusionSettings setter.
            MaximumDepth = new SubsetRangedIntValueViewModel<IAntivirusExclusionSettings3>(settings => settings.MaximumDepth);
        }     

        public KsnSettingsViewModel<ICommonAntivirusSettings2> KsnSettingsViewModel { get; }

        /// <summary>
        /// Inverse of ExcludeArchives: when ExcludeArchives is true this reads false, and setting
        /// it to true stores ExcludeArchives = false.
        /// </summary>
        public bool ScanArchives
        {
            get => !ExclusionSettings.ExcludeArchives;
            set
            {
                // Compares against the inverted stored value, so assigning the value already shown
                // raises no notification.
                if (value == !ExclusionSettings.ExcludeArchives)
                    return;
                ExclusionSettings.ExcludeArchives = !value;

                InvokePropertyChanged(() => ScanArchives);
            }
        }

        public bool UseMaximumDepth
        {
            get => ExclusionSettings.UseMaximumDepth;
            set
            {
                if (value == ExclusionSettings.UseMaximumDepth)
                    return;
                ExclusionSettings.UseMaximumDepth = value;

                InvokePropertyChanged(() => UseMaximumDepth);
            }
        }

        public SubsetRangedIntValueViewModel<IAntivirusExclusionSettings3> MaximumDepth { get; }

        public FileMaskListViewModel ExcludedFileMasks { get; set; }
        public AdObjectsEditableListViewModel ExcludedEmailAddresses { get; set; }
        public string HelpTopicId { get; }
        /// <summary>
        /// ExcludedFileMasks and ExcludedEmailAddresses must be assigned before this setter runs,
        /// because it writes their Model properties. A null value is rejected by the guard.
        /// Assigning the same instance again returns early, so nothing is rebound or re-notified.
        /// </summary>
        public IAntivirusExclusionSettings3 ExclusionSettings
        {
            get => _exclusionSettings;
            set
            {
                Guard.CheckNotNull(value, "new ExclusionSettings value");
                if (ReferenceEquals(value, _exclusionSettings))
                    return;
                _exclusionSettings = value;

                ExcludedFileMasks.Model = value.ExcludedFileMasks;
                ExcludedEmailAddresses.Model = value.ExcludedEmailAddresses;
                MaximumDepth.UpdatePropertySource(value);

                // The boolean wrappers read straight from the subset and hold no state, so they
                // are notified explicitly after the swap.
                InvokePropertyChanged(() => ScanArchives);
                InvokePropertyChanged(() => UseMaximumDepth);
            }
        }

        /// <summary>
        /// The getter throws, so this works only as a write-only pass-through to the email-address
        /// list.
        /// </summary>
        public IRenviliaDeploymentInformation DeploymentInformation
        {
            get { throw new NotSupportedException(); }
            set => ExcludedEmailAddresses.DeploymentInformation = value;
        }

        public IAntivirusReplacementFileContentSubset AntivirusReplacementFileContentSubset { get; set; }

        public IAttachmentFilteringReplacementFileContentSubset AttachmentFilteringReplacementFileContentSubset { get; set; }

        public ICommand EditDeletedAttachmentsReplacementContentTemplateCommand { get; }

        public ICommand EditReplacerTemplateCommand { get; }

        public string Title { get; }
    }
}
