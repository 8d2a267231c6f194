/*
 * Builds the full set of grid columns for quarantined backup items, one per
 * QuarantineGridItemViewModel property, each with a caption read from the resource provider.
 * Column names come from property lambdas rather than string literals, so renaming a property
 * keeps them in step. Most columns use the same property name both for what is shown and for
 * sorting; the size column is the exception, showing FormattedSize but sorting by Size. Create
 * builds a new array on each call and reads the captions at that time.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Enterprise.Common.Helpers;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc.Presentation.AttachedBehaviour;
using Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel;

namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
    public sealed class BackupObjectsPermanentColumnSettingsFactory
    {
        private readonly IResourceProvider _resourceProvider;

        public BackupObjectsPermanentColumnSettingsFactory(IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        /// <summary>
        /// The array holds 18 columns in display order; TimeReceived is the only one marked always
        /// visible, Threat is the only one with sorting turned off, and Source is the only one
        /// given a cell template key.
        /// </summary>
        public IEnumerable<PermanentColumnSettings> Create()
        {
            return new[]
            {
                CreatePermanentColumnSettings(metadata => metadata.TimeReceived, ResourcesStringsResourceProviderHelper.GetString_Backup_TimeReceived(_resourceProvider), isAlwaysVisible: true),
                CreatePermanentColumnSettings(metadata => metadata.FromAddress, ResourcesStringsResourceProviderHelper.GetString_Backup_From(_resourceProvider)),
                CreatePermanentColumnSettings(metadata => metadata.ToAddresses, ResourcesStringsResourceProviderHelper.GetString_Backup_To(_resourceProvider)),
                CreatePermanentColumnSettings(metadata => metadata.CcAddresses, ResourcesStringsResourceProviderHelper.GetString_Backup_Cc(_resourceProvider)),
                CreatePermanentColumnSettings(metadata => metadata.Subject, ResourcesStringsResourceProviderHelper.GetString_Backup_Subject(_resourceProvider)),
                CreatePermanentColumnSettings(metadata => metadata.Source, ResourcesStringsResourceProviderHelper.GetString_Backup_Type(_resourceProvider), "SourceTemplate"),
                CreatePermanentColumnSettings(metadata => metadata.Verdict, ResourcesStringsResourceProviderHelper.GetString_Backup_Verdict(_resourceProvider)),
                CreatePermanentColumnSettings(metadata => metadata.TimeSent, ResourcesStringsResourceProviderHelper.GetString_Backup_TimeSent(_resourceProvider)),
                new PermanentColumnSettings(PropertyInfoExtractor<QuarantineGridItemViewModel>.GetName(metadata => metadata.FormattedSize), ResourcesStringsResourceProviderHelper.GetString_Backup_Size(_resourceProvider), true, false, PropertyInfoExtractor<QuarantineGridItemViewModel>.GetName(metadata => metadata.Size), null),
                CreatePermanentColumnSettings(metadata => metadata.ObjectName, ResourcesStringsResourceProviderHelper.GetString_Backup_ObjectName(_resourceProvider)),
                CreatePermanentColumnSettings(metadata => metadata.Threat, ResourcesStringsResourceProviderHelper.GetString_Backup_Threat(_resourceProvider), canUserSort: false, isAlwaysVisible: false),
                CreatePermanentColumnSettings(metadata => metadata.Path, ResourcesStringsResourceProviderHelper.GetString_Backup_Path(_resourceProvider)),
                CreatePermanentColumnSettings(metadata => metadata.Type, ResourcesStringsResourceProviderHelper.GetString_Backup_ObjectType(_resourceProvider)),
                CreatePermanentColumnSettings(metadata => metadata.ClusterName, ResourcesStringsResourceProviderHelper.GetString_Backup_ClusterName(_resourceProvider)),
                CreatePermanentColumnSettings(metadata => metadata.EngineDatabaseCreationTime, ResourcesStringsResourceProviderHelper.GetString_Backup_EngineDatabaseCreationTime(_resourceProvider)),
                CreatePermanentColumnSettings(metadata => metadata.MessageId, ResourcesStringsResourceProviderHelper.GetString_Backup_MessageId(_resourceProvider)),
                CreatePermanentColumnSettings(metadata => metadata.ServerHostName, ResourcesStringsResourceProviderHelper.GetString_Backup_ServerHostName(_resourceProvider)),
                CreatePermanentColumnSettings(metadata => metadata.SenderType, ResourcesStringsResourceProviderHelper.GetString_Backup_SenderTypeCaption(_resourceProvider))
            };
        }

        /// <summary>
        /// Only the property name taken from memberExpression is kept; it is passed twice, as the
        /// column's property and as its sort member, so sorting follows the displayed value.
        /// Defaults give a sortable column that the user may hide and no template key, which is
        /// passed on as null.
        /// </summary>
        private static PermanentColumnSettings CreatePermanentColumnSettings<TProperty>(
            Expression<Func<QuarantineGridItemViewModel, TProperty>> memberExpression,
             string columnCaption,
             string cellTemplateKey = null,
            bool canUserSort = true,
            bool isAlwaysVisible = false)
        {
            // For example, metadata => metadata.Subject yields the Subject property's name, which
            // fills both name positions in the settings built below.
            var propertyName = PropertyInfoExtractor<QuarantineGridItemViewModel>.GetName(memberExpression);

            return new PermanentColumnSettings(propertyName, columnCaption, canUserSort, isAlwaysVisible, propertyName, cellTemplateKey);
        }
    }
}
