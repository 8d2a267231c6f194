using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Common.Dashboard;
using Common.Statistics;
using Configuration.SecurityForExchange.ExchangeServer;
using Configuration.SecurityForExchange.Statistics;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.Persistence;
using Enterprise.Configuration.Subsets.Statistics;
using Enterprise.Statistics;
using Enterprise.Ui.Mmc.InputServices;
using Enterprise.Ui.Mmc.Presentation.ResultPane.ViewModel;
using Resources.Strings;
using Ui.Mmc.Implementation.Configuration;
using Ui.Mmc.Implementation.Nodes.Reports.Model;
using Ui.Mmc.Implementation.Nodes.Reports.ViewModel;
using Xunit;

namespace Ui.Mmc.Implementation.Tests
{
    public class ReportsTests
    {
        private static readonly DateTime Today = DateTime.Now.Date;

        private static readonly IResourceProvider ResourceProvider = new StringResourcesProviderFactory().CreateResourceProvider(System.Globalization.CultureInfo.InvariantCulture);

        private static QuickReportSettings LastWeek(string name, ReportType type)
        {
            return new QuickReportSettings(name, type, ReportDetalization.Compact, Today.AddDays(-7), Today, 0, ReportArea.Server);
        }

        private static List<object> ShownDialogs(RunningConsole console, Func<object, DialogResult> answer = null)
        {
            var shown = new List<object>();
            console.SnapIn.DialogAnswerer = dialog =>
            {
                shown.Add(dialog);
                return answer == null ? DialogResult.OK : answer(dialog);
            };
            return shown;
        }

        private static void WaitUntil(Func<bool> condition)
        {
            for (var attempt = 0; attempt < 200 && !condition(); attempt++)
            {
                Thread.Sleep(50);
            }
            Assert.True(condition(), "the condition was not met in time");
        }

        [Fact]
        public void AQuickReportForAPeriodIsBuiltFromTheServersStatisticsAndShown()
        {
            using (var console = new RunningConsole())
            {
                console.StartDomain();
                var server = console.StartServer("mail1");
                server.RecordStatistics("Antispam", Today.AddDays(-2), new VerdictStatistics(10, 3, 1, 6, 0));
                server.RecordStatistics("Antispam", Today.AddDays(-1), new VerdictStatistics(5, 1, 0, 4, 0));
                server.RecordStatistics("Antispam", Today.AddDays(-20), new VerdictStatistics(100, 50, 0, 50, 0));
                console.Start("mail1");
                var shown = ShownDialogs(console);
                var reports = (ReportsViewModel)console.Show("mail1", "Reports").PaneViewModel;

                reports.GenerateReport(new ReportGeneratingProperties(LastWeek("Anti-Spam", ReportType.Antispam), "mail1"));

                var antispam = XElement.Parse(((Report)shown.Single()).Body).Elements("Component").Single();
                Assert.Equal("Antispam", (string)antispam.Attribute("id"));
                Assert.Equal(15, (int)antispam.Attribute("total"));
                Assert.Equal(4, (int)antispam.Attribute("bad"));
                Assert.Equal(2, antispam.Elements("Day").Count());
            }
        }

