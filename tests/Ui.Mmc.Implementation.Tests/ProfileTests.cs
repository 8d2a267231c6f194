using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ClusterAwareness.Interfaces;
using Common.Dashboard;
using Enterprise.Common.Localizing;
using Resources.Strings;
using Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ServerList.ViewModel;
using Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ViewModel;
using Ui.Mmc.Implementation.Nodes.ProfileList.ViewModel;
using Xunit;

namespace Ui.Mmc.Implementation.Tests
{
    public class ProfileTests
    {
        private static readonly IResourceProvider ResourceProvider = new StringResourcesProviderFactory().CreateResourceProvider(System.Globalization.CultureInfo.InvariantCulture);

        private static RunningConsole StartConsoleWithDomain(bool isProductAdministrator = true)
        {
            var console = new RunningConsole();
            var domain = console.StartDomain();
            if (isProductAdministrator)
            {
                domain.ProductAdministrators.Add("admin");
            }
            return console;
        }

        private static ProfileListViewModel ProfileList(RunningConsole console)
        {
            return (ProfileListViewModel)console.Show("Profiles").PaneViewModel;
        }

        private static void Select(ProfileListViewModel list, string displayName)
        {
            list.Profiles.Single(profile => profile.DisplayName == displayName).IsSelected = true;
        }

        [Fact]
        public void TheProfileListShowsTheProfilesTheUserMaySeeAndFindsThemByServerName()
        {
            using (var console = StartConsoleWithDomain(false))
            {
                console.StartServer("mail1");
                console.StartServer("mail2");
                foreach (var profile in new[] { console.AddProfile("Sales", "mail1"), console.AddProfile("Support", "mail2") })
                {
                    console.Domain.ProfileAdministrators[profile.Name] = new System.Collections.Generic.HashSet<string> { "admin" };
                }
                console.AddProfile("Board", "mail1");
                console.Start();

                var list = ProfileList(console);
                Assert.Equal(new[] { "Sales", "Support" }, list.Profiles.Select(profile => profile.DisplayName));
                Assert.Equal(new[] { "mail1.domain.local" }, list.Profiles[0].MembersWithSearchQuery.Select(member => member.DisplayName));

                list.SearchString = "MAIL2";
                Assert.Equal(new[] { "Support" }, list.Profiles.Select(profile => profile.DisplayName));
            }
        }

        [Fact]
        public void DeletingAProfileAsksFirstAndRemovesItWithItsArtifacts()
        {
            using (var console = StartConsoleWithDomain())
            {
                console.StartServer("mail1");
                var full = console.AddProfile("Full", "mail1");
                console.AddProfile("Empty");
                console.Domain.ProfileArtifacts.Add(full.Name);
                console.Start();
                var list = ProfileList(console);

                console.Answer = _ => DialogResult.No;
                Select(list, "Empty");
                list.DeleteProfileCommand.Execute(null);
                Assert.Equal(ResourceProvider.GetString_Profiles_ConfirmProfileDeletion("Empty"), console.MessageBoxes.Last().Text);
                Assert.Equal(2, console.StoredProfiles.Length);

                console.Answer = _ => DialogResult.Yes;
                Select(list, "Full");
                list.DeleteProfileCommand.Execute(null);
                Assert.Equal(ResourceProvider.GetString_Profiles_ConfirmNotEmptyProfileDeletion("Full"), console.MessageBoxes.Last().Text);
                Assert.Equal(new[] { "Empty" }, console.StoredProfiles.Select(profile => profile.DisplayName));
                Assert.Empty(console.Domain.ProfileArtifacts);
                Assert.Equal(new[] { "Empty" }, console.Node("Profiles").Children.Select(node => node.DisplayName));
            }
        }

        [Fact]
        public void CreatingAProfileIsRefusedOnAnEdgeServer()
        {
            using (var console = new RunningConsole())
            {
                console.Start();
                var list = (ProfileListViewModel)console.Node("Profiles").PaneViewModel;

                Assert.True(list.IsEdge);
                Assert.False(list.AddProfileCommand.CanExecute(null));
                list.AddProfileCommand.Execute(null);
                Assert.Equal(ResourceProvider.GetString_Profiles_ProfileCannotBeCreatedOnEdge(), console.MessageBoxes.Single().Text);
            }
        }

        [Fact]
        public void RemovingAServerFromAProfileTakesItOutOfTheProfile()
        {
            using (var console = StartConsoleWithDomain())
            {
                console.StartServer("mail1");
                console.StartServer("mail2");
                console.AddProfile("Sales", "mail1", "mail2");
                console.Start();
                var servers = (ServerListViewModel)console.Show("Profiles", "Sales", "Servers").PaneViewModel;

                console.Answer = _ => DialogResult.Yes;
                var removeServer = servers.ToolbarButtons.Single(button => button.Image == ToolbarButtonImage.RemoveMember).Command;
                RunningConsole.Await(console.Node("Profiles", "Sales", "Servers").LoadCommand,
                    () => removeServer.Execute(servers.FilteredServersList.Single(server => server.Name == "mail1")));

                Assert.Equal(ResourceProvider.GetString_Profile_RemoveMemberFromProfileConfirmation("mail1"), console.MessageBoxes.Single().Text);
                Assert.Equal(new[] { "mail2" }, console.StoredProfiles.Single().Members.Select(member => member.ServerIdentity));
                Assert.Equal(new[] { "mail2" }, servers.FilteredServersList.Select(server => server.Name));
            }
        }

