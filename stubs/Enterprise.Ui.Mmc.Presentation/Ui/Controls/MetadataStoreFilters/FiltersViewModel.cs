// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.Controls.MetadataStoreFilters): the filter panel of a metadata store view; it keeps its filters through a serializer.
using System;
using System.Collections.Generic;
using System.Linq;
using Enterprise.Backup.MetadataStore.MetadataFiltering;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Enterprise.Ui.Mmc.Presentation.Controls.MetadataStoreFilters
{
    public sealed class FiltersSerializingItem
    {
        public FiltersSerializingItem(FilterExpressionDescriptor descriptor, FilterExpressionViewModelBase viewModel)
        {
            ViewModel = viewModel;
        }

        public FilterExpressionViewModelBase ViewModel { get; private set; }
    }

    public interface IFiltersSerializer
    {
        void Serialize(IEnumerable<FiltersSerializingItem> filters);

        IEnumerable<FiltersSerializingItem> Deserialize();
    }

    public sealed class FiltersViewModel : ViewModelBase
    {
        private readonly IFilterExpressionFactory _factory;
        private readonly IFiltersSerializer _serializer;
        private readonly List<FiltersSerializingItem> _filters = new List<FiltersSerializingItem>();

        public FiltersViewModel(IFilterExpressionFactory factory, IFiltersSerializer serializer)
        {
            _factory = factory;
            _serializer = serializer;
            AppliedFilters = new FiltersSerializingItem[0];
        }

        public event Action<MetadataFilteringExpression> FiltersApplied = delegate { };

        public IEnumerable<FiltersSerializingItem> AppliedFilters { get; private set; }

        public FilterExpressionViewModelBase AddFilter(FilterExpressionDescriptor descriptor)
        {
            var viewModel = _factory.CreateFilterExpressionViewModel(descriptor);
            _filters.Add(new FiltersSerializingItem(descriptor, viewModel));
            return viewModel;
        }

        public void LoadFilters()
        {
            _filters.Clear();
            _filters.AddRange(_serializer.Deserialize());
            AppliedFilters = _filters.ToArray();
            InvokePropertyChanged(() => AppliedFilters);
        }

        public void ApplyFilters()
        {
            AppliedFilters = _filters.ToArray();
            InvokePropertyChanged(() => AppliedFilters);
            _serializer.Serialize(AppliedFilters);
            FiltersApplied(CreateFilteringExpression());
        }

        public MetadataFilteringExpression CreateFilteringExpression()
        {
            return AppliedFilters.Any()
                ? new ConjunctionExpression(AppliedFilters.Select(filter => filter.ViewModel.CreateFilteringExpression()).ToArray())
                : (MetadataFilteringExpression)new EverythingMatchExpression();
        }
    }
}
