// Stand-in for the maker's framework (Enterprise.Configuration.Subsets.Notifications): to whom a message is sent.
namespace Enterprise.Configuration.Subsets.Notifications
{
    public interface IEmailSendingSettings
    {
        bool SendToAdministrator { get; set; }
    }
}
