/*
 * Builds the condition view models that edit one attachment filtering rule: six for inclusion
 * (file name, file format, size, macros, password protection, keywords) and four for exclusion
 * (file name, file format, senders, recipients). Most conditions get a setter and getter lambda
 * that close over a part of the rule, so turning a condition on or off writes into the rule
 * itself. The file name and file format builders are shared by both sets and differ only in
 * description text and in which mask or format collection of the rule they target. Each call
 * builds new view models over the same rule data.
 */
using System.Collections.Generic;
using Configuration.SecurityForExchange.AttachmentFiltering;
using Configuration.SecurityForExchange.ScanExcludedItem;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Common.Threading;
using Enterprise.Configuration.FormatRecognizer;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.Dialogs;
using Ui.Mmc.Implementation.Controls.AdObjectsEditableList;
using Ui.Mmc.Implementation.Dialogs;

namespace Ui.Mmc.Implementation.Nodes.Protection.AttachmentFiltering.ViewModel
{
    public sealed class ConditionViewModelFactory
    {
        private readonly IFileMasksEditor _fileMasksEditor;
        private readonly KeywordsEditor _keywordsEditor;
        private readonly IFileFormatsChooseDialog _fileFormatsChooseDialog;
        private readonly IFileTypeFormatsStringBuilder _fileTypeFormatsStringBuilder;
        private readonly IDataEditDialogPresenter _dataEditDialogPresenter;
        /// <summary>
        /// Shared by both the senders and recipients conditions; each passes its own list view
        /// model alongside it.
        /// </summary>
        private readonly IBlockingQueue<EditingViewModel<AdObjectsEditableListViewModel>> _addressesQueue;
        /// <summary>
        /// Used only by the recipients condition; _sendersAddressesViewModel serves the senders
        /// condition.
        /// </summary>
        private readonly AdObjectsEditableListViewModel _recipientsAddressesViewModel;
        private readonly AdObjectsEditableListViewModel _sendersAddressesViewModel;
        /// <summary>
        /// Every condition built here reads and writes this rule through lambdas or through its
        /// sub-settings objects.
        /// </summary>
        private readonly IAttachmentFilteringRule2 _rule;
        private readonly IResourceProvider _resourceProvider;
        /// <summary>
        /// Only stores its dependencies; no view model is built until one of the Create methods is
        /// called.
        /// </summary>
        public ConditionViewModelFactory(IFileMasksEditor fileMasksEditor,
            KeywordsEditor keywordsEditor,
            IFileFormatsChooseDialog fileFormatsChooseDialog,
            IFileTypeFormatsStringBuilder fileTypeFormatsStringBuilder,
            IDataEditDialogPresenter dataEditDialogPresenter,
            IBlockingQueue<EditingViewModel<AdObjectsEditableListViewModel>> addressesQueue,
            AdObjectsEditableListViewModel recipientsAddressesViewModel,
            AdObjectsEditableListViewModel sendersAddressesViewModel,
            IAttachmentFilteringRule2 rule,
            IResourceProvider resourceProvider)
        {
            _fileMasksEditor = fileMasksEditor;
            _keywordsEditor = keywordsEditor;
            _fileFormatsChooseDialog = fileFormatsChooseDialog;
            _fileTypeFormatsStringBuilder = fileTypeFormatsStringBuilder;
            _dataEditDialogPresenter = dataEditDialogPresenter;
            _addressesQueue = addressesQueue;
            _recipientsAddressesViewModel = recipientsAddressesViewModel;
            _sendersAddressesViewModel = sendersAddressesViewModel;
            _rule = rule;
            _resourceProvider = resourceProvider;
        }

        /// <summary>
        /// The name and format conditions here target FileMasks and FormatIds, the rule's inclusion
        /// lists.
        /// </summary>
        public ConditionViewModel[] CreateInclusionConditionViewModels()
        {
            return new ConditionViewModel[]
            {
                CreateFileNameConditionViewModel(_resourceProvider.GetString_AvTransport_AttachmentFiltering_FileMaskCondition_InclusionDescription(), _rule.FileMasks),
                CreateFileTypeConditionViewModel(_resourceProvider.GetString_AvTransport_AttachmentFiltering_FileFormatCondition_InclusionDescription(), _rule.FormatIds),
                CreateFileSizeConditionViewModel(),
                CreateMacrosConditionViewModel(),
                CreatePasswordProtectedConditionViewModel(),
                CreateKeywordsConditionViewModel()
            };
        }

        /// <summary>
        /// The name and format conditions here target ExcludedFileMasks and ExcludedFormatIds, so
        /// the same builders edit separate lists of the rule.
        /// </summary>
        public ConditionViewModel[] CreateExclusionConditionViewModels()
        {
            return new ConditionViewModel[]
            {
                CreateFileNameConditionViewModel(_resourceProvider.GetString_AvTransport_AttachmentFiltering_FileMaskCondition_ExclusionDescription(), _rule.ExcludedFileMasks),
                CreateFileTypeConditionViewModel(_resourceProvider.GetString_AvTransport_AttachmentFiltering_FileFormatCondition_ExclusionDescription(), _rule.ExcludedFormatIds),
                CreateSendersConditionViewModel(),
                CreateRecipientsConditionViewModel()
            };
        }

