/*
 * Groups every dependency an antispam exclusions list view model needs into one immutable bundle.
 * Blacklist and whitelist views share it through their generic type arguments. The constructor
 * copies each argument into a get-only property, and nothing changes afterwards. Consumers read
 * the services they need, such as the resource and format providers, the dialog presenter, the
 * file path requesters, import and export performers and the modifier factory.
 */
using System;
using System.ComponentModel;
using Configuration.SecurityForExchange.Antispam.Engine;
using Common.Configuration.BigListStorage;
using Enterprise.Common;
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
    /// <summary>
    /// The second type parameter must derive from ExclusionsItemEditDialogViewModel over the same
    /// item type. The edit dialog and the list therefore always work on one item kind.
    /// </summary>
    public class AntispamExclusionsViewModelArguments<TAntispamExclusionsItem, TExclusionsItemSettingsViewModel>
        where TAntispamExclusionsItem : class, IAntispamExclusionsItem
        where TExclusionsItemSettingsViewModel : ExclusionsItemEditDialogViewModel<TAntispamExclusionsItem>
    {
        /// <summary>
        /// No argument is checked, so a null passed here is stored as is and surfaces only when a
        /// consumer uses that property.
        /// </summary>
        public AntispamExclusionsViewModelArguments(ColumnDefinition[] columnDefinitions,
                                                    SortDescription sortDescription,
                                                    IResourceProvider resourceProvider,
                                                    IFormatProvider formatProvider,
                                                    IConfirmationRequester confirmationRequester,
                                                    TrackableAsyncOperationPerformer trackableAsyncOperationPerformer,
                                                    ICurrentTimeProvider currentTimeProvider,
                                                    string actingUserDisplayName,
                                                    IObjectCreator objectCreator,
                                                    ISettingsDialogPresenter exclusionsSettingsDialogPresenter,
                                                    IConfigurationManager configurationManager,
                                                    IUiJobExecuter uiJobExecuter,
                                                    IFilePathRequester importingFilePathProvider,
                                                    IFilePathRequester exportingFilePathProvider,
                                                    ISettingsToFileWriter exportPerformer,
                                                    Func<IBigListSubsetModifier<TAntispamExclusionsItem>> getAntispamExclusionsModifier,
                                                    IBlockingQueue<EditingViewModel<TExclusionsItemSettingsViewModel>> exclusionsItemEditStartedEvents,
                                                    IItemsListImportPerformer<TAntispamExclusionsItem> importPerformer)
        {
            // The assignment order differs from the parameter order. Only the one-to-one mapping
            // matters, because each property is assigned exactly once.
            ConfigurationManager = configurationManager;
            UiJobExecuter = uiJobExecuter;
            ImportingFilePathProvider = importingFilePathProvider;
            ExportingFilePathProvider = exportingFilePathProvider;
            ExportPerformer = exportPerformer;
            GetAntispamExclusionsModifier = getAntispamExclusionsModifier;
            ExclusionsItemEditStartedEvents = exclusionsItemEditStartedEvents;
            ImportPerformer = importPerformer;
            ColumnDefinitions = columnDefinitions;
            SortDescription = sortDescription;
            ResourceProvider = resourceProvider;
            FormatProvider = formatProvider;
            ConfirmationRequester = confirmationRequester;
            TrackableAsyncOperationPerformer = trackableAsyncOperationPerformer;
            CurrentTimeProvider = currentTimeProvider;
            ActingUserDisplayName = actingUserDisplayName;
            ObjectCreator = objectCreator;
            ExclusionsSettingsDialogPresenter = exclusionsSettingsDialogPresenter;
        }

        /// <summary>
        /// Only the property is read-only. The array it returns is the one passed in, so any holder
        /// can still change its elements.
        /// </summary>
        public ColumnDefinition[] ColumnDefinitions
        {
            get;
        }

        /// <summary>
        /// SortDescription is a struct, so this property returns a copy of the value passed in.
        /// </summary>
        public SortDescription SortDescription
        {
            get;
        }

        public IResourceProvider ResourceProvider
        {
            get;
        }

        public IFormatProvider FormatProvider
        {
            get; 
        }

        public IConfirmationRequester ConfirmationRequester
        {
            get;
        }

        public TrackableAsyncOperationPerformer TrackableAsyncOperationPerformer
        {
            get;
        }

        public ICurrentTimeProvider CurrentTimeProvider
        {
            get;
        }

        public string ActingUserDisplayName
        {
            get;
        }

        public IObjectCreator ObjectCreator
        {
            get;
        }

        public ISettingsDialogPresenter ExclusionsSettingsDialogPresenter
        {
            get;
        }

        public IConfigurationManager ConfigurationManager
        {
            get;
        }

        public IUiJobExecuter UiJobExecuter
        {
            get;
        }

        /// <summary>
        /// Has the same type as ExportingFilePathProvider. Swapping the two constructor arguments
        /// compiles without error but would reverse import and export paths.
        /// </summary>
        public IFilePathRequester ImportingFilePathProvider
        {
            get;
        }

        public IFilePathRequester ExportingFilePathProvider
        {
            get;
        }

        public ISettingsToFileWriter ExportPerformer
        {
            get;
        }

        /// <summary>
        /// This is a factory rather than a modifier instance, so each consumer calls it when it
        /// needs a modifier. Whatever the delegate returns at that moment is what gets used.
        /// </summary>
        public Func<IBigListSubsetModifier<TAntispamExclusionsItem>> GetAntispamExclusionsModifier
        {
            get;
        }

        /// <summary>
        /// A blocking queue of editing view models that wrap the dialog view model. Its element
        /// type is fixed by the second type parameter.
        /// </summary>
        public IBlockingQueue<EditingViewModel<TExclusionsItemSettingsViewModel>> ExclusionsItemEditStartedEvents
        {
            get;
        }

        public IItemsListImportPerformer<TAntispamExclusionsItem> ImportPerformer
        {
            get;
        }
    }
}