        [Fact]
        public void AReportTaskIsAddedListedWithItsNextLaunchMovedToAnotherServerRunNowAndDeleted()
        {
            using (var console = new RunningConsole())
            {
                console.StartDomain();
                console.StartServer("mail1");
                console.StartServer("mail2");
                console.AddProfile("Sales", "mail1");
                console.Start("mail1", "mail2");
                var shown = ShownDialogs(console);
                var node = console.Show("mail1", "Reports");
                Assert.Null(((ErrorPaneViewModel)node.ErrorPaneViewModel).Error);
                foreach (var reportTypes in ((object[])node.Tag).OfType<ReportTypeAndDetalizationViewModel>())
                {
                    Assert.Equal(new[] { ReportType.Antispam, ReportType.AntivirusEws, ReportType.AntivirusTransport }, reportTypes.ReportTypeViewModel.Values.Keys);
                }
                var tasks = ((ReportsViewModel)node.PaneViewModel).ReportGenerationTasks;
                var settings = new SubsetObjectCreator().CreateObject<IRenviliaReportGenerationTaskScheduleSettings>();
                settings.Id = Guid.NewGuid().ToString();
                settings.Name = "Weekly anti-spam";
                settings.IsEnabled = true;
                settings.ReportType = ReportType.Antispam;
                settings.ReportGenerationTaskScheduleSettings.ScheduleType = ReportGenerationTaskScheduleType.Weekly;
                settings.ReportGenerationTaskScheduleSettings.StartTime = TimeSpan.FromHours(1);
                settings.ReportGenerationTaskScheduleSettings.WeeklySchedule.SpecifiedDaysOfWeek.Add(Today.AddDays(2).DayOfWeek);

                var taskDialog = ((object[])node.Tag).OfType<ServerReportGeneratingTaskSettingsViewModelFactory>().Single().Create(new ReportGenerationTaskSettings(settings));

                RunningConsole.Await(node.LoadCommand, () => tasks.AddTaskToList(taskDialog.GetSettings()));

                var task = tasks.Tasks.Single();
                Assert.Equal("Weekly anti-spam", task.Name);
                Assert.Equal(Today.AddDays(2).AddHours(1).ToString("D") + " " + Today.AddDays(2).AddHours(1).ToString("T"), task.NextLaunchDate);
                var profileNode = console.Show("Profiles", "Sales", "Reports");
                var profileTasks = ((ReportsViewModel)profileNode.PaneViewModel).ReportGenerationTasks;
                Assert.Equal("Weekly anti-spam", profileTasks.Tasks.Single().Name);

                tasks.SelectedTask = task;
                RunningConsole.Await(node.LoadCommand, () => tasks.LaunchTaskCommand.Execute(null));
                Assert.Equal("Weekly anti-spam", ((Report)shown.Single()).Name);

                task.TaskSettings.IsEnabled = false;
                RunningConsole.Await(node.LoadCommand, () => tasks.ReplaceCurrentTaskWith(new ReportGenerationTaskSettings(task.TaskSettings, "mail2.domain.local")));
                Assert.Empty(tasks.Tasks);
                var mail2Tasks = ((ReportsViewModel)console.Show("mail2", "Reports").PaneViewModel).ReportGenerationTasks;
                Assert.Equal("mail2.domain.local", mail2Tasks.Tasks.Single().ReportGeneratingServer);
                Assert.Empty(mail2Tasks.Tasks.Single().NextLaunchDate);

                mail2Tasks.SelectedTask = mail2Tasks.Tasks.Single();
                console.Answer = parameters =>
                {
                    mail2Tasks.SelectedTask = null;
                    return parameters.GetDefaultResult();
                };
                RunningConsole.Await(console.Node("mail2", "Reports").LoadCommand, () => mail2Tasks.DeleteTaskCommand.Execute(null));
                Assert.Empty(mail2Tasks.Tasks);

                var member = ((object[])profileNode.Tag).OfType<ReportAreaViewModel>().Last().Servers.Single();
                RunningConsole.Await(profileNode.LoadCommand, () => profileTasks.AddTaskToList(new ReportGenerationTaskSettings(settings, member)));
                Assert.Equal("mail1.domain.local", profileTasks.Tasks.Single().ReportGeneratingServer);
                Assert.Equal("Weekly anti-spam", ((ReportsViewModel)console.Show("mail1", "Reports").PaneViewModel).ReportGenerationTasks.Tasks.Single().Name);
            }
        }

