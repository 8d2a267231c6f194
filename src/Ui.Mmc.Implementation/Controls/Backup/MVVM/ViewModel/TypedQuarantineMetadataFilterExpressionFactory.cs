/*
 * Builds the set of filter choices for quarantine metadata, each linking a payload field and
 * display name to a factory for the matching filter-editor view model. The constructor registers
 * every choice in a dictionary keyed by descriptor. FilterDescriptors lists those keys, and
 * CreateFilterExpressionViewModel runs the stored factory for a chosen descriptor. Every factory
 * is wrapped so the new view model's FieldName matches its descriptor. Date fields get editors
 * using the current-time provider, text fields get text editors, and enum fields get enumeration
 * editors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BackupServices.ClientFacade;
using BackupServices.ClientFacade.QuarantineBackupMetadata;
using Enterprise.Common.Helpers;
using Enterprise.Common.Localizing;
using Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel.Filters;
using Enterprise.Ui.Mmc.Presentation.Controls.MetadataStoreFilters;
using Enterprise.Common.Utilities;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel
{
    public sealed class TypedQuarantineMetadataFilterExpressionFactory : IFilterExpressionFactory
    {
        public TypedQuarantineMetadataFilterExpressionFactory(IResourceProvider resourceProvider,
            Enterprise.Common.ICurrentTimeProvider currentTimeProvider)
        {
            // Built the same way as the object-type entry registered below, but only stored here,
            // not added to the dictionary.
            DefaultFilterDescriptor = CreateFilterDescriptor(Strings.Backup_ObjectType(resourceProvider),
                (QuarantineMetadataPayload payload) => payload.Type);

            Add(Strings.Backup_TimeSent(resourceProvider),
                (QuarantineMetadataPayload payload) => payload.TimeSent,
                () => new DateTimeFilterExpressionViewModel(currentTimeProvider));

            Add(Strings.Backup_Subject(resourceProvider),
                (QuarantineMetadataPayload payload) => payload.Subject,
                () => new TextFilterExpressionViewModel(resourceProvider, true));

            // The second argument combines the VerdictCodes values marked obsolete with eight
            // explicitly cast values. The list is rebuilt each time the factory runs.
            Add(Strings.Backup_Verdict(resourceProvider),
                (QuarantineMetadataPayload payload) => payload.Verdict,
                () =>
                    new EnumerationFilterExpressionViewModel(typeof(VerdictCodes),
                        new List<object>(EnumAttributeHelper.GetObsoleteValues<VerdictCodes>().Cast<object>())
                        {
                            (VerdictCodes)700000,
                            (VerdictCodes)0,
                            (VerdictCodes)(-1),
                            (VerdictCodes)5,
                            (VerdictCodes)500000,
                            (VerdictCodes)900000,
                            (VerdictCodes)1200000,
                            (VerdictCodes)(-10)
                        },
                        true));

            Add(Strings.Backup_From(resourceProvider),
                (QuarantineMetadataPayload payload) => payload.FromAddress,
                () => new TextFilterExpressionViewModel(resourceProvider, true));

            Add(Strings.Backup_To(resourceProvider),
                (QuarantineMetadataPayload payload) => payload.ToAddresses,
                () => new TextFilterExpressionViewModel(resourceProvider, true));

            Add(Strings.Backup_Cc(resourceProvider),
                (QuarantineMetadataPayload payload) => payload.CcAddresses,
                () => new TextFilterExpressionViewModel(resourceProvider, true));

            Add(Strings.Backup_ObjectType(resourceProvider),
                (QuarantineMetadataPayload payload) => payload.Type,
                () => new EnumerationFilterExpressionViewModel(typeof (MetadataType), true));

            Add(Strings.Backup_ObjectName(resourceProvider),
                (QuarantineMetadataPayload payload) => payload.ObjectName,
                () => new TextFilterExpressionViewModel(resourceProvider, true));

            // The field name is the literal "Virus" rather than one taken from a payload property
            // expression, so this entry bypasses the generic Add.
            Add(new FilterExpressionDescriptor("Virus", Strings.Backup_Threat(resourceProvider)),
                () => new TextFilterExpressionViewModel(resourceProvider, true));

            // Size gets an equality editor that shows the localized incorrect-number message for
            // input it rejects.
            Add(Strings.Backup_Filter_Size(resourceProvider), (QuarantineMetadataPayload payload) => payload.Size,
                () => new NumberEqualityFilterExpressionViewModel(Strings.Backup_IncorrectNumberValue(resourceProvider)));

            Add(Strings.Backup_Path(resourceProvider), (QuarantineMetadataPayload payload) => payload.Path,
                () => new TextFilterExpressionViewModel(resourceProvider, true));

            Add(Strings.Backup_TimeReceived(resourceProvider), (QuarantineMetadataPayload payload) => payload.TimeReceived,
                () => new DateTimeFilterExpressionViewModel(currentTimeProvider));

            Add(Strings.Backup_EngineDatabaseCreationTime(resourceProvider), (QuarantineMetadataPayload payload) => payload.EngineDatabaseCreationTime,
                () => new DateTimeFilterExpressionViewModel(currentTimeProvider));

            Add(Strings.Backup_ServerHostName(resourceProvider), (QuarantineMetadataPayload payload) => payload.ServerHostName, 
                () => new TextFilterExpressionViewModel(resourceProvider, true));

            Add(Strings.Backup_ClusterName(resourceProvider), (QuarantineMetadataPayload payload) => payload.ClusterName, 
                () => new TextFilterExpressionViewModel(resourceProvider, true));

            Add(Strings.Backup_Type(resourceProvider), (QuarantineMetadataPayload payload) => payload.Source,
                () => new EnumerationFilterExpressionViewModel(typeof (MetadataSource), true));

            Add(Strings.Backup_MessageId(resourceProvider), (QuarantineMetadataPayload payload) => payload.MessageId,
                () => new TextFilterExpressionViewModel(resourceProvider, true));

            Add(Strings.Backup_SenderTypeCaption(resourceProvider), (QuarantineMetadataPayload payload) => payload.SenderType,
                () => new EnumerationFilterExpressionViewModel(typeof (SenderType), true));
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so two registrations with equal descriptors
        /// fail in the constructor.
        /// </summary>
        private readonly Dictionary<FilterExpressionDescriptor, Func<FilterExpressionViewModelBase>> _dictionary =
            new Dictionary<FilterExpressionDescriptor, Func<FilterExpressionViewModelBase>>();

        public FilterExpressionDescriptor DefaultFilterDescriptor { get; }

        /// <summary>
        /// A new array on each access, so callers can't change the registered set through it.
        /// </summary>
        public FilterExpressionDescriptor[] FilterDescriptors => _dictionary.Keys.ToArray();

        public FilterExpressionViewModelBase CreateFilterExpressionViewModel(
            FilterExpressionDescriptor filterDescriptor)
        {
            // An unregistered descriptor throws KeyNotFoundException. Each call makes a new view
            // model, so editors are never shared.
            return _dictionary[filterDescriptor].Invoke();
        }

        private void Add<TProperty>(string expressionName,
            System.Linq.Expressions.Expression<Func<QuarantineMetadataPayload, TProperty>> fieldExtractor,
            Func<FilterExpressionViewModelBase> createModel)
        {
            // The expression is used only to derive the field name, not to read values here.
            Add(CreateFilterDescriptor(expressionName, fieldExtractor), createModel);
        }

        private static FilterExpressionDescriptor CreateFilterDescriptor<TProperty>(string expressionName,
            System.Linq.Expressions.Expression<Func<QuarantineMetadataPayload, TProperty>> fieldExtractor)
        {
            // The field name comes from the extractor expression through PropertyInfoExtractor,
            // and the localized text becomes the display name.
            return new FilterExpressionDescriptor(
                PropertyInfoExtractor<QuarantineMetadataPayload>.GetName(fieldExtractor), expressionName);
        }

        private void Add(FilterExpressionDescriptor filterDescriptor, Func<FilterExpressionViewModelBase> createModel)
        {
            // Wrapping the factory sets FieldName after creation, so the individual view-model
            // factories never have to set it themselves.
            _dictionary.Add(filterDescriptor, () =>
            {
                var viewModel = createModel();
                viewModel.FieldName = filterDescriptor.FieldName;
                return viewModel;
            });
        }
    }
}
