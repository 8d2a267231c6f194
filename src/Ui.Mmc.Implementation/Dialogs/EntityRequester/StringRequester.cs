/*
 * Asks the user for one string through a dialog. The three overrides supply what
 * DialogBasedRequesterBase needs: a new StringRequesterView for the view, a view model built by
 * the injected factory, and the final answer read from that view model.
 */
namespace Ui.Mmc.Implementation.Dialogs.EntityRequester
{
    using System.Windows;

    using Ui.Mmc.Implementation.Dialogs.EntityRequester.View;
    using Ui.Mmc.Implementation.Dialogs.EntityRequester.ViewModel;

    using Enterprise.Common;
    using Enterprise.Ui.Mmc.Presentation;
    using Enterprise.Ui.Mmc.Presentation.Dialogs;
    using Enterprise.Ui.Mmc.Presentation.ViewModel;

    public class StringRequester : DialogBasedRequesterBase<string, StringRequesterViewModel>
    {
        private readonly StringRequesterFactory _stringRequesterFactory;

        public StringRequester(string dialogCaption, IDataEditDialogPresenter dataEditDialogPresenter, StringRequesterFactory stringRequesterFactory)
            : base(dialogCaption, dataEditDialogPresenter)
        {
            _stringRequesterFactory = stringRequesterFactory;
        }

        protected override FrameworkElement CreateView()
        {
            return new StringRequesterView();
        }

        /// <summary>
        /// A null proposal is allowed, because the factory turns it into an empty Value.
        /// </summary>
        protected override StringRequesterViewModel CreateViewModel([NullIsOk] string proposedEntityObject = null)
        {
            return _stringRequesterFactory.CreateViewModel(proposedEntityObject);
        }

        /// <summary>
        /// Trimming turns "  name " into "name". This matches the view model's validation, which
        /// also trims before testing for empty.
        /// </summary>
        protected override string GetSuccessResult(StringRequesterViewModel viewModel)
        {
            return viewModel.Value.Trim();
        }
    }
}
