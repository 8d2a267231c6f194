// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.ViewModel): the page navigator of a paged list.
using System;
using Enterprise.Common.Localizing;

namespace Enterprise.Ui.Mmc.Presentation.ViewModel
{
    public enum PageNavigationType
    {
        SkipIt,
        NavigateToFirstPage,
        NavigateToFirstPageItem,
        NavigateToLastPage,
        NavigateToLastPageItem,
        NavigateToPreviousPage,
        NavigateToNextPage
    }

    public class PageNavigatorViewModel : HideableAndDisableableViewModel
    {
        private int _currentPage = 1;
        private int _itemCount;
        private int _actualPageSize = 1;

        public PageNavigatorViewModel(IResourceProvider resourceProvider)
        {
        }

        public event Action CurrentPageChanged = delegate { };

        public int ItemCount
        {
            get { return _itemCount; }
            set
            {
                _itemCount = value;
                OnPropertiesChanged();
            }
        }

        public int ActualPageSize
        {
            get { return _actualPageSize; }
            set
            {
                _actualPageSize = Math.Max(1, value);
                OnPropertiesChanged();
            }
        }

        public int PageCount
        {
            get { return Math.Max(1, (_itemCount + _actualPageSize - 1) / _actualPageSize); }
        }

        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                if (value == _currentPage)
                {
                    return;
                }
                _currentPage = value;
                OnPropertiesChanged();
                CurrentPageChanged();
            }
        }

        public void ProcessPageNavigationCommand(PageNavigationType navigation)
        {
            switch (navigation)
            {
                case PageNavigationType.NavigateToFirstPage:
                    CurrentPage = 1;
                    break;
                case PageNavigationType.NavigateToLastPage:
                    CurrentPage = PageCount;
                    break;
                case PageNavigationType.NavigateToPreviousPage:
                    CurrentPage = Math.Max(1, _currentPage - 1);
                    break;
                case PageNavigationType.NavigateToNextPage:
                    CurrentPage = Math.Min(PageCount, _currentPage + 1);
                    break;
            }
        }
    }
}
