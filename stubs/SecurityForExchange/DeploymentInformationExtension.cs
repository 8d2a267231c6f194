// Stand-in for the product's shared libraries (Configuration.SecurityForExchange): which components a server has installed.
using System;
using System.Linq;

namespace Configuration.SecurityForExchange
{
    public static class DeploymentInformationExtension
    {
        public static bool IsComponentInstalled(this IRenviliaDeploymentInformation deploymentInformation, string componentId)
        {
            return deploymentInformation.Components.Any(component => string.Equals(component.ComponentId, componentId, StringComparison.OrdinalIgnoreCase));
        }
    }
}
