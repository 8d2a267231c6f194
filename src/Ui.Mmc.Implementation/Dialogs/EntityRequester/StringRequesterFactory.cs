/*
 * Builds string requester view models that share one description, help topic and resource
 * provider. Every requester using the same factory therefore shows the same prompt, and only the
 * starting value differs.
 */
namespace Ui.Mmc.Implementation.Dialogs.EntityRequester
{
    using Ui.Mmc.Implementation.Dialogs.EntityRequester.View;
    using Ui.Mmc.Implementation.Dialogs.EntityRequester.ViewModel;

    using Enterprise.Common.Localizing;
    using Enterprise.Ui.Mmc.Presentation;
    using Enterprise.Ui.Mmc.Presentation.Dialogs;

    public sealed class StringRequesterFactory
    {
        private readonly string _requestingStringDescription;

        private readonly string _helpTopic;

        private readonly IResourceProvider _resourceProvider;

        public StringRequesterFactory(string requestingStringDescription, string helpTopic, IResourceProvider resourceProvider)
        {
            _requestingStringDescription = requestingStringDescription;

            _helpTopic = helpTopic;

            _resourceProvider = resourceProvider;
        }

        public StringRequesterViewModel CreateViewModel(string currentValue)
        {
            // A null current value becomes an empty string, so Value always starts as a string.
            // Empty or blank input still fails validation.
            return new StringRequesterViewModel(_requestingStringDescription, _helpTopic, _resourceProvider) { Value = currentValue ?? string.Empty };
        }
    }
}
