// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.Validation): the validation errors a dialog shows.
namespace Enterprise.Ui.Mmc.Presentation.Validation
{
    public sealed class ValidationViewModel
    {
        public ValidationViewModel(bool showErrors)
        {
            ErrorString = string.Empty;
        }

        public string ErrorString { get; set; }
    }
}
