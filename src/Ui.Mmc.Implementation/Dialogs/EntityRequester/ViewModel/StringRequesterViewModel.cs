/*
 * Holds the state of a single-string prompt: a fixed description and help topic, an editable
 * Value, and a validation result that rejects blank input.
 */
namespace Ui.Mmc.Implementation.Dialogs.EntityRequester.ViewModel
{
    using Enterprise.Common;
    using Enterprise.Configuration.Validation;
    using Enterprise.Ui.Mmc.Presentation.ViewModel;
    using Enterprise.Common.Localizing;

    public class StringRequesterViewModel : ViewModelBase
    {
        private readonly IResourceProvider _resourceProvider;

        public StringRequesterViewModel(string stringDescription, string helpTopic, IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;

            // Only the two texts are checked for null. The resource provider is stored as given
            // and is used only to build the error message.
            AdvancedGuard.CheckValuesNotNull(new { stringDescription, helpTopic });

            StringDescription = stringDescription;

            HelpTopic = helpTopic;
        }

        public override ValidationResult ValidationInformation
        {
            get
            {
                // Null and whitespace-only values both fail. For example, "   " trims to "" and
                // yields the localized must-be-set message, while "a " is valid.
                return string.IsNullOrEmpty((this.Value ?? string.Empty).Trim())
                           ? new ValidationResult(_resourceProvider.GetString_Common_ValueMustBeSet())
                           : ValidationResult.Valid;
            }
        }

        public string StringDescription { get; private set; }

        public string Value { get; set; }

        public string HelpTopic { get; private set; }
    }
}
