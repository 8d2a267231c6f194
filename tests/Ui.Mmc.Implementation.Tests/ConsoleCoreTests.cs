/*
 * Drives the management console end to end through RunningConsole: each test starts simulated
 * servers, starts the console against them, then works its nodes, commands and message-box
 * answers. It checks the results in what reached the server, the console's own file configuration,
 * the message boxes or the log file. ConsoleConfiguration opens the configuration store under the
 * console's Home so a test can read or seed it, and ProfileCentralization pulls one view model out
 * of a node's Tag. One test checks the wrapper that turns directory and access exceptions into
 * readable messages, using a manager that throws on every call. Online help is checked by swapping
 * the static shell launcher for a recorder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Configuration.SecurityForExchange;
using Configuration.SecurityForExchange.Profiles;
using Enterprise.Common;
using Enterprise.Common.ActiveDirectory;
using Enterprise.Common.Localizing;
using Enterprise.Common.OnlineHelp;
using Enterprise.Configuration;
using Enterprise.Configuration.Persistence;
using Enterprise.Configuration.Storage;
using Enterprise.Configuration.Subsets.Subsets;
using Enterprise.Configuration.Subsets.Ui.Mmc.Presentation;
using Enterprise.Ui.Mmc.Presentation.ResultPane.ViewModel;
using Resources.Strings;
using Ui.Mmc.Implementation.Configuration;
using Ui.Mmc.Implementation.ViewModel;
using Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel;
using Xunit;

namespace Ui.Mmc.Implementation.Tests
{
    public class ConsoleCoreTests
    {
        /// <summary>
        /// Expected texts come from this invariant-culture provider, so the assertions pass only if
        /// the console resolves the same resource strings.
        /// </summary>
        private static readonly IResourceProvider ResourceProvider = new StringResourcesProviderFactory().CreateResourceProvider(CultureInfo.InvariantCulture);

        /// <summary>
        /// Each call builds a new manager over the console's Home folder with XML subset
        /// serialization and the default subsets. No instance is kept between calls, so a test can
        /// load after the console has written and read the stored state again.
        /// </summary>
        private static FileConfigurationManager ConsoleConfiguration(RunningConsole console)
        {
            var creator = new SubsetObjectCreator();
            return new FileConfigurationManager(console.Home, new XmlSubsetSerializerProvider(creator), DefaultSubsets.Create(creator));
        }

        private static ProfileCentralizationViewModel ProfileCentralization(Enterprise.Ui.Mmc.ResultPaneNode node)
        {
            // Tag must be an object array, or the cast throws. Single throws unless the array
            // holds exactly one ProfileCentralizationViewModel.
            return ((object[])node.Tag).OfType<ProfileCentralizationViewModel>().Single();
        }

        [Fact]
        public void ConnectingToAServerTestsItAndCachesItsDeploymentInformation()
        {
            using (var console = new RunningConsole())
            {
                console.StartServer("mail1", "Antispam", "AntivirusTransport");
                console.Start("mail1");

                // No message box means the connection test at start passed without asking the user
                // anything.
                Assert.Empty(console.MessageBoxes);
                // Single proves that exactly one server entry was cached for the one connection.
                var cached = ConsoleConfiguration(console).Load<IConnectedServerDetailsList>().ConnectedServers.Single();
                Assert.Equal("mail1", cached.Server);
                Assert.Equal(new[] { "Antispam", "AntivirusTransport" }, cached.DeploymentInformation.Components.Select(component => component.ComponentId));

                // Unloading the snap-in makes the second Start a fresh session. Single on the
                // reload proves that reconnecting updates the existing entry instead of adding
                // one, and its component list shrinks to Antispam alone.
                MmcConsole.MmcHost.Unload(console.SnapIn);
                console.StartServer("mail1", "Antispam");
                console.Start("mail1");
                cached = ConsoleConfiguration(console).Load<IConnectedServerDetailsList>().ConnectedServers.Single();
                Assert.Equal(new[] { "Antispam" }, cached.DeploymentInformation.Components.Select(component => component.ComponentId));
            }
        }

        [Fact]
        public void AnUnreachableServerIsAddedOnlyWhenTheUserAddsItAnyway()
        {
            // Answer supplies the reply to every message box. No declines adding a server that
            // could not be reached.
            using (var console = new RunningConsole { Answer = _ => DialogResult.No })
            {
                console.Start("offline");

                Assert.DoesNotContain(console.SnapIn.RootNode.Children, node => node.DisplayName == "offline");
                // Single requires exactly one box, whose text names the server and carries the
                // connection-failed text.
                var message = console.MessageBoxes.Single().Text;
                Assert.Contains("offline", message);
                Assert.Contains(ResourceProvider.GetString_AdminConsole_ConnectionFailedMessage(), message);
            }
            // A second console answers Yes, so the unreachable server becomes a node anyway.
            using (var console = new RunningConsole { Answer = _ => DialogResult.Yes })
            {
                console.Start("offline");

                Assert.Equal("offline", console.Node("offline").DisplayName);
            }
        }

        [Fact]
        public void APaneLoadsWhenShownReloadsOnRefreshAndSavesOnApply()
        {
            using (var console = new RunningConsole())
            {
                var server = console.StartServer("mail1");
                console.Start("mail1");

                // Showing the node loads the pane, which starts from the server's default Disabled
                // state.
                var node = console.Show("mail1");
                Assert.Equal(ProfileCentralizationState.Disabled, ProfileCentralization(node).ProfileEnvironment.State);

                var subset = server.GetSubset<IProfileCentralizationSubset>();
                subset.ProfileEnvironment = new ProfileCentralizationEnvironment { State = ProfileCentralizationState.Enabled };
                server.SetSubset(subset);
                // The server-side subset changed after the first load, so the Enabled check passes
                // only if Refresh really reloads instead of keeping the pane's copy.
                RunningConsole.Await(node.LoadCommand, node.Refresh);
                Assert.Equal(ProfileCentralizationState.Enabled, ProfileCentralization(node).ProfileEnvironment.State);

                // The deployment components are cleared on the server before Apply. The last
                // assertion then shows that saving writes back only the profile centralization
                // subset and not the deployment information read earlier.
                var deployment = server.GetSubset<IRenviliaDeploymentInformation>();
                deployment.Components.Clear();
                server.SetSubset(deployment);
                ProfileCentralization(node).ProfileCentralization.ProfileEnvironment = new ProfileCentralizationEnvironment { State = ProfileCentralizationState.Mixed };
                RunningConsole.Await(node.SaveCommand, node.Apply);
                Assert.Equal(ProfileCentralizationState.Mixed, server.GetSubset<IProfileCentralizationSubset>().ProfileEnvironment.State);
                Assert.Empty(server.GetSubset<IRenviliaDeploymentInformation>().Components);
            }
        }

        [Fact]
        public void AFailedLoadShowsAReadableErrorAndTheErrorPaneReloads()
        {
            using (var console = new RunningConsole())
            {
                console.StartServer("mail1");
                console.StartServer("av1", "Antivirus");
                console.Start("mail1", "av1");
                // av1's Reports node fails to load, and its error pane exposes the message as a
                // refreshing error.
                var reports = console.Show("av1", ResourceProvider.GetString_Nodes_Reports());
                Assert.Contains("Non of product components installed.", ((RefreshingErrorPaneViewModel)reports.ErrorPaneViewModel).Error.Message);
                var node = console.Show("mail1");

                // Stopping mail1 on the simulated network makes the next refresh fail with the
                // connection-failed text at the start of the message.
                SecurityForExchange.Servers.Network.Stop("mail1");
                RunningConsole.Await(node.LoadCommand, node.Refresh);
                var errorPane = (RefreshingErrorPaneViewModel)node.ErrorPaneViewModel;
                Assert.StartsWith(ResourceProvider.GetString_AdminConsole_ConnectionFailedMessage(), errorPane.Error.Message);

                // After the server comes back with one component, the error pane's ReloadCommand
                // loads the dashboard again, which then lists that single component.
                console.StartServer("mail1", "Antispam");
                RunningConsole.Await(node.LoadCommand, () => errorPane.ReloadCommand.Execute(null));
                Assert.Single(((DashboardViewModel)node.PaneViewModel).ProductComponents);
            }
        }

        [Fact]
        public void DirectoryErrorsBecomeReadableMessages()
        {
            // A directory access failure becomes the not-accessible message. A permissions failure
            // becomes the access-denied message, whether raised on Load or on Save.
            var wrapper = new ProvidingNiceErrorsConfigurationManagerWrapper(new FailingConfigurationManager(new ActiveDirectoryAccessException("LDAP error 81")), ResourceProvider);
            var notAccessible = Assert.Throws<ActiveDirectoryHumanReadableException>(() => wrapper.Load(typeof(IProfileCentralizationSubset)));
            Assert.Equal(ResourceProvider.GetString_Configuration_ActiveDirectoryIsNotAccessible(), notAccessible.Message);

            wrapper = new ProvidingNiceErrorsConfigurationManagerWrapper(new FailingConfigurationManager(new ActiveDirectoryPermissionsException("denied")), ResourceProvider);
            var denied = Assert.Throws<ActiveDirectoryHumanReadableException>(() => wrapper.Save(new object()));
            Assert.Equal(ResourceProvider.GetString_Error_OperationAccessDeniedMessage(), denied.Message);

            // Any other exception keeps its own message. Because xUnit's Assert.Throws matches the
            // exact type, this must be HumanReadableException itself and not the directory
            // subclass.
            wrapper = new ProvidingNiceErrorsConfigurationManagerWrapper(new FailingConfigurationManager(new UnauthorizedAccessException("no access")), ResourceProvider);
            Assert.Equal("no access", Assert.Throws<HumanReadableException>(() => wrapper.Load(typeof(IProfileCentralizationSubset))).Message);
        }

        [Fact]
        public void TheConsoleWritesItsLogOnlyWhenLoggingIsOn()
        {
            using (var console = new RunningConsole { Answer = _ => DialogResult.No })
            {
                console.Start("offline");
                MmcConsole.MmcHost.Unload(console.SnapIn);
                // Logging is off by default, so no console.log exists even after a failed
                // connection and an unload.
                Assert.False(File.Exists(Path.Combine(console.Home, "console.log")));
            }
            using (var console = new RunningConsole { Answer = _ => DialogResult.No })
            {
                // Logging is switched on in the console's stored configuration before Start, so
                // the console reads it at startup.
                ConsoleConfiguration(console).Modify<IMmcLoggerSubset>(subset => subset.Enabled = true);
                console.Start("offline");
                MmcConsole.MmcHost.Unload(console.SnapIn);
                var log = File.ReadAllText(Path.Combine(console.Home, "console.log"));
                Assert.Contains("net.tcp://offline/", log);
                // Regex.Matches counts occurrences: the single failed connection logs
                // EndpointNotFoundException exactly once.
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "EndpointNotFoundException"));
            }
        }

        [Fact]
        public void OnlineHelpOpensTheTopicInTheProductCulture()
        {
            string opened = null;
            // The static launcher is replaced by a recorder and restored in finally, so later
            // tests get the original even if ShowHelpTopic throws.
            var launch = WindowsShellLauncher.Launch;
            WindowsShellLauncher.Launch = target => opened = target;
            try
            {
                OnlineHelpPresenterFactory.CreateOnlineHelpPresenter(new CultureInfo("de-DE"), ResourceProvider).ShowHelpTopic("Profile_AddServersToProfileWizard");
            }
            finally
            {
                WindowsShellLauncher.Launch = launch;
            }
            // The target ends with the culture and then the topic. The presenter therefore uses
            // the culture passed to the factory, not the provider's invariant culture.
            Assert.EndsWith("/de-DE/Profile_AddServersToProfileWizard", opened);
        }

        /// <summary>
        /// Every Load and Save rethrows the exception given to the constructor, so the wrapper's
        /// translation can be tested without any store.
        /// </summary>
        private sealed class FailingConfigurationManager : IConfigurationManager
        {
            private readonly Exception _error;

            public FailingConfigurationManager(Exception error)
            {
                _error = error;
            }

            public object Load(Type subsetInterface)
            {
                throw _error;
            }

            public void Save(object subset)
            {
                throw _error;
            }
        }
    }
}
