/*
 * Supplies default column layouts for the blacklist view's settings subset. It passes one template
 * per column to ColumnDefinitionsSubsetFactory, which fills the blank subset handed in by the
 * builder base. The columns and their order match the five permanent blacklist columns.
 */
using Configuration.SecurityForExchange.Antispam.Engine;
using Enterprise.Configuration;
using Enterprise.Configuration.DefaultValues;
using Enterprise.Ui.Mmc.Presentation.AttachedBehaviour;

namespace Ui.Mmc.Implementation.Nodes.Protection.Model
{
    public class AntispamBlacklistViewAspectSubsetDefaultValuesProvider : SubsetBuilderBase<IAntispamBlacklistViewAspectSubset>
    {
        private readonly ColumnDefinitionsSubsetFactory _subsetFactory;
        
        public AntispamBlacklistViewAspectSubsetDefaultValuesProvider(IObjectCreator objectCreator, ColumnDefinitionsSubsetFactory subsetFactory) : base(objectCreator)
        {
            _subsetFactory = subsetFactory;
        }

        /// <summary>
        /// Fills the blank instance in place rather than returning a new one, so the caller's
        /// object carries the defaults afterwards.
        /// </summary>
        protected override void BuildCore(IAntispamBlacklistViewAspectSubset blankInstance)
        {
            // Widths are 50 for address type, 115 each for value, modified time and modified-by,
            // and auto-size for comment. That gives 50 + 3 × 115 = 395 units of fixed width before
            // the comment column takes the remainder. Every template passes true in its third
            // argument.
            _subsetFactory.FillColumnDefinitionsSubset(blankInstance,
                new[]{
                         new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyNamesOf<IAntispamBlacklistItem>.AddressType,                  _subsetFactory.CreateDataGridLength(50), true),
                         new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyNamesOf<IAntispamBlacklistItem>.ItemValue,                     _subsetFactory.CreateDataGridLength(115), true),
                         new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyNamesOf<IAntispamBlacklistItem>.LastModifiedOnUtcFormatted,    _subsetFactory.CreateDataGridLength(115), true),
                         new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyNamesOf<IAntispamBlacklistItem>.LastModifiedBy,                _subsetFactory.CreateDataGridLength(115), true),
                         new ColumnDefinitionsSubsetFactory.ColumnTemplate(PropertyNamesOf<IAntispamBlacklistItem>.Comment,                      _subsetFactory.CreateAutoSizedDataGridLength(), true),
                     });
        }
    }
}
