/*
 * Provides one shared DataTemplateKey for SettingsPaneViewModel<IRenviliaDeploymentInformation>,
 * so XAML and code can look up that type's template.
 */
using System.Windows;

using Configuration.SecurityForExchange;

using Ui.Mmc.Implementation.Nodes.Settings.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Settings.View
{
    public static class SettingsPaneTemplate
    {
        public static readonly DataTemplateKey Key = new DataTemplateKey(typeof(SettingsPaneViewModel<IRenviliaDeploymentInformation>));
    }
}
