// Stand-in for the maker's framework (Enterprise.Configuration.Subsets.Updates, .DeploymentInformation): bases-update settings and status, and the product's installation on a server; the update source is a full folder path.
using System;

namespace Enterprise.Configuration.Subsets.Updates
{
    public interface IUpdaterTaskSettings
    {
        [Microsoft.Practices.EnterpriseLibrary.Validation.Validators.RegexValidator(@"^([A-Za-z]:\\|\\\\[^\\/]+\\|/)[^<>""|?*]*$", MessageTemplate = "The update source is not a full folder path.")]
        string UpdateSourceFolder { get; set; }

        bool IsScheduleEnabled { get; set; }
    }

    public interface IUpdateStatusSubset
    {
        bool IsUpdateRunning { get; set; }

        Enterprise.Common.Updater.UpdateResultCode? LastUpdateResultCode { get; set; }

        DateTime? DateOfLastUpdate { get; set; }

        DateTime? BasesIssueDate { get; set; }
    }
}

namespace Enterprise.Configuration.Subsets.DeploymentInformation
{
    public interface IServerInformationSubset
    {
        string Version { get; set; }

        string InstallationPath { get; set; }
    }
}
