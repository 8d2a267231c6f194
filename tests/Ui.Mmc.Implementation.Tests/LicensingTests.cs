/*
 * Drives the licensing pane of a running console against one server, mail1, and checks what the
 * pane shows, allows and refuses. StartConsole, ManageByProfile and WaitFor are shared helpers
 * that the notifications and settings tests also call. Each test makes any domain, server or
 * profile changes first, then calls Start and opens a node by its path. It then works the view
 * models through commands and dialog answerers and reads the outcome from message boxes, key
 * statuses and saved subsets.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Configuration.SecurityForExchange.ExchangeServer;
using Configuration.SecurityForExchange.Profiles;
using Enterprise.Common.Licensing;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.Persistence;
using Enterprise.Eka.Interfaces.Licensing;
using Enterprise.Ui.Mmc.Presentation.Controls.Licensing.ViewModel;
using Enterprise.Ui.Mmc.Presentation.Navigation.ViewModel;
using Resources.Strings;
using SecurityForExchange.Servers;
using Ui.Mmc.Implementation.Nodes.Licensing.ViewModel;
using Xunit;

namespace Ui.Mmc.Implementation.Tests
{
    public class LicensingTests
    {
        /// <summary>
        /// Expected texts are read from this invariant-culture provider rather than written as
        /// literals, so the asserts follow the resource strings.
        /// </summary>
        private static readonly IResourceProvider ResourceProvider = new StringResourcesProviderFactory().CreateResourceProvider(System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>
        /// Localized text of the Rejected status code, looked up once; tests compare message boxes
        /// and wizard errors with it to recognise a refusal by the licensing service.
        /// </summary>
        private static readonly string Refusal = new LicenseOperationStatusCodeEnumLocalizer().GetLocalizedValuesDictionary(ResourceProvider)[LicenseOperationStatusCode.Rejected];

        /// <summary>
        /// Returns a console whose domain lists "admin" as a product administrator and which has
        /// one server, mail1, handed back through server. The console is not yet started, so
        /// callers can still change the domain, the server or the profiles before calling Start.
        /// </summary>
        internal static RunningConsole StartConsole(out SecurityServer server)
        {
            var console = new RunningConsole();
            console.StartDomain().ProductAdministrators.Add("admin");
            server = console.StartServer("mail1");
            return console;
        }

        /// <summary>
        /// Reads the server's profile centralization subset, replaces its environment with one that
        /// is already used as a service and owned by the named profile, and writes it back. Tests
        /// call it before Start and then find the server's nodes locked.
        /// </summary>
        internal static void ManageByProfile(SecurityServer server, string profileName)
        {
            var subset = server.GetSubset<IProfileCentralizationSubset>();
            subset.ProfileEnvironment = new ProfileCentralizationEnvironment { State = ProfileCentralizationState.AlreadyUsedAsService, OwningProfile = profileName };
            server.SetSubset(subset);
        }

        /// <summary>
        /// Polls every 20 ms and fails the test once 20 seconds have passed, which is roughly a
        /// thousand polls at most; used for results that arrive after the triggering call has
        /// returned.
        /// </summary>
        internal static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(20), "the condition was not reached");
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Appends "Licensing" to the node path, so ("mail1") opens mail1/Licensing and
        /// ("Profiles", "Sales") opens the profile's pane; the cast expects that node's pane to be
        /// a LicensingPaneViewModel.
        /// </summary>
        private static LicensingPaneViewModel ShowLicensing(RunningConsole console, params string[] path)
        {
            return (LicensingPaneViewModel)console.Show(path.Concat(new[] { "Licensing" }).ToArray()).PaneViewModel;
        }

        [Fact]
        public void TheLicensingPaneShowsThatTheServerHasNoLicense()
        {
            SecurityServer server;
            using (var console = StartConsole(out server))
            {
                // A server without any license has no base license, and both keys report Error,
                // with the not-available reason as the status text.
                console.Start("mail1");

                var licenses = ShowLicensing(console, "mail1").Licenses;
                var activationKey = licenses.SubscriptionLicenseViewModel.ActivationKeyViewModel;
                Assert.False(licenses.IsBaseLicenseExist);
                Assert.Equal(KeyStatus.Error, activationKey.Status);
                Assert.Equal(KeyStatus.Error, licenses.BaseLicenses.ActiveLicense.Status);
                Assert.Equal(new InvalidityReasonEnumLocalizer().GetLocalizedValuesDictionary(ResourceProvider)[InvalidityReason.FeatureIsNotAvailable], activationKey.StatusText);

                // Without an owning profile, the navigate command leaves the selected node where
                // it was.
                var selected = console.SnapIn.SelectedNode;
                activationKey.NavigateToProfileDashboard.Execute(null);
                Assert.Same(selected, console.SnapIn.SelectedNode);

                // Every message box is answered No, so the delete is declined at its confirmation
                // question; the test checks that question was the last box shown.
                console.Answer = _ => DialogResult.No;
                ((LicensingViewModel)licenses.BaseLicenses).AdditionalLicense.DeleteCommand.Execute(null);
                Assert.Equal(ResourceProvider.GetString_Licensing_DeleteAdditionalKeyQuestion(), console.MessageBoxes.Last().Text);
            }
        }

        [Fact]
        public void AnActivationCodeIsCheckedForItsFormatThenRefusedByTheLicensingServiceAndAddStaysOff()
        {
            SecurityServer server;
            using (var console = StartConsole(out server))
            {
                console.Start("mail1");
                var activationKey = ShowLicensing(console, "mail1").Licenses.SubscriptionLicenseViewModel.ActivationKeyViewModel;
                // Assigned inside the answerer, so the asserts after ChangeCommand depend on the
                // wizard having been shown during that call.
                LicenseResultViewModel result = null;
                console.SnapIn.DialogAnswerer = dialog =>
                {
                    var wizard = (NavigationWindowViewModel)dialog;
                    var code = ((LicenseAddViewModel)wizard.CurrentPage).LicenseWizardViewModel;
                    // A two-group code fails the format check: the wizard stays on the add page
                    // and reports the wrong format in a message box.
                    code.UseActivationKey = true;
                    code.ActivationKey = "ABCDE-FGHIJ";
                    wizard.NextCommand.Execute(null);
                    Assert.IsType<LicenseAddViewModel>(wizard.CurrentPage);
                    Assert.Equal(ResourceProvider.GetString_Licensing_WrongKeyFormat(), console.MessageBoxes.Last().Text);

                    // A four-group code passes the format check and goes on to the licensing
                    // service; the result page appears only later, hence WaitFor.
                    code.ActivationKey = "ABCDE-FGHIJ-KLMNP-QRSTU";
                    wizard.NextCommand.Execute(null);
                    WaitFor(() => wizard.CurrentPage is LicenseResultViewModel);
                    result = (LicenseResultViewModel)wizard.CurrentPage;
                    // Next is disabled on the error result and is executed once more before the
                    // dialog is cancelled.
                    Assert.False(wizard.NextCommand.CanExecute(null));
                    wizard.NextCommand.Execute(null);
                    return DialogResult.Cancel;
                };

                Assert.True(activationKey.ChangeCommand.CanExecute(null));
                activationKey.ChangeCommand.Execute(null);

                // The refusal is shown on the result page and not in a message box; the page
                // offers Add again and the key stays in Error.
                Assert.Equal(Refusal, result.LicenseWizardViewModel.Error);
                Assert.DoesNotContain(console.MessageBoxes, box => box.Text == Refusal);
                Assert.True(result.IsErrorResult);
                Assert.Equal(ResourceProvider.GetString_Common_Add(), result.NextCommandText);
                Assert.Equal(KeyStatus.Error, activationKey.Status);
            }
        }

        [Fact]
        public void OnlyAProductAdministratorMayChangeTheLicense()
        {
            SecurityServer server;
            using (var console = StartConsole(out server))
            {
                // Clearing the administrators before Start leaves no user who may change or
                // refresh the key.
                console.Domain.ProductAdministrators.Clear();
                console.Start("mail1");

                var activationKey = ShowLicensing(console, "mail1").Licenses.SubscriptionLicenseViewModel.ActivationKeyViewModel;
                Assert.False(activationKey.ChangeCommand.CanExecute(null));
                Assert.False(activationKey.RefreshCommand.CanExecute(null));
            }
        }

        [Fact]
        public void RefreshingTheActivationTicketIsRefusedAndTheRefusalShown()
        {
            SecurityServer server;
            using (var console = StartConsole(out server))
            {
                console.Start("mail1");
                var node = console.Show("mail1", "Licensing");
                var activationKey = ((LicensingPaneViewModel)node.PaneViewModel).Licenses.SubscriptionLicenseViewModel.ActivationKeyViewModel;

                // The refresh runs through Await with the node's load command; unlike the wizard,
                // the refusal here lands in a message box and in the last status code.
                RunningConsole.Await(node.LoadCommand, () => activationKey.RefreshCommand.Execute(null));

                Assert.Equal(Refusal, console.MessageBoxes.Last().Text);
                Assert.Equal(LicenseOperationStatusCode.Rejected, activationKey.ActivationTicketRefreshStatusSubset.LastStatusCode);
                Assert.Equal(KeyStatus.Error, activationKey.Status);
            }
        }

        [Fact]
        public void UnderAProfileTheLicensingPaneIsReadOnlyShowsTheMailboxCountAndGoesToTheProfile()
        {
            SecurityServer server;
            using (var console = StartConsole(out server))
            {
                // Builds a profile member: mail1 belongs to Sales and reports 250 mailboxes
                // itself, and the domain keeps a list with one entry of 250 for
                // mail1.domain.local. All of this is saved before Start.
                var creator = new SubsetObjectCreator();
                var profile = console.AddProfile("Sales", "mail1");
                ManageByProfile(server, profile.Name);
                var serverCount = creator.CreateObject<IExchangeMailboxCountSubset>();
                serverCount.MailboxCount = 250;
                server.SetSubset(serverCount);
                var counts = creator.CreateObject<IExchangeMailboxCountList>();
                var count = creator.CreateObject<IExchangeMailboxCount>();
                count.ServerFqdn = "mail1.domain.local";
                count.MailboxCount = 250;
                counts.Servers.Add(count);
                console.Domain.Save(counts);
                console.Start("mail1");

                var pane = ShowLicensing(console, "mail1");
                var activationKey = pane.Licenses.SubscriptionLicenseViewModel.ActivationKeyViewModel;
                // A member's licensing node carries the locked icon, its keys are read-only and
                // the pane shows the server's mailbox count.
                Assert.Equal(MmcIcons.LicensingLocked, console.Node("mail1", "Licensing").ImageIndex);
                Assert.True(activationKey.IsReadonly);
                Assert.True(pane.Licenses.BaseLicenses.ActiveLicense.IsReadonly);
                Assert.Equal(ResourceProvider.GetString_Licensing_MailboxCountOnServerText("250"), pane.MailboxCountText);

                // Navigation from a member goes to the owning profile's node, whose licensing pane
                // shows the same count as the profile's.
                activationKey.NavigateToProfileDashboard.Execute(null);
                Assert.Same(console.Node("Profiles", "Sales"), console.SnapIn.SelectedNode);

                Assert.Equal(ResourceProvider.GetString_Licensing_MailboxCountOnProfileText("250"), ShowLicensing(console, "Profiles", "Sales").MailboxCountText);
            }
        }
    }
}
