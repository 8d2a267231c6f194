/*
 * Extends the shared exclusions argument bundle for the whitelist view. It adds an Active
 * Directory object picker and a directory entry factory, which only this view receives. Everything
 * else goes to the generic base, closed over whitelist items and the whitelist edit dialog view
 * model.
 */
using System;
using System.ComponentModel;
using Configuration.SecurityForExchange.Antispam.Engine;
using Common.Configuration.BigListStorage;
using Enterprise.Common;
using Enterprise.Common.ActiveDirectory;
using Enterprise.Common.Interop.Interfaces;
using Enterprise.Common.Localizing;
using Enterprise.Common.Threading;
using Enterprise.Configuration;
using Enterprise.Ui.Mmc.InputServices;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using Enterprise.Ui.Mmc.Presentation.AttachedBehaviour;
using Enterprise.Ui.Mmc.Presentation.Dialogs;
using Ui.Mmc.Implementation.Nodes.Protection.BlackAndWhiteListsImportExport;
using Ui.Mmc.Implementation.Nodes.Protection.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Protection.Model
{
    public sealed class AntispamWhitelistViewModelArguments : AntispamExclusionsViewModelArguments<IAntispamWhitelistItem, WhitelistItemEditDialogViewModel>
    {
        /// <summary>
        /// The parameter order does not follow the base constructor's. The base call moves the
        /// modifier factory from fifth place to sixteenth and swaps the import and export
        /// performers. The two file path requesters share a type, so only their order in the base
        /// call keeps import and export apart.
        /// </summary>
        public AntispamWhitelistViewModelArguments(ColumnDefinition[] columnDefinitions,
                                                   SortDescription sortDescription,
                                                   IResourceProvider resourceProvider,
                                                   IFormatProvider formatProvider,
                                                   Func<IBigListSubsetModifier<IAntispamWhitelistItem>> getAntispamWhitelistModifier,
                                                   IConfirmationRequester confirmationRequester, 
                                                   TrackableAsyncOperationPerformer trackableAsyncOperationPerformer, 
                                                   ICurrentTimeProvider currentTimeProvider,
                                                   string actingUserDisplayName,
                                                   IObjectCreator objectCreator,
                                                   ISettingsDialogPresenter whitelistSettingsDialogPresenter,
                                                   IAdObjectPicker adPicker,
                                                   IBlockingQueue<EditingViewModel<WhitelistItemEditDialogViewModel>> whitelistItemEditStartedEvents,
                                                   IConfigurationManager configurationManager,
                                                   IDirectoryEntryFactory directoryEntryFactory,
                                                   IUiJobExecuter uiJobExecuter, 
                                                   IFilePathRequester importingFilePathProvider, 
                                                   IFilePathRequester exportingFilePathProvider, 
                                                   IItemsListImportPerformer<IAntispamWhitelistItem> importPerformer,
                                                   ISettingsToFileWriter exportPerformer)
            : base(columnDefinitions, sortDescription, resourceProvider, formatProvider, confirmationRequester, trackableAsyncOperationPerformer, 
                   currentTimeProvider, actingUserDisplayName, objectCreator, whitelistSettingsDialogPresenter, configurationManager, uiJobExecuter, importingFilePathProvider, exportingFilePathProvider, 
                   exportPerformer, getAntispamWhitelistModifier, whitelistItemEditStartedEvents, importPerformer)
        {
            // The two extra dependencies are stored here rather than in the base, so they stay
            // available only to whitelist consumers.
            DirectoryEntryFactory = directoryEntryFactory;
            AdPicker = adPicker;
        }

        /// <summary>
        /// Set once in the constructor and never replaced. No null check is made on it.
        /// </summary>
        public IAdObjectPicker AdPicker
        {
            get;
        }

        /// <summary>
        /// Also set only in the constructor and stored without checks.
        /// </summary>
        public IDirectoryEntryFactory DirectoryEntryFactory
        {
            get;
        }
    }
}
