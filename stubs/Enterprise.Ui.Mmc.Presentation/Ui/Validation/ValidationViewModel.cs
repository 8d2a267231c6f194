// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.Validation): the error text a view shows for its inputs.
namespace Enterprise.Ui.Mmc.Presentation.Validation
{
    public sealed class ValidationViewModel
    {
        public ValidationViewModel(bool isEnabled)
        {
            IsEnabled = isEnabled;
        }

        public bool IsEnabled { get; private set; }

        public string ErrorString { get; set; }
    }
}
