/*
 * Builds an isolated environment for one console test, then undoes it on dispose. It sets a
 * per-instance home directory through an environment variable and installs a fake domain as the
 * process-wide current one. It starts simulated servers on the network and loads the snap-in
 * through the host, recording every message box and answering it through a replaceable delegate.
 * Call StartDomain before AddProfile or StoredProfiles, and Start before Node or Show. The
 * process-wide state is why tests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Configuration.SecurityForExchange;
using Configuration.SecurityForExchange.Profiles;
using Enterprise.Configuration.Persistence;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;
using MmcConsole;
using SecurityForExchange.Servers;
using Xunit;
using Action = System.Action;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ui.Mmc.Implementation.Tests
{
    internal sealed class RunningConsole : IDisposable
    {
        /// <summary>
        /// Names of every started server, kept so Dispose can stop each one.
        /// </summary>
        private readonly List<string> _servers = new List<string>();

        public RunningConsole()
        {
            // The GUID in "N" format gives 32 hex digits with no hyphens, so each instance gets
            // its own folder. The folder is not created here.
            Home = Path.Combine(Path.GetTempPath(), "console-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable(SecurityForExchangeSnapIn.ConsoleHomeVariable, Home);
            MessageBoxes = new List<MessageBoxParameters>();
            // By default each prompt returns its own default result, so an unanswered prompt does
            // not stall a test. Tests may replace Answer.
            Answer = parameters => parameters.GetDefaultResult();
        }

        public string Home { get; private set; }

        public SnapIn SnapIn { get; private set; }

        public List<MessageBoxParameters> MessageBoxes { get; private set; }

        public Func<MessageBoxParameters, DialogResult> Answer { get; set; }

        public Domain Domain { get; private set; }

        public Domain StartDomain(string currentUser = "admin")
        {
            // Domain stays null until this runs, so AddProfile and StoredProfiles fail before it.
            Domain = ActiveDirectory.Current = new Domain(currentUser);
            return Domain;
        }

        public IProfileSettings AddProfile(string displayName, params string[] members)
        {
            var creator = new SubsetObjectCreator();
            var profiles = Domain.Load<IProfilesListSubset>();
            var profile = creator.CreateObject<IProfileSettings>();
            // A display name of "Mail Servers" becomes "MailServers-" plus 32 hex digits, so
            // repeated display names still get distinct names.
            profile.Name = displayName.Replace(" ", "") + "-" + Guid.NewGuid().ToString("N");
            profile.DisplayName = displayName;
            foreach (var member in members)
            {
                var profileMember = creator.CreateObject<IProfileMember>();
                profileMember.ServerIdentity = member;
                profile.Members.Add(profileMember);
            }
            profiles.Profiles.Add(profile);
            Domain.Save(profiles);
            return profile;
        }

        public IProfileSettings[] StoredProfiles
        {
            // Reloads from the domain on each read, so it reflects what was saved rather than a
            // cached copy.
            get { return Domain.Load<IProfilesListSubset>().Profiles.ToArray(); }
        }

        public SecurityServer StartServer(string name, params string[] components)
        {
            // With no components given, the server gets all components.
            var server = new SecurityServer(name, DefaultSubsets.Create(new SubsetObjectCreator()), components.Length == 0 ? SecurityServer.AllComponents : components);
            Network.Start(server);
            _servers.Add(name);
            return server;
        }

        public RunningConsole Start(params string[] connections)
        {
            SnapIn = MmcHost.Load(typeof(SecurityForExchangeSnapIn), parameters =>
            {
                // Recorded before answering, so MessageBoxes keeps the order in which the prompts
                // were shown.
                MessageBoxes.Add(parameters);
                return Answer(parameters);
            }, connections);
            return this;
        }

        public ResultPaneNode Node(params string[] path)
        {
            ScopeNode node = SnapIn.RootNode;
            foreach (var name in path)
            {
                // Single throws if no child, or more than one child, has the name. The cast below
                // throws if the final node is not a result pane node.
                node = node.Children.Single(child => child.DisplayName == name);
            }
            return (ResultPaneNode)node;
        }

        public ResultPaneNode Show(params string[] path)
        {
            var node = Node(path);
            // Await subscribes before it runs the selection, so a load that finishes at once is
            // not missed.
            Await(node.LoadCommand, () => SnapIn.SelectScopeNode(node));
            return node;
        }

        public static void Await(IAsyncCommandExecuter command, Action start)
        {
            using (var done = new ManualResetEventSlim())
            {
                Action completed = done.Set;
                // A failure releases the wait too, so Await returns without telling success from
                // failure.
                Action<Exception> failed = _ => done.Set();
                command.OperationCompleted += completed;
                command.OperationFailed += failed;
                start();
                Assert.True(done.Wait(TimeSpan.FromSeconds(20)), "the operation did not end");
                command.OperationCompleted -= completed;
                command.OperationFailed -= failed;
            }
        }

        public void Dispose()
        {
            if (SnapIn != null)
            {
                // Only a console that was started has a snap-in to unload.
                MmcHost.Unload(SnapIn);
            }
            _servers.ForEach(Network.Stop);
            ActiveDirectory.Current = null;
            Environment.SetEnvironmentVariable(SecurityForExchangeSnapIn.ConsoleHomeVariable, null);
            if (Directory.Exists(Home))
            {
                // Deletes recursively, removing anything the console wrote under its home.
                Directory.Delete(Home, true);
            }
        }
    }
}
