// Stand-in for the maker's framework (Enterprise.Configuration.Subsets.*): subset declarations of the framework.
using System.Collections.Generic;

namespace Enterprise.Configuration.Subsets.DeploymentInformation
{
    public interface IComponentInformation
    {
        string ComponentId { get; set; }
    }

    public interface IDeploymentInformation
    {
        ICollection<IComponentInformation> Components { get; }
    }
}

namespace Enterprise.Configuration.Subsets.Subsets
{
    using Enterprise.Configuration.Subsets.DeploymentInformation;

    public interface IConnectedServerDetails
    {
        string Server { get; set; }

        IDeploymentInformation DeploymentInformation { get; set; }
    }

    public interface IConnectedServerDetailsList
    {
        IList<IConnectedServerDetails> ConnectedServers { get; }
    }
}

namespace Enterprise.Configuration.Subsets.Ui.Mmc.Presentation
{
    public interface IMmcLoggerSubset
    {
        bool Enabled { get; set; }
    }
}

namespace Enterprise.Configuration.Subsets.EmailSendingSettings
{
    public interface IExchangeWebServicesSettings
    {
        string WebServiceAddress { get; set; }
    }
}

namespace Enterprise.Configuration.Subsets
{
    using System.Collections.Generic;

    public interface IEntityList<T>
    {
        IList<T> List { get; }
    }

    public interface IEntityListSettings<T> : IEntityList<T>
    {
        bool Enabled { get; set; }
    }
}

namespace Enterprise.Configuration.Subsets.Miscellaneous
{
    public interface IFileMask
    {
        string Item { get; set; }
    }
}