        /// <summary>
        /// The view model gets whatever fileMasks.List returns, while the enabled flag is read and
        /// written on fileMasks through the lambdas each time.
        /// </summary>
        private FileNameConditionViewModel CreateFileNameConditionViewModel(string description, IAttachmentFilteringFileMasks fileMasks)
        {
            return new FileNameConditionViewModel(description,
                _resourceProvider.GetString_AvTransport_AttachmentFiltering_FileMaskCondition_MenuTitle(),
                fileMasks.List,
                _fileMasksEditor,
                value => fileMasks.Enabled = value,
                () => fileMasks.Enabled);
        }

        /// <summary>
        /// Unlike the others, size gets no setter and getter pair; it works on the rule's BySize
        /// settings object, including its enabled flag.
        /// </summary>
        private FileSizeConditionViewModel CreateFileSizeConditionViewModel()
        {
            return new FileSizeConditionViewModel(
                _resourceProvider.GetString_AvTransport_AttachmentFiltering_FileSizeCondition_Description(),
                _resourceProvider.GetString_AvTransport_AttachmentFiltering_FileSizeCondition_MenuTitle(),
                _rule.BySize);
        }

        /// <summary>
        /// Same pattern as the file name builder, with the format dialog for editing and the string
        /// builder to turn format ids into display text.
        /// </summary>
        private FileFormatConditionViewModel CreateFileTypeConditionViewModel(string description, IAttachmentFilteringFormats formatIds)
        {
            return new FileFormatConditionViewModel(description,
                _resourceProvider.GetString_AvTransport_AttachmentFiltering_FileFormatCondition_MenuTitle(),
                formatIds.List,
                _fileFormatsChooseDialog,
                _fileTypeFormatsStringBuilder,
                value => formatIds.Enabled = value,
                () => formatIds.Enabled);
        }

        /// <summary>
        /// Built as RecipientsConditionViewModel but returned as its AddressesConditionViewModel
        /// base; it gets the data edit dialog presenter, the shared address queue, the recipients
        /// list view model and its caption.
        /// </summary>
        private AddressesConditionViewModel CreateRecipientsConditionViewModel()
        {
            return new RecipientsConditionViewModel(
                _resourceProvider.GetString_AvTransport_AttachmentFiltering_RecipientsCondition_Description(),
                _resourceProvider.GetString_AvTransport_AttachmentFiltering_RecipientsCondition_MenuTitle(),
                _rule.ExcludedRecipients.List,
                _dataEditDialogPresenter,
                _addressesQueue,
                _recipientsAddressesViewModel,
                _resourceProvider.GetString_AvTransport_AttachmentFiltering_RecipientsCondition_Caption(),
                value => _rule.ExcludedRecipients.Enabled = value,
                () => _rule.ExcludedRecipients.Enabled);
        }

        /// <summary>
        /// Mirror of the recipients builder, bound to ExcludedSenders and the senders list view
        /// model instead.
        /// </summary>
        private AddressesConditionViewModel CreateSendersConditionViewModel()
        {
            return new SendersConditionViewModel(
                _resourceProvider.GetString_AvTransport_AttachmentFiltering_SendersCondition_Description(),
                _resourceProvider.GetString_AvTransport_AttachmentFiltering_SendersCondition_MenuTitle(),
                _rule.ExcludedSenders.List,
                _dataEditDialogPresenter,
                _addressesQueue,
                _sendersAddressesViewModel,
                _resourceProvider.GetString_AvTransport_AttachmentFiltering_SendersCondition_Caption(),
                value => _rule.ExcludedSenders.Enabled = value,
                () => _rule.ExcludedSenders.Enabled);
        }

        /// <summary>
        /// Macros and password protection each receive only a setter and getter over a single
        /// boolean flag on the rule.
        /// </summary>
        private BooleanConditionViewModel CreateMacrosConditionViewModel()
        {
            return new MacrosConditionViewModel(
                _resourceProvider.GetString_AvTransport_AttachmentFiltering_MacrosCondition_Description(),
                _resourceProvider.GetString_AvTransport_AttachmentFiltering_MacrosCondition_MenuTitle(),
                value => _rule.DetectDocumentsWithMacros = value,
                () => _rule.DetectDocumentsWithMacros);
        }

        private BooleanConditionViewModel CreatePasswordProtectedConditionViewModel()
        {
            return new PasswordProtectedConditionViewModel(
                _resourceProvider.GetString_AvTransport_AttachmentFiltering_PasswordProtectedCondition_Description(),
                _resourceProvider.GetString_AvTransport_AttachmentFiltering_PasswordProtectedCondition_MenuTitle(),
                value => _rule.DetectPasswordProtected = value,
                () => _rule.DetectPasswordProtected);
        }

        /// <summary>
        /// Takes two setter and getter pairs: the first toggles Keywords.Enabled, the second
        /// AddSpamConfidenceLevelHeader; the rule's Keywords object and the keywords editor are
        /// passed as well.
        /// </summary>
        private KeywordsConditionViewModel CreateKeywordsConditionViewModel()
        {
            return new KeywordsConditionViewModel(
                _resourceProvider.GetString_AvTransport_AttachmentFiltering_KeywordsCondition_Description(),
                _resourceProvider.GetString_AvTransport_AttachmentFiltering_KeywordsCondition_MenuTitle(),
                _rule.Keywords,
                _keywordsEditor,
                value => _rule.Keywords.Enabled = value,
                () => _rule.Keywords.Enabled,
                value => _rule.AddSpamConfidenceLevelHeader = value,
                () => _rule.AddSpamConfidenceLevelHeader);
        }
    }
}
