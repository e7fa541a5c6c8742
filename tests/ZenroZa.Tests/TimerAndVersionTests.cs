/*
 * Drives frmMain on the shared UI thread through Ui.Run, switching the timer checkbox, calling
 * form methods by reflection and reading the scheduler's private static list of recurring timers.
 * Each test starts with TestHost.FreshConfig, which saves a new configuration before the form
 * loads. The update test edits the process-wide seed's feed version and puts it back in finally.
 */
using System.Reflection;
using Xunit;
using ZenroZa.Services;

namespace ZenroZa.Tests
{
    public class TimerAndVersionTests
    {
        /// <summary>
        /// Copies the list with ToList, so the assertions keep the same timer objects even if the
        /// scheduler's own list changes later.
        /// </summary>
        private static List<System.Timers.Timer> StartedTimers() =>
            ((List<System.Timers.Timer>)typeof(TaskSchedulerService).GetField("recurringTimers", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).ToList();

        [Fact]
        public void The_timer_starts_every_recurring_task_and_stops_them_all()
        {
            var config = TestHost.FreshConfig();
            // The four folders are created under the fresh temporary root before the form loads.
            foreach (var folder in new[] { config.Folders.AFD, config.Folders.Upload, config.Folders.References, config.Folders.UploadAFD })
                Directory.CreateDirectory(folder);
            config.DatabaseInfo.JustDbEnabled = true;
            config.DatabaseInfo.JustDbQuery = "SELECT * FROM justificativas";

            Ui.Run(async ui =>
            {
                await ui.Loaded();
                ui.Control<CheckBox>("chkTimer").Checked = true;
                Assert.Contains("Timer ativado", ui.Log);
                Assert.Equal("Timer: ativado", ui.Control<Label>("lblTimerIsOnDevicesTab").Text);
                Assert.StartsWith("Próximo download em ", ui.Control<Label>("lblNextAFDDownload").Text);
                var timers = StartedTimers();
                // Seven is the count this test expects when every folder exists and the JustDb
                // query is enabled.
                Assert.Equal(7, timers.Count);
                Assert.All(timers, t => Assert.True(t.Enabled));

                ui.Control<CheckBox>("chkTimer").Checked = false;
                Assert.Contains("Timer desativado", ui.Log);
                // The snapshot taken while the timer was on is checked again, so unchecking must
                // disable those same timer objects.
                Assert.All(timers, t => Assert.False(t.Enabled));
                Assert.Equal("Próximo download não programado", ui.Control<Label>("lblNextAFDDownload").Text);
            });
        }

        [Fact]
        public void A_task_without_interval_is_not_started()
        {
            var messages = new List<string>();
            Action<string> collect = messages.Add;
            TaskSchedulerService.TaskExecuted += collect;
            // A zero interval is reported once through TaskExecuted, and the handler is removed
            // straight away so later tests don't add to this list.
            TaskSchedulerService.StartRecurringTask("teste", TimeSpan.Zero, () => { });
            TaskSchedulerService.TaskExecuted -= collect;
            Assert.Contains("O intervalo deve ser maior que zero", Assert.Single(messages));
            Assert.Empty(StartedTimers());
        }

        [Fact]
        public void An_automatic_device_update_is_recorded_as_one()
        {
            TestHost.FreshConfig();
            Ui.Run(async ui =>
            {
                await ui.Loaded();
                ui.Control<CheckBox>("chkTimer").Checked = true;
                // Task.Run calls the method off the UI thread, as its timer does.
                await Task.Run(() => ui.Call("recurringDevices", true));
                var recorded = ui.Field<DateTime?>("lastDevicesAutoUpdate");
                ui.Control<CheckBox>("chkTimer").Checked = false;
                Assert.NotNull(recorded);
            });
        }

        [Fact]
        public void A_newer_version_in_the_feed_offers_the_update()
        {
            TestHost.FreshConfig();
            var ui = Ui.Run(async ui =>
            {
                await ui.Loaded();
                ui.Click("btnVersion");
                // Waits for the closer timer in Ui.Run to record and close the modal box.
                await Ui.Until(() => ui.Boxes.Count > 0);
            });
            Assert.Equal(new[] { "Atualização disponível" }, ui.Boxes);

            TestHost.Seed.Update["Version"] = "1.0.0";
            try
            {
                // With the feed lowered to 1.0.0, the check, run without a form, shows no box.
                Assert.Empty(Ui.Run(_ => UpdateChecker.CheckForUpdatesAsync(), withForm: false).Boxes);
            }
            finally
            {
                TestHost.Seed.Update["Version"] = "1.1.0";
            }
        }
    }
}
