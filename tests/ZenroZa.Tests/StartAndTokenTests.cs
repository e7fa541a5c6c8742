/*
 * Covers start-up and token handling on the main form. The tests check the tabs and the waiting
 * state without a token, saving a good token and an unknown one, removing the token, testing the
 * cloud connection and saving the settings tab. Each test starts from FreshConfig, with an empty
 * token where the form must start without one. It then checks the form's controls and log, the
 * saved configuration, and in one case the live configuration.
 */
using Newtonsoft.Json.Linq;
using Xunit;
using ZenroZa.Services;

namespace ZenroZa.Tests
{
    public class StartAndTokenTests
    {
        /// <summary>
        /// With an empty token, the seven tabs must appear in this order, and the form must show
        /// its waiting state as soon as Ui.Run hands it over. No Loaded wait is made, and nothing
        /// is awaited, hence Task.CompletedTask.
        /// </summary>
        [Fact]
        public void Start_without_token_shows_the_seven_tabs_and_waits_for_the_token()
        {
            TestHost.FreshConfig(token: "");
            Ui.Run(ui =>
            {
                Assert.Equal(new[] { "Principal", "Dispositivos", "Download AFD", "Upload colaboradores", "Configurações", "Banco de Dados", "Recuperar eventos" },
                    ui.Control<TabControl>("tabMenu").TabPages.Cast<TabPage>().Select(t => t.Text));
                Assert.Equal("Aguardando token", ui.Control<Label>("lblProcessing").Text);
                Assert.True(ui.Control<TextBox>("txtToken").Visible);
                Assert.Contains("Aguardando token de autenticação", ui.Log);
                return Task.CompletedTask;
            });
        }

        /// <summary>
        /// The test waits for the token box to hide, which signals acceptance. The group's title
        /// must be logged, and the token and the company ID 77 must both be saved.
        /// </summary>
        [Fact]
        public void A_good_token_logs_the_group_and_saves_token_and_company()
        {
            TestHost.FreshConfig(token: "");
            Ui.Run(async ui =>
            {
                ui.Control<TextBox>("txtToken").Text = TestHost.Token;
                ui.Click("btnSaveToken");
                await Ui.Until(() => !ui.Control<TextBox>("txtToken").Visible);
                Assert.Contains("Grupo: Matriz Campinas", ui.Log);
            });
            var saved = JObject.Parse(TestHost.SavedConfig());
            Assert.Equal(TestHost.Token, (string)saved["Token"]);
            Assert.Equal(77, (int)saved["CompanyID"]);
        }

        /// <summary>
        /// After refusal, the token box stays visible and the company ID in the live configuration
        /// stays 0.
        /// </summary>
        [Fact]
        public void An_unknown_token_is_refused()
        {
            TestHost.FreshConfig(token: "");
            Ui.Run(async ui =>
            {
                ui.Control<TextBox>("txtToken").Text = "token-que-nao-existe";
                ui.Click("btnSaveToken");
                await Ui.Until(() => ui.Log.Contains("Token inválido"));
                Assert.DoesNotContain("Grupo:", ui.Log);
                Assert.True(ui.Control<TextBox>("txtToken").Visible);
                Assert.Equal(0, ConfigService.Instance.Config.CompanyID);
            });
        }

        [Fact]
        public void Removing_the_token_clears_it_and_shows_the_token_box()
        {
            TestHost.FreshConfig();
            Ui.Run(async ui =>
            {
                await ui.Loaded();
                ui.Click("btnRemoveToken");
                Assert.Equal("Token removido com sucesso", ui.Control<Label>("txtSaveSettingsLog").Text);
                // The token box is on the first tab. In WinForms a control on a tab page that
                // isn't shown reports Visible as false, so that tab must be selected first.
                ui.Control<TabControl>("tabMenu").SelectedIndex = 0;
                Assert.True(ui.Control<TextBox>("txtToken").Visible);
            });
            // The token is saved as an empty string, not as null.
            Assert.Equal("", (string)JObject.Parse(TestHost.SavedConfig())["Token"]);
        }

        /// <summary>
        /// The test waits until the last device's title is logged, which marks the end of the
        /// listing. The log must then hold the group, the device count and each device's title with
        /// its address and port.
        /// </summary>
        [Fact]
        public void Testing_the_connection_lists_the_group_and_its_devices()
        {
            TestHost.FreshConfig();
            Ui.Run(async ui =>
            {
                await ui.Loaded();
                ui.Click("btnTestConnection");
                await Ui.Until(() => ui.Log.Contains("Almoxarifado"));
                Assert.Contains("Grupo: Matriz Campinas", ui.Log);
                Assert.Contains("Encontrado(s) 2 dispositivo(s) no grupo 'Matriz Campinas'", ui.Log);
                Assert.Contains("Recepção - 127.0.0.1:18101", ui.Log);
            });
        }

        /// <summary>
        /// The settings tab must show the configured AFD folder and the device interval of 60. The
        /// new AFD upload folder and the 15-minute download interval must be saved under
        /// Folders.UploadAFD and Syncintervals.AFDMinutes.
        /// </summary>
        [Fact]
        public void Settings_are_shown_from_the_config_and_saved_back()
        {
            var config = TestHost.FreshConfig();
            var newFolder = Path.Combine(Path.GetTempPath(), "zenroza-afd-upload");
            Ui.Run(async ui =>
            {
                await ui.Loaded();
                Assert.Equal(config.Folders.AFD, ui.Control<TextBox>("txtAFDDownloadPath").Text);
                Assert.Equal(60, ui.Control<NumericUpDown>("numDevicesUpdateInterval").Value);

                ui.Control<TextBox>("txtAFDUploadPath").Text = newFolder;
                ui.Control<NumericUpDown>("numAFDDownloadInterval").Value = 15;
                ui.Click("btnSaveSettings");
                // The label's exact text is the sign that the save has finished.
                await Ui.Until(() => ui.Control<Label>("txtSaveSettingsLog").Text == "Configurações salvas com sucesso");
            });
            var saved = JObject.Parse(TestHost.SavedConfig());
            Assert.Equal(newFolder, (string)saved["Folders"]["UploadAFD"]);
            Assert.Equal(15, (int)saved["Syncintervals"]["AFDMinutes"]);
        }
    }
}
