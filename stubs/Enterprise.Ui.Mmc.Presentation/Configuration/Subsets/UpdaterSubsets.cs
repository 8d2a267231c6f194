// Stand-in for the maker's framework (Enterprise.Configuration.Subsets.Updates, .DeploymentInformation): bases-update settings and status, and the product's installation on a server.
using System;

namespace Enterprise.Configuration.Subsets.Updates
{
    public interface IUpdaterTaskSettings
    {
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
