/*
 * Edits one DNS list entry, a weight plus a zone name, through two child view models bound to the
 * item's model. Zone validation is wrapped so that an empty zone reports no errors. CanBeAdded
 * still keeps an entry with an empty zone from being added.
 */
using System.ComponentModel;
using Enterprise.Common;
using Enterprise.Configuration.Subsets;
using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
    public sealed class DnsItemViewModel : ItemViewModel<IDnsListItem>
    {
        public DnsItemViewModel(ISubsetValidator validator)
        {
            AdvancedGuard.CheckValuesNotNull(new { validator });

            Weight = new SubsetRangedIntValueViewModel<IDnsListItem>(data => data.Weight);
            Zone = new SubsetStringItemViewModel<IDnsListItem>(data => data.Zone, new ValidatorWrapperWithEmptyValueResolution(validator));

            // Registering both children lets the base class treat their edits as changes to the
            // item data.
            RegisterChildViewModelThatChangeItemData(new INotifyPropertyChanged[] { Weight, Zone });
        }

        public SubsetRangedIntValueViewModel<IDnsListItem> Weight { get; }
        public SubsetStringItemViewModel<IDnsListItem> Zone { get; }
        /// <summary>
        /// An empty or null zone makes the item non-addable even though the wrapped validator
        /// reports nothing for it.
        /// </summary>
        public override bool CanBeAdded => !string.IsNullOrEmpty(Zone.Value);

        public override void Revalidate()
        {
            // Only the zone has a validator to rerun; Weight is a ranged value with none attached
            // here.
            Zone.Revalidate();
        }

        protected override void OnModelChanged()
        {
            // Children are rebound to the new model before the base handler runs.
            Weight.UpdatePropertySource(Model);
            Zone.UpdatePropertySource(Model);

            base.OnModelChanged();
        }

        private class ValidatorWrapperWithEmptyValueResolution : ISubsetValidator
        {
            private readonly ISubsetValidator _validator;
            public ValidatorWrapperWithEmptyValueResolution(ISubsetValidator validator)
            {
                _validator = validator;
            }

            /// <summary>
            /// A value that is not an IDnsListItem, or one with a null or empty Zone, gets an empty
            /// ValidationResults without the inner validator being called. Every other value is
            /// passed to the wrapped validator.
            /// </summary>
            public ValidationResults Validate(object value)
            {
                var subset = value as IDnsListItem;
                if ((subset == null) || string.IsNullOrEmpty(subset.Zone))
                    return new ValidationResults();
                return _validator.Validate(value);
            }
        }
    }
}
