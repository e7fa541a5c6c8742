using System.Diagnostics;
using Xunit;

namespace ZenroZa.Tests
{
    public class TrayAndLinkTests
    {
        // What the X server shows (Mono keeps Form.Visible false after a restore from the tray).
        private static bool OnScreen()
        {
            // xdotool prints one id per visible window whose name matches, so empty output means
            // none is shown.
            using var search = Process.Start(new ProcessStartInfo("xdotool", "search --onlyvisible --name ZenroZa") { RedirectStandardOutput = true, UseShellExecute = false });
            return search.StandardOutput.ReadToEnd().Trim() != "";
        }

        [Fact]
        public void Minimising_hides_the_window_in_the_tray_and_a_double_click_restores_it()
        {
            TestHost.FreshConfig(token: "");
            Ui.Run(async ui =>
            {
                var tray = ui.Field<NotifyIcon>("trayIcon");
                ui.Form.WindowState = FormWindowState.Minimized;
                await Ui.Until(() => !ui.Form.Visible, 10);
                Assert.True(tray.Visible);
                // the balloon tip, also named ZenroZa, stays on screen for about 10 s
                await Ui.Until(() => !OnScreen(), 30);

                // Clicks set to 2 stands for the double-click sent to the handler.
                await ui.Call("trayIcon_MouseDoubleClick", tray, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
                await Ui.Until(OnScreen, 10);
                Assert.False(tray.Visible);
            });
        }
    
        [Fact]
        public void The_import_list_link_logs_why_the_portal_could_not_be_opened()
        {
            // No browser opener (xdg-open) is installed on these machines: the error is logged instead.
            TestHost.FreshConfig(token: "");
            Ui.Run(async ui =>
            {
                // The click must add exactly one log line, counted from here.
                var lines = ui.Log.Split('\n').Length;
                await ui.Call("lblAccessTwoEmployeesImport_Click", null, EventArgs.Empty);
                Assert.Equal(lines + 1, ui.Log.Split('\n').Length);
            });
        }
    }
}