        [Fact]
        public void GeneratedReportsOfAServerAndOfAProfileAreListedShownSavedAndDeleted()
        {
            using (var console = new RunningConsole())
            {
                console.StartDomain().ProductAdministrators.Add("admin");
                var mail1 = console.StartServer("mail1");
                var mail2 = console.StartServer("mail2");
                console.AddProfile("Sales", "mail1", "mail2");
                mail1.Build(LastWeek("Older", ReportType.General));
                Thread.Sleep(5);
                mail1.Build(LastWeek("Newer", ReportType.Antispam));
                mail2.Build(LastWeek("Other server", ReportType.General));
                console.Start("mail1");
                var file = Path.Combine(console.Home, "report.xml");
                Directory.CreateDirectory(console.Home);
                var shown = ShownDialogs(console, dialog =>
                {
                    var save = dialog as InputRequest;
                    if (save != null)
                    {
                        save.Value = file;
                    }
                    return DialogResult.OK;
                });

                var serverReports = ((ReportsViewModel)console.Show("mail1", "Reports").PaneViewModel).GeneratedReports;
                WaitUntil(() => serverReports.Reports.Count == 2);
                Assert.Equal(new[] { "Newer", "Older" }, serverReports.Reports.Select(report => report.Name));

                var newer = new[] { serverReports.Reports[0] };
                serverReports.ShowReportCommand.Execute(newer);
                Assert.Equal("Newer", ((Report)shown.Last()).Name);
                serverReports.SaveReportCommand.Execute(newer);
                Assert.Equal(mail1.GetReportBody(newer[0].Id), File.ReadAllText(file));

                var profileNode = console.Show("Profiles", "Sales", "Reports");
                Assert.Null(((ErrorPaneViewModel)profileNode.ErrorPaneViewModel).Error);
                var profileReports = ((ReportsViewModel)profileNode.PaneViewModel).GeneratedReports;
                WaitUntil(() => profileReports.Reports.Count == 3);
                var other = profileReports.Reports.Single(report => report.Name == "Other server");
                Assert.Equal("mail2.domain.local", other.ServerName);
                profileReports.DeleteReportCommand.Execute(new[] { other });
                WaitUntil(() => profileReports.Reports.Count == 2);
                Assert.Throws<KeyNotFoundException>(() => mail2.GetReportBody(other.Id));
            }
        }

        [Fact]
        public void TheNextLaunchOfAReportTaskIsComputedInItsServersTimeZone()
        {
            using (var console = new RunningConsole())
            {
                console.StartDomain();
                console.StartServer("mail1");
                var offset = Enumerable.Range(-12, 27).Select(hours => TimeSpan.FromHours(hours))
                    .First(candidate => DateTime.UtcNow.Add(candidate).Date != DateTime.Now.Date && DateTime.UtcNow.Add(candidate).Hour < 22);
                var installations = console.Domain.Load<IServerProductInstallationList3>();
                installations.GetServerByIdentifier("mail1").SerializedTimeZoneInfo = TimeZoneInfo.CreateCustomTimeZone("Server", offset, "Server", "Server").ToSerializedString();
                console.Domain.Save(installations);
                var serverNow = DateTime.UtcNow.Add(offset);
                var settings = new SubsetObjectCreator().CreateObject<IRenviliaReportGenerationTaskScheduleSettings>();
                settings.Id = Guid.NewGuid().ToString();
                settings.IsEnabled = true;
                settings.ReportGenerationTaskScheduleSettings.ScheduleType = ReportGenerationTaskScheduleType.Weekly;
                settings.ReportGenerationTaskScheduleSettings.StartTime = TimeSpan.FromMinutes((int)serverNow.TimeOfDay.TotalMinutes + 60);
                settings.ReportGenerationTaskScheduleSettings.WeeklySchedule.SpecifiedDaysOfWeek.Add(serverNow.DayOfWeek);
                console.Start("mail1");
                var node = console.Show("mail1", "Reports");
                var tasks = ((ReportsViewModel)node.PaneViewModel).ReportGenerationTasks;

                RunningConsole.Await(node.LoadCommand, () => tasks.AddTaskToList(new ReportGenerationTaskSettings(settings, "mail1.domain.local")));

                var launch = serverNow.Date + settings.ReportGenerationTaskScheduleSettings.StartTime;
                Assert.Equal(launch.ToString("D") + " " + launch.ToString("T"), tasks.Tasks.Single().NextLaunchDate);
            }
        }

        [Fact]
        public void DeletingAReportThatIsGoneFromItsServerNamesTheReportInTheError()
        {
            using (var console = new RunningConsole())
            {
                console.StartDomain();
                var server = console.StartServer("mail1");
                server.Build(LastWeek("Monday's report", ReportType.General));
                console.Start("mail1");
                var reports = ((ReportsViewModel)console.Show("mail1", "Reports").PaneViewModel).GeneratedReports;
                WaitUntil(() => reports.Reports.Count == 1);
                server.Remove(reports.Reports[0].Id);

                reports.DeleteReportCommand.Execute(reports.Reports.ToArray());

                Assert.Equal(ResourceProvider.GetString_Report_DeleteError("Monday's report"), console.MessageBoxes.Last().Text);
            }
        }
    }
}
