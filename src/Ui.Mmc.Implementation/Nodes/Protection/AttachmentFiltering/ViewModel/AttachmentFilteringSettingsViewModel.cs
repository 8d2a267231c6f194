/*
 * Edits the attachment-filtering settings object assigned to AttachmentFilteringSettings. It keeps
 * Rules, one view model per rule, matched to the model rules by RuleId. Assigning the settings
 * rebuilds every rule view model and restores the previous selection by id. Each rule view model
 * gets a condition factory and four AD-object editable lists, built over the rule's senders,
 * recipients, excluded senders and excluded recipients. The add and remove commands change the
 * model's rule list and Rules together, and they expect AttachmentFilteringSettings to have been
 * assigned first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Configuration.SecurityForExchange;
using Configuration.SecurityForExchange.AttachmentFiltering;
using Configuration.SecurityForExchange.ScanExcludedItem;
using Enterprise;
using Enterprise.Common;
using Enterprise.Common.Collections;
using Enterprise.Common.Interop.Interfaces;
using Enterprise.Common.Localizing;
using Enterprise.Common.Threading;
using Enterprise.Common.XmlSerialization;
using Enterprise.Configuration;
using Enterprise.Configuration.FormatRecognizer;
using Enterprise.Configuration.Subsets;
using Ui.Mmc.Implementation.Controls.AdObjectsEditableList;
using Ui.Mmc.Implementation.Dialogs;
using Enterprise.Ui.Mmc.Presentation.Controls.AdUserPicker.ViewModel;
using Enterprise.Ui.Mmc.Presentation.Dialogs;
using Enterprise.Ui.Mmc.Presentation.View;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Enterprise.Ui.Mmc.Presentation.Commands;

namespace Ui.Mmc.Implementation.Nodes.Protection.AttachmentFiltering.ViewModel
{
    public sealed class AttachmentFilteringSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// This list parallels AttachmentFilteringSettings.Rules. The two are paired only through
        /// RuleId, not by position.
        /// </summary>
        public ObservableCollection<AttachmentFilteringRuleViewModel> Rules { get; } =
            new ObservableCollection<AttachmentFilteringRuleViewModel>();

        public AttachmentFilteringSettingsViewModel(IObjectCreator objectCreator, 
            IFileMasksEditor fileMasksEditor,
            KeywordsEditor keywordsEditor, 
            IFileTypeFormatsStringBuilder fileTypeFormatsStringBuilder,
            IFileFormatsChooseDialog fileFormatsChooseDialog,
            IDataEditDialogPresenter dataEditDialogPresenter,
            IBlockingQueue<EditingViewModel<AdObjectsEditableListViewModel>> addressesQueue,
            IResourceProvider resourceProvider,
            AdObjectsEditableListViewModelArguments adObjectsEditableListViewModelArguments, 
            IXmlSerializerProvider xmlSerializerProvider, IAdObjectPicker adObjectPicker)
        {
            _adObjectPicker = adObjectPicker;
            _adObjectsEditableListViewModelArguments = adObjectsEditableListViewModelArguments;
            _xmlSerializerProvider = xmlSerializerProvider;
            _fileMasksEditor = fileMasksEditor;
            _keywordsEditor = keywordsEditor;
            _fileFormatsChooseDialog = fileFormatsChooseDialog;
            _fileTypeFormatsStringBuilder = fileTypeFormatsStringBuilder;
            _dataEditDialogPresenter = dataEditDialogPresenter;
            _addressesQueue = addressesQueue;
            _resourceProvider = resourceProvider;
            AddRuleCommand = new CommandSkeleton(() =>
            {
                // The new rule gets the same wiring as rules loaded in ReplaceRules. Its sender
                // and recipient lists are also switched on before its view model is created.
                IAttachmentFilteringRule2 rule = objectCreator.CreateObject<IAttachmentFilteringRule2>();
                var conditionViewModelFactory = new ConditionViewModelFactory(_fileMasksEditor, _keywordsEditor, _fileFormatsChooseDialog, _fileTypeFormatsStringBuilder, _dataEditDialogPresenter, _addressesQueue, CreateAdObjectsEditableListViewModel(rule.ExcludedRecipients), CreateAdObjectsEditableListViewModel(rule.ExcludedSenders), rule, _resourceProvider);
                rule.Senders.Enabled = true;
                rule.Recipients.Enabled = true;
                var newRuleViewModel = new AttachmentFilteringRuleViewModel(rule, conditionViewModelFactory, CreateAdObjectsEditableListViewModel(rule.Senders), CreateAdObjectsEditableListViewModel(rule.Recipients), _resourceProvider)
                {
                    RuleId = Guid.NewGuid(),
                    IsRuleEnabled = true,
                    SubjectPrefix = resourceProvider.GetString_AttachmentFiltering_DefaultSubjectPrefix(),
                    RuleName =
                        resourceProvider.GetString_AttachmentFilteringRules_NewRuleName()
                };

                // The rule is added to the model and to Rules together, and it becomes the
                // selected rule.
                AttachmentFilteringSettings.Rules.Add(rule);
                Rules.Add(newRuleViewModel);
                SelectedRule = newRuleViewModel;
                OnPropertiesChanged();
            });
            RemoveRuleCommand = new CommandSkeleton(() =>
            {
                // The can-execute predicate keeps SelectedRule non-null here. Single throws if no
                // model rule, or more than one, carries that RuleId, so ids must stay unique.
                var ruleToRemove = AttachmentFilteringSettings.Rules.Single(rule => rule.RuleId == SelectedRule.RuleId);
                this.AttachmentFilteringSettings.Rules.Remove(ruleToRemove);

                var viewModelToRemove = Rules.Single(viewModel => viewModel.RuleId == ruleToRemove.RuleId);
                Rules.Remove(viewModelToRemove);

                // Selection falls back to the first remaining rule, or null when none are left.
                // Through the SelectedRule setter, null disables this command again.
                this.SelectedRule = Rules.FirstOrDefault();
                this.OnPropertiesChanged();
            }, () => SelectedRule != null);
        }

        public bool IsAttachmentFilteringEnabled
        {
            get { return AttachmentFilteringSettings.IsAttachmentFilteringEnabled; }
            set
            {
                // The unchanged-value check means no notification is raised when the value is set
                // to what it already is.
                if(AttachmentFilteringSettings.IsAttachmentFilteringEnabled == value) return;
                AttachmentFilteringSettings.IsAttachmentFilteringEnabled = value;
                InvokePropertyChanged(() => IsAttachmentFilteringEnabled);
            }
        }

        public AttachmentFilteringRuleViewModel SelectedRule
        {
            [NullIsOk]
            get { return _selectedRule; }
            [NullIsOk]
            set
            {
                _selectedRule = value;
                OnPropertiesChanged();
                // Bound buttons re-query the predicate SelectedRule != null whenever the selection
                // changes.
                RemoveRuleCommand.RaiseCanExecuteChanged();
            }
        }

        public ICommand AddRuleCommand { get; }

        public CommandSkeleton RemoveRuleCommand { get; }

        public bool IsRemoveRuleEnabled => IsAttachmentFilteringEnabled && Rules.Any();

        public bool IsVisible => DeploymentInformation.IsComponentInstalled("AntivirusTransport");

        /// <summary>
        /// Replacing the settings discards every rule view model and builds new ones from the new
        /// object.
        /// </summary>
        public IAttachmentFilteringSettings4 AttachmentFilteringSettings
        {
            get { return _attachmentFilteringSettings; }
            set
            {
                // The id is captured before ReplaceRules, because ReplaceRules resets SelectedRule
                // to the first rule. Guid.Empty stands for no selection and leads to selecting the
                // first rule. An id that is absent from the new rules yields a null selection.
                var selectedRuleId = SelectedRule?.RuleId ?? Guid.Empty;

                _attachmentFilteringSettings = value;

                ReplaceRules();

                SelectedRule = selectedRuleId == Guid.Empty
                    ? Rules.FirstOrDefault()
                    : Rules.SingleOrDefault(rule => rule.RuleId == selectedRuleId);

                OnPropertiesChanged();
            }
        }

        public IRenviliaDeploymentInformation DeploymentInformation { get; set; }

        /// <summary>
        /// Init runs before Model is assigned. Each call returns a separate list view model bound
        /// to the given model list.
        /// </summary>
        private AdObjectsEditableListViewModel CreateAdObjectsEditableListViewModel(
            IEntityListSettings<IScanExcludedItem> model)
        {
            var adObjectsEditableListViewModel = new AdObjectsEditableListViewModel(_xmlSerializerProvider,
                _adObjectPicker, _adObjectsEditableListViewModelArguments, true,
                EditableListButtons.Add | EditableListButtons.Remove | EditableListButtons.MoveUp |
                EditableListButtons.MoveDown, true, false);
            adObjectsEditableListViewModel.Init();
            adObjectsEditableListViewModel.Model = model;

            return adObjectsEditableListViewModel;
        }

        /// <summary>
        /// Every rule view model is rebuilt, including fresh editable lists for the four address
        /// lists of each rule. When there are no rules, SelectedRule ends up null.
        /// </summary>
        private void ReplaceRules()
        {
            Rules.Clear();

            foreach (var rule in AttachmentFilteringSettings.Rules)
            {
                var conditionViewModelFactory = new ConditionViewModelFactory(_fileMasksEditor, _keywordsEditor,
                    _fileFormatsChooseDialog, _fileTypeFormatsStringBuilder, _dataEditDialogPresenter, _addressesQueue,
                    CreateAdObjectsEditableListViewModel(rule.ExcludedRecipients),
                    CreateAdObjectsEditableListViewModel(rule.ExcludedSenders), rule, _resourceProvider);
                var ruleViewModel = new AttachmentFilteringRuleViewModel(rule, conditionViewModelFactory,
                    CreateAdObjectsEditableListViewModel(rule.Senders), CreateAdObjectsEditableListViewModel(rule.Recipients), _resourceProvider);
                Rules.Add(ruleViewModel);
            }

            SelectedRule = Rules.FirstOrDefault();
        }

        private readonly IResourceProvider _resourceProvider;
        private readonly AdObjectsEditableListViewModelArguments _adObjectsEditableListViewModelArguments;
        private readonly IXmlSerializerProvider _xmlSerializerProvider;
        private readonly IAdObjectPicker _adObjectPicker;
        private readonly IFileMasksEditor _fileMasksEditor;
        private readonly KeywordsEditor _keywordsEditor;
        private readonly IFileTypeFormatsStringBuilder _fileTypeFormatsStringBuilder;
        /// <summary>
        /// This field is the only mutable state besides the selection. It is replaced only through
        /// the AttachmentFilteringSettings setter, which also rebuilds Rules.
        /// </summary>
        private IAttachmentFilteringSettings4 _attachmentFilteringSettings;
        private readonly IFileFormatsChooseDialog _fileFormatsChooseDialog;
        private AttachmentFilteringRuleViewModel _selectedRule;
        private readonly IDataEditDialogPresenter _dataEditDialogPresenter;
        private readonly IBlockingQueue<EditingViewModel<AdObjectsEditableListViewModel>> _addressesQueue;
    }
}
