/*
 * Supplies the default column layout for the backup view. BuildCore fills the blank subset
 * instance it is given through ColumnDefinitionsSubsetFactory, using one template per grid column.
 * Each template names a QuarantineGridItemViewModel property taken from a lambda, which is the
 * same way BackupObjectsPermanentColumnSettingsFactory gets its names, so both produce identical
 * strings for the same property. The size template names FormattedSize, which matches the
 * displayed property of that factory's size column rather than its Size sort member. The order
 * here differs from that factory's: TimeReceived is seventh here but first there.
 */
using System.Linq.Expressions;
using Configuration.SecurityForExchange.Backup;
using Enterprise.Common.Helpers;
using Enterprise.Configuration;
using Enterprise.Configuration.DefaultValues;
using Enterprise.Ui.Mmc.Presentation.AttachedBehaviour;
using Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel;

namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
    public sealed class BackupViewAspectSubsetDefaultValuesProvider : SubsetBuilderBase<IBackupViewAspectSubset>
    {
        private readonly ColumnDefinitionsSubsetFactory _subsetFactory;

        public BackupViewAspectSubsetDefaultValuesProvider(
            IObjectCreator objectCreator,
             ColumnDefinitionsSubsetFactory subsetFactory)
            : base(objectCreator)
        {
            _subsetFactory = subsetFactory;
        }

        protected override void BuildCore(IBackupViewAspectSubset blankInstance)
        {
            // One length object is created and shared by all 18 templates, so changing 115 changes
            // every default width at once.
            var largeColumnWidth = _subsetFactory.CreateDataGridLength(115);
            // The boolean flag is true only for FromAddress, ToAddresses, Subject, Verdict and
            // TimeReceived, and false for the other thirteen columns; this array order is what
            // FillColumnDefinitionsSubset receives.
            _subsetFactory.FillColumnDefinitionsSubset(blankInstance,
                new[]
                {
                    new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyInfoExtractor<QuarantineGridItemViewModel>.GetName(metadata => metadata.FromAddress), largeColumnWidth, true),
                    new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyInfoExtractor<QuarantineGridItemViewModel>.GetName(metadata => metadata.ToAddresses), largeColumnWidth, true),
                    new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyInfoExtractor<QuarantineGridItemViewModel>.GetName(metadata => metadata.CcAddresses), largeColumnWidth, false),
                    new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyInfoExtractor<QuarantineGridItemViewModel>.GetName(metadata => metadata.Subject), largeColumnWidth, true),
                    new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyInfoExtractor<QuarantineGridItemViewModel>.GetName(metadata => metadata.Source), largeColumnWidth, false),
                    new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyInfoExtractor<QuarantineGridItemViewModel>.GetName(metadata => metadata.Verdict), largeColumnWidth, true),
                    new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyInfoExtractor<QuarantineGridItemViewModel>.GetName(metadata => metadata.TimeReceived), largeColumnWidth, true),
                    new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyInfoExtractor<QuarantineGridItemViewModel>.GetName(metadata => metadata.TimeSent), largeColumnWidth, false),
                    new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyInfoExtractor<QuarantineGridItemViewModel>.GetName(metadata => metadata.FormattedSize), largeColumnWidth, false),
                    new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyInfoExtractor<QuarantineGridItemViewModel>.GetName(metadata => metadata.Threat), largeColumnWidth, false),
                    new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyInfoExtractor<QuarantineGridItemViewModel>.GetName(metadata => metadata.Path), largeColumnWidth, false),
                    new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyInfoExtractor<QuarantineGridItemViewModel>.GetName(metadata => metadata.Type), largeColumnWidth, false),
                    new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyInfoExtractor<QuarantineGridItemViewModel>.GetName(metadata => metadata.EngineDatabaseCreationTime), largeColumnWidth, false),
                    new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyInfoExtractor<QuarantineGridItemViewModel>.GetName(metadata => metadata.MessageId), largeColumnWidth, false),
                    new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyInfoExtractor<QuarantineGridItemViewModel>.GetName(metadata => metadata.ObjectName), largeColumnWidth, false),
                    new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyInfoExtractor<QuarantineGridItemViewModel>.GetName(metadata => metadata.ServerHostName), largeColumnWidth, false),
                    new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyInfoExtractor<QuarantineGridItemViewModel>.GetName(metadata => metadata.ClusterName), largeColumnWidth, false),
                    new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyInfoExtractor<QuarantineGridItemViewModel>.GetName(metadata => metadata.SenderType), largeColumnWidth, false),
                });
        }
    }
}
