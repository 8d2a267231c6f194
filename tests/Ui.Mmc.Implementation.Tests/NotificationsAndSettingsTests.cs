/*
 * Checks that the notifications and settings panes of a running console write changes to the
 * server's or the domain's subsets on Apply and show them again on Refresh. Each test starts a
 * console through the LicensingTests helpers, opens a node by its path and edits its view model.
 * Any dialog a command opens is answered through DialogAnswerer, which the test sets before
 * running that command. Saving goes through RunningConsole.Await with the node's SaveCommand and
 * Apply. Further tests cover a test mail sent through the organization in Exchange.Current, export
 * and import by configuration area, role accounts of a profile, locking of profile members and
 * loading of private Ksn files.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common.Configuration.SubsetsInformation;
using Configuration.SecurityForExchange;
using Configuration.SecurityForExchange.ExchangeAuthentication;
using Configuration.SecurityForExchange.ExchangeWebServices;
using Configuration.SecurityForExchange.Ksn;
using Configuration.SecurityForExchange.Notifications;
using Configuration.SecurityForExchange.Profiles;
using Configuration.SecurityForExchange.SubsetsClassification;
using Enterprise.Common.ActiveDirectory;
using Enterprise.Common.Interop.Interfaces;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.Subsets.Logging;
using Enterprise.Ui.Mmc.InputServices;
using Enterprise.Ui.Mmc.Presentation.Dialogs.MailTemplateEditor;
using Resources.Strings;
using SecurityForExchange.Servers;
using Ui.Mmc.Implementation.Nodes.Licensing.ViewModel;
using Ui.Mmc.Implementation.Nodes.Notifications.ViewModel;
using Ui.Mmc.Implementation.Nodes.Settings.ViewModel;
using Xunit;

namespace Ui.Mmc.Implementation.Tests
{
    public class NotificationsAndSettingsTests
    {
        /// <summary>
        /// Expected texts come from this invariant-culture provider, as in LicensingTests.
        /// </summary>
        private static readonly IResourceProvider ResourceProvider = new StringResourcesProviderFactory().CreateResourceProvider(System.Globalization.CultureInfo.InvariantCulture);

        [Fact]
        public void NotificationSettingsAreSavedOnApplyAndReadBack()
        {
            SecurityServer server;
            using (var console = LicensingTests.StartConsole(out server))
            {
                console.Start("mail1");
                var node = console.Show("mail1", "Notifications");
                var notifications = (NotificationListViewModel)node.PaneViewModel;

                // Enabling additional addresses without giving any address makes that block
                // invalid until an address is set.
                notifications.InfectedObjectsNotifications.Administrator.IsEnabled = true;
                notifications.AttachmentFilteringNotifications.AdditionalAddresses.IsEnabled = true;
                Assert.False(notifications.AttachmentFilteringNotifications.AdditionalAddresses.ValidationInformation.IsValid);
                notifications.AttachmentFilteringNotifications.AdditionalAddresses.Addresses = "security@example.com";
                ((LicenseNotificationWithEventLogViewModel)notifications.LicenseNotifications).DoSaveToEventLog = true;
                notifications.BulkMessagesFilteringNotifications.DoSaveToEventLog = true;
                notifications.DoSendNotificationsToInternalUsersOnly = true;
                // The spam template editor opens as a dialog; the answerer sets its body and
                // accepts, so the template reaches the antispam subset on Apply.
                console.SnapIn.DialogAnswerer = dialog =>
                {
                    ((MailTemplate)dialog).Body = "Spam from %SENDER%";
                    return DialogResult.OK;
                };
                notifications.AntispamNotifications.Spam.EditTemplateCommand.Execute(null);
                // Apply writes the notification settings, and each changed field is then checked
                // in the server's subsets.
                RunningConsole.Await(node.SaveCommand, node.Apply);

                Assert.Equal("Spam from %SENDER%", server.GetSubset<IAntispamNotificationSubset>().SpamNotificationSettings.BodyTemplate);
                var saved = server.GetSubset<INotificationListSubset5>();
                Assert.True(saved.InfectedEmailNotificationSettings.AdministratorEmailMessageSettings.IsEnabled);
                Assert.Equal("security@example.com", saved.AttachmentFilteringEmailNotificationSettings.AdditionalAddressesEmailMessageSettings.Addresses);
                Assert.True(saved.LicenseNotificationsSettings.DoSaveToEventLog);
                Assert.True(saved.SendNotificationsToInternalUsersOnly);

                // Refresh reloads from the server: the saved flags come back, and a notification
                // never turned on stays off.
                RunningConsole.Await(node.LoadCommand, node.Refresh);
                Assert.True(notifications.InfectedObjectsNotifications.Administrator.IsEnabled);
                Assert.True(notifications.BulkMessagesFilteringNotifications.DoSaveToEventLog);
                Assert.False(notifications.SystemErrorsNotifications.NotifyAdministrator);
            }
        }

        [Fact]
        public void EmailSettingsAreSavedATestMailGoesThroughExchangeAndAMissingAddressIsRefused()
        {
            SecurityServer server;
            using (var console = LicensingTests.StartConsole(out server))
            {
                // Exchange.Current is static, so the organization set here is cleared in finally
                // and is not seen by later tests; it holds the account notifier with its password.
                Exchange.Current = new ExchangeOrganization("https://mail1/EWS/Exchange.asmx");
                Exchange.Current.Accounts["notifier"] = "secret";
                try
                {
                    console.Start("mail1");
                    var node = console.Show("mail1", "Notifications");
                    var email = ((NotificationListViewModel)node.PaneViewModel).EmailSendingSettings;
                    // The account browse dialog is answered with the account name.
                    console.SnapIn.DialogAnswerer = dialog =>
                    {
                        ((InputRequest)dialog).Value = "notifier";
                        return DialogResult.OK;
                    };

                    email.WebServiceAddress.Value = "https://mail1/EWS/Exchange.asmx";
                    email.BrowseAccountCommand.Execute(null);
                    email.PasswordChanged.Execute("secret");
                    // Sending stays disabled while the address is empty or not an address, and is
                    // enabled once the address is valid.
                    Assert.False(email.SendEmailCommand.CanExecute(null));
                    email.EmailAddress.Value = "not an address";
                    Assert.False(email.SendEmailCommand.CanExecute(null));
                    email.EmailAddress.Value = "admin@example.com";
                    Assert.True(email.SendEmailCommand.CanExecute(null));

                    // With the right password, one test mail goes to the administrator address and
                    // success is reported.
                    email.SendEmailCommand.Execute(null);
                    Assert.Equal(ResourceProvider.GetString_Emailing_TrySendTestEmailSuccessfully(), console.MessageBoxes.Last().Text);
                    Assert.Equal("admin@example.com", Exchange.Current.SentMails.Single().Recipient);

                    // With a wrong password the send fails: the message is compared only by its
                    // prefix, and no second mail is sent.
                    email.PasswordChanged.Execute("wrong");
                    email.SendEmailCommand.Execute(null);
                    Assert.StartsWith(ResourceProvider.GetString_Emailing_TrySendTestEmailFailed(), console.MessageBoxes.Last().Text);
                    Assert.Single(Exchange.Current.SentMails);

                    // Apply saves both the address and the login account to the server.
                    RunningConsole.Await(node.SaveCommand, node.Apply);
                    Assert.Equal("admin@example.com", server.GetSubset<IEmailSendingSettingsSubset>().AdministratorEmailAddress);
                    Assert.Equal("notifier", server.GetSubset<IExchangeAuthenticationLoginSubset>().Value);
                }
                finally
                {
                    Exchange.Current = null;
                }
            }
        }

        [Fact]
        public void TheChosenAreasAreExportedToAFileAndImportingItRestoresTheirSettings()
        {
            SecurityServer server;
            using (var console = LicensingTests.StartConsole(out server))
            {
                // The export file lives under the console's home folder, which is created first
                // because the test writes there.
                var file = Path.Combine(console.Home, "exported.xml");
                Directory.CreateDirectory(console.Home);
                console.Start("mail1");
                var node = console.Show("mail1", "Notifications");
                var notifications = (NotificationListViewModel)node.PaneViewModel;
                notifications.DoSendNotificationsToInternalUsersOnly = true;
                // The flag is saved first so that the export carries the true value.
                RunningConsole.Await(node.SaveCommand, node.Apply);
                var exportImport = Settings(console, "mail1").ConfigurationExportImportViewModel;

                // Only subsets of the Notifications area are exported: the notification list
                // subset is in the file, but the Ksn cloud settings subset is not.
                exportImport.ExportConfigurationToFile(file, new SubsetDescriptionProvider().WhereBelongsToConfigurationArea(ConfigurationArea.Notifications).Select(subset => subset.Type));
                Assert.Contains(typeof(INotificationListSubset5).FullName, File.ReadAllText(file));
                Assert.DoesNotContain("IKsnCloudSettingsSubset4", File.ReadAllText(file));

                // The flag is set back to false directly on the server, so only the import can
                // bring true back.
                var changed = server.GetSubset<INotificationListSubset5>();
                changed.SendNotificationsToInternalUsersOnly = false;
                server.SetSubset(changed);
                // The import command asks for the file path through a dialog, which is answered
                // with the exported file.
                console.SnapIn.DialogAnswerer = dialog =>
                {
                    ((InputRequest)dialog).Value = file;
                    return DialogResult.OK;
                };
                exportImport.ImportConfigurationCommand.Execute(null);

                Assert.True(server.GetSubset<INotificationListSubset5>().SendNotificationsToInternalUsersOnly);
            }
        }

        [Fact]
        public void ImportingIntoAServerManagedByAProfileIsRefused()
        {
            SecurityServer server;
            using (var console = LicensingTests.StartConsole(out server))
            {
                var file = Path.Combine(console.Home, "exported.xml");
                Directory.CreateDirectory(console.Home);
                // mail1 is made a member of Sales before Start; exporting from it still works, but
                // importing into it throws InvalidOperationException.
                LicensingTests.ManageByProfile(server, console.AddProfile("Sales", "mail1").Name);
                console.Start("mail1");
                var exportImport = Settings(console, "mail1").ConfigurationExportImportViewModel;
                exportImport.ExportConfigurationToFile(file, new[] { typeof(INotificationListSubset5) });

                Assert.Throws<System.InvalidOperationException>(() => exportImport.ImportConfigurationFromFile(file));
            }
        }

        [Fact]
        public void AUserPickedForEachRoleOfAProfileIsShownByNameAndSaved()
        {
            SecurityServer server;
            using (var console = LicensingTests.StartConsole(out server))
            {
                // Domain accounts map each SID to the name the picker hands back; Start is called
                // with no server names, and the profile's settings are reached under Profiles.
                console.Domain.Accounts["S-1-5-21-7-1001"] = "alice";
                console.Domain.Accounts["S-1-5-21-7-1002"] = "Virus officers";
                var profile = console.AddProfile("Sales", "mail1");
                console.Start();
                var node = console.Show("Profiles", "Sales", "Settings");
                var access = ((SettingsPaneViewModel<IRenviliaDeploymentInformation>)node.PaneViewModel).AccessControlViewModel;
                Assert.True(access.IsRoleModificationEnabled);

                // Enabling a role without an account makes the pane invalid with the empty-account
                // message until a user is picked.
                access.IsProductAdministratorEnabled = true;
                Assert.Equal(ResourceProvider.GetString_AccessControl_AccountShouldNotBeEmpty(), access.ValidationInformation.Message);
                // Pick replaces the dialog answerer on each call, so each pick returns only its
                // own SID.
                Pick(console, access.PickAdministratorCommand, "S-1-5-21-7-1001");
                access.IsAvSecurityOfficerEnabled = true;
                Pick(console, access.PickAvSecurityOfficerCommand, "S-1-5-21-7-1002");
                // Names appear after the pick has returned, hence WaitFor; they are shown with the
                // DOMAIN prefix.
                LicensingTests.WaitFor(() => access.ProductAdministratorAccountName == "DOMAIN\\alice" && access.AvSecurityOfficerAccountName == "DOMAIN\\Virus officers");
                Assert.True(access.ValidationInformation.IsValid);
                RunningConsole.Await(node.SaveCommand, node.Apply);

                // Roles are saved at domain level, as one entry for the only profile, holding SIDs
                // rather than names; the operator role, never enabled, stays off.
                var roles = console.Domain.Load<IProfilesRolesListSubset>().Profiles.Single();
                Assert.Equal(profile.Name, roles.ProfileName);
                Assert.Equal("S-1-5-21-7-1001", roles.ProductAdministratorSid);
                Assert.Equal("S-1-5-21-7-1002", roles.AvSecurityOfficerSid);
                Assert.False(roles.IsAvOperatorEnabled);

                // After Refresh the administrator is shown by name again.
                RunningConsole.Await(node.LoadCommand, node.Refresh);
                Assert.Equal("DOMAIN\\alice", access.ProductAdministratorAccountName);
            }
        }

        [Fact]
        public void TheNodesOfAProfileMemberAreLockedAndItsPanesReadOnlyWhileAStandaloneServersAreEditable()
        {
            SecurityServer member;
            using (var console = LicensingTests.StartConsole(out member))
            {
                // mail1 becomes a member of Sales while mail2 stands alone; every pane of both
                // servers is opened before the icons are compared.
                console.StartServer("mail2");
                LicensingTests.ManageByProfile(member, console.AddProfile("Sales", "mail1").Name);
                console.Start("mail1", "mail2");

                foreach (var pane in new[] { "Licensing", "Notifications", "Settings" })
                {
                    console.Show("mail1", pane);
                    console.Show("mail2", pane);
                }
                // ChildIcons lists icons in the order Licensing, Notifications, Settings, which
                // matches these arrays; only the member gets the locked icons.
                Assert.Equal(new[] { MmcIcons.LicensingLocked, MmcIcons.NotificationsLocked, MmcIcons.SettingsLocked }, ChildIcons(console, "mail1"));
                Assert.Equal(new[] { MmcIcons.Licensing, MmcIcons.Notifications, MmcIcons.Settings }, ChildIcons(console, "mail2"));
                Assert.Equal(ProfileCentralizationState.AlreadyUsedAsService, ((NotificationListViewModel)console.Node("mail1", "Notifications").PaneViewModel).ProfileCentralization.ProfileEnvironment.State);
                Assert.Equal(ProfileCentralizationState.StandaloneOrProfileTarget, ((NotificationListViewModel)console.Node("mail2", "Notifications").PaneViewModel).ProfileCentralization.ProfileEnvironment.State);
                Assert.True(((LicensingPaneViewModel)console.Node("mail1", "Licensing").PaneViewModel).Licenses.SubscriptionLicenseViewModel.ActivationKeyViewModel.IsReadonly);
                Assert.False(((LicensingPaneViewModel)console.Node("mail2", "Licensing").PaneViewModel).Licenses.SubscriptionLicenseViewModel.ActivationKeyViewModel.IsReadonly);
            }
        }

        [Fact]
        public void PrivateKsnIsLoadedFromAFolderAndAMissingFileIsReported()
        {
            SecurityServer server;
            using (var console = LicensingTests.StartConsole(out server))
            {
                // The folder holds two of the private files but not ksncli_private.dat, so the
                // first load reports that file as missing.
                var folder = Path.Combine(console.Home, "kpsn");
                Directory.CreateDirectory(folder);
                File.WriteAllBytes(Path.Combine(folder, "kc_private.xms"), new byte[] { 1, 2 });
                File.WriteAllBytes(Path.Combine(folder, "kh_private.xms"), new byte[] { 3 });
                console.Start("mail1");
                var node = console.Show("mail1", "Settings");
                var ksn = ((SettingsPaneViewModel<IRenviliaDeploymentInformation>)node.PaneViewModel).KsnSettingsViewModel;
                // The folder browse dialog is answered with that folder.
                console.SnapIn.DialogAnswerer = dialog =>
                {
                    ((InputRequest)dialog).Value = folder;
                    return DialogResult.OK;
                };

                // Choosing the private cloud type makes the settings invalid until its
                // configuration has been loaded.
                ksn.KsnCloudType = KsnCloudType.PrivateKpsn;
                Assert.Equal(ResourceProvider.GetString_KsnSettings_KpsnConfigurationIsIncorrect(), ksn.ValidationInformation.Message);
                ksn.LoadKpsnConfigurationCommand.Execute(null);
                Assert.Equal(ResourceProvider.GetString_KsnSettings_KpsnFileNotFound(Path.Combine(folder, "ksncli_private.dat")), console.MessageBoxes.Last().Text);
                Assert.Equal(ResourceProvider.GetString_KsnSettings_StatusNotConfigured(), ksn.KpsnStatus);

                // Once the missing file is written, loading succeeds and the settings become
                // valid.
                File.WriteAllBytes(Path.Combine(folder, "ksncli_private.dat"), new byte[] { 4, 5, 6 });
                ksn.LoadKpsnConfigurationCommand.Execute(null);
                Assert.Equal(ResourceProvider.GetString_KsnSettings_StatusConfigured(), ksn.KpsnStatus);
                Assert.True(ksn.ValidationInformation.IsValid);
                RunningConsole.Await(node.SaveCommand, node.Apply);

                // The saved subset keeps the private type and exactly the bytes written to
                // ksncli_private.dat.
                var saved = server.GetSubset<IKsnCloudSettingsSubset4>();
                Assert.Equal(KsnCloudType.PrivateKpsn, saved.KsnCloudType);
                Assert.Equal(new byte[] { 4, 5, 6 }, saved.KsncliPrivateDat);
            }
        }

        [Fact]
        public void LoggingSettingsAreSavedOnApply()
        {
            SecurityServer server;
            using (var console = LicensingTests.StartConsole(out server))
            {
                console.Start("mail1");
                var node = console.Show("mail1", "Settings");
                var settings = (SettingsPaneViewModel<IRenviliaDeploymentInformation>)node.PaneViewModel;
                // The log folder browse dialog is answered with this path.
                console.SnapIn.DialogAnswerer = dialog =>
                {
                    ((InputRequest)dialog).Value = @"D:\Logs";
                    return DialogResult.OK;
                };

                // Tracing turned on at Verbose, together with the chosen folder, is written to the
                // trace and log folder subsets on Apply.
                settings.Logging.TraceSettings.IsEnabled = true;
                settings.Logging.TraceSettings.Level = TraceLevel.Verbose;
                settings.LogFolder.BrowseCommand.Execute(null);
                RunningConsole.Await(node.SaveCommand, node.Apply);

                Assert.True(server.GetSubset<ITraceSettingsSubset>().IsEnabled);
                Assert.Equal(TraceLevel.Verbose, server.GetSubset<ITraceSettingsSubset>().Level);
                Assert.Equal(@"D:\Logs", server.GetSubset<ILogFolderSubset>().Folder);
            }
        }

        /// <summary>
        /// Opens the server's Settings node and returns its pane, cast to the generic settings pane
        /// type.
        /// </summary>
        private static SettingsPaneViewModel<IRenviliaDeploymentInformation> Settings(RunningConsole console, string server)
        {
            return (SettingsPaneViewModel<IRenviliaDeploymentInformation>)console.Show(server, "Settings").PaneViewModel;
        }

        /// <summary>
        /// Returns the image indexes of the three child nodes in a fixed order, so that a whole row
        /// of icons can be compared at once.
        /// </summary>
        private static int[] ChildIcons(RunningConsole console, string server)
        {
            return new[] { "Licensing", "Notifications", "Settings" }.Select(name => console.Node(server, name).ImageIndex).ToArray();
        }

        /// <summary>
        /// Sets an answerer that adds one Active Directory item, the SID with its name from the
        /// domain accounts, and then runs the pick command; a later Pick replaces this answerer.
        /// </summary>
        private static void Pick(RunningConsole console, System.Windows.Input.ICommand pickCommand, string sid)
        {
            console.SnapIn.DialogAnswerer = dialog =>
            {
                ((AdObjectPickRequest)dialog).Picked.Add(new ActiveDirectoryItem(sid, console.Domain.Accounts[sid]));
                return DialogResult.OK;
            };
            pickCommand.Execute(null);
        }
    }
}
