/*
 * Supplies default column layouts for the whitelist view's settings subset.
 * ColumnDefinitionsSubsetFactory fills the blank subset from one template per column. The column
 * set and order match the seven permanent whitelist columns, so the layout and the permanent
 * settings describe the same columns.
 */
using Configuration.SecurityForExchange.Antispam.Engine;
using Enterprise.Configuration;
using Enterprise.Configuration.DefaultValues;
using Enterprise.Ui.Mmc.Presentation.AttachedBehaviour;

namespace Ui.Mmc.Implementation.Nodes.Protection.Model
{
    public class AntispamWhitelistViewAspectSubsetDefaultValuesProvider : SubsetBuilderBase<IAntispamWhitelistViewAspectSubset>
    {
        private readonly ColumnDefinitionsSubsetFactory _subsetFactory;

        public AntispamWhitelistViewAspectSubsetDefaultValuesProvider(IObjectCreator objectCreator, ColumnDefinitionsSubsetFactory subsetFactory) : base(objectCreator)
        {
            _subsetFactory = subsetFactory;
        }

        /// <summary>
        /// Writes into the blank instance supplied by the builder base instead of creating a new
        /// subset.
        /// </summary>
        protected override void BuildCore(IAntispamWhitelistViewAspectSubset blankInstance)
        {
            // Widths are 50 for address type, 115 for value, sender-or-receiver, modified time and
            // modified-by, 200 for mass-mail-only, and auto-size for comment. That is 50 + 4 × 115
            // + 200 = 710 units of fixed width before the comment column fills the rest. Every
            // template passes true in its third argument.
            _subsetFactory.FillColumnDefinitionsSubset(blankInstance,
                new[]{
                         new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyNamesOf<IAntispamWhitelistItem>.AddressType,                  _subsetFactory.CreateDataGridLength(50), true),
                         new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyNamesOf<IAntispamWhitelistItem>.ItemValue,                     _subsetFactory.CreateDataGridLength(115), true),
                         new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyNamesOf<IAntispamWhitelistItem>.SenderOrReceiver,              _subsetFactory.CreateDataGridLength(115), true),
                         new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyNamesOf<IAntispamWhitelistItem>.IsMassMailExclusionOnly,        _subsetFactory.CreateDataGridLength(200), true),
                         new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyNamesOf<IAntispamWhitelistItem>.LastModifiedOnUtcFormatted,    _subsetFactory.CreateDataGridLength(115), true),
                         new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyNamesOf<IAntispamWhitelistItem>.LastModifiedBy,                _subsetFactory.CreateDataGridLength(115), true),
                         new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyNamesOf<IAntispamWhitelistItem>.Comment,                      _subsetFactory.CreateAutoSizedDataGridLength(), true),
                     });
        }
    }
}