        [Fact]
        public void AProfilesServerListIsSearchedAndGoesToTheServerNode()
        {
            using (var console = StartConsoleWithDomain())
            {
                console.StartServer("mail1");
                console.StartServer("mail2");
                foreach (var member in new[] { "db1", "db2" })
                {
                    var dagMember = new SecurityForExchange.Servers.SecurityServer(member, global::Configuration.SecurityForExchange.DefaultSubsets.Create(new Enterprise.Configuration.Persistence.SubsetObjectCreator()), "AntivirusEws")
                    {
                        ClusterType = ClusterType.DatabaseAvailabilityGroup,
                        ClusterName = "dag1"
                    };
                    SecurityForExchange.Servers.Network.Start(dagMember);
                }
                console.StartServer("mail3");
                SecurityForExchange.Servers.Network.Stop("mail3");
                console.AddProfile("Sales", "mail1", "mail2.domain.local", "mail3", "dag1");
                console.Start("mail2");

                var servers = (ServerListViewModel)console.Show("Profiles", "Sales", "Servers").PaneViewModel;
                Assert.Equal(new[] { "dag1 (db1.domain.local, db2.domain.local)", "mail1", "mail2.domain.local", "mail3" }, servers.FilteredServersList.Select(server => server.DisplayName));
                RunningConsole.Await(console.Node("Profiles", "Sales", "Servers", "dag1").LoadCommand, () => servers.FilteredServersList.Single(server => server.Name == "dag1").GoToServer.Execute(null));
                Assert.Same(console.Node("Profiles", "Sales", "Servers", "dag1"), console.SnapIn.SelectedNode);
                servers.FilteredServersList.Single(server => server.Name == "mail3").GoToServer.Execute(null);
                Assert.Same(console.Node("mail3"), console.SnapIn.SelectedNode);
                var dagMembers = (DagMemberListViewModel)console.Show("Profiles", "Sales", "Servers", "dag1").PaneViewModel;
                Assert.Equal(new[] { "db1.domain.local", "db2.domain.local" }, dagMembers.FilteredServersList.Select(server => server.Name));

                servers.SearchString = "mail2";
                var mail2 = servers.FilteredServersList.Single();
                mail2.GoToServer.Execute(null);
                Assert.Same(console.Node("mail2"), console.SnapIn.SelectedNode);
                SecurityForExchange.Servers.Network.Stop("db1");
                SecurityForExchange.Servers.Network.Stop("db2");
            }
        }

        [Fact]
        public void TheProfileDashboardShowsEachMemberServersStateAndUnavailableOnes()
        {
            using (var console = StartConsoleWithDomain())
            {
                var hub = console.StartServer("hub1", "Antispam", "AntivirusTransport");
                hub.ProductVersion = "9.0.1001";
                hub.SetComponentState("Antispam", ProductComponentState.Disabled);
                hub.SetBases(new DatabaseUpdateStatus(DatabaseType.Antivirus, true, true, DateTime.UtcNow.AddDays(-10)));
                hub.SetBases(new DatabaseUpdateStatus(DatabaseType.Antispam, true, true, DateTime.UtcNow.AddHours(-1)));
                var mailbox = console.StartServer("mailbox1", "AntivirusEws");
                mailbox.ProductVersion = "9.0.2000";
                mailbox.SetBases(new DatabaseUpdateStatus(DatabaseType.Antivirus, true, true, DateTime.UtcNow.AddHours(-1)));
                console.StartServer("gone1");
                SecurityForExchange.Servers.Network.Stop("gone1");
                console.AddProfile("Sales", "hub1", "mailbox1", "gone1");
                console.Start();

                var states = ((ProfileViewModel)console.Show("Profiles", "Sales").PaneViewModel).ServerStatesListViewModel.ServerStateList;
                var gettingData = ResourceProvider.GetString_ProfileDashboard_GettingComponentData();
                Assert.True(SpinWait.SpinUntil(() => states.Count == 3 && states.All(state => state.UpdateComponentStateDescriptorProvider?.Description is string description && description != gettingData) && states.Count(state => state.ProductVersion != null) == 2, TimeSpan.FromSeconds(20)));

                Assert.Equal(new[] { "gone1.domain.local", "hub1.domain.local", "mailbox1.domain.local" }, states.Select(state => state.ServerName));
                Assert.Equal(ResourceProvider.GetString_ProfileDashboard_ServerIsUnavailable(), states[0].UpdateComponentStateDescriptorProvider.Description);
                Assert.Equal(ComponentState.Disabled, states[1].AntispamProtectionStateDescriptorProvider.ComponentState);
                Assert.Equal(ComponentState.Running, states[1].AntivirusProtectionStateDescriptorProvider.ComponentState);
                Assert.Equal(ResourceProvider.GetString_ProfileDashboard_BasesOutdated(), states[1].UpdateComponentStateDescriptorProvider.Description);
                Assert.Equal("9.0.1001", states[1].ProductVersion);
                Assert.Equal(ComponentState.WorksWithErrors, states[1].LicenseComponentStateDescriptorProvider.ComponentState);
                Assert.Equal(ComponentState.Undefined, states[2].AntispamProtectionStateDescriptorProvider.ComponentState);
                Assert.Equal(ComponentState.Running, states[2].AntivirusProtectionStateDescriptorProvider.ComponentState);
                Assert.Equal(ResourceProvider.GetString_ProfileDashboard_BasesAreUpToDate(), states[2].UpdateComponentStateDescriptorProvider.Description);
                Assert.Equal("9.0.2000", states[2].ProductVersion);
            }
        }
    }
}
