using Newtonsoft.Json.Linq;
using Xunit;
using ZenroZa.Models;
using ZenroZa.Services;

namespace ZenroZa.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public void The_database_tab_shows_the_saved_values_and_saves_them_back()
        {
            var config = TestHost.FreshConfig();
            config.DatabaseInfo = new DatabaseInfo
            {
                AfdDbEnabled = true, AfdDbConn = TestHost.DbConn, AfdDbQuery = "SELECT * FROM marcacoes", AfdDbType = 0, AfdDbInterval = 7
            };
            // Saved before Ui.Run so that the form loads these values instead of the fresh
            // defaults.
            ConfigService.Save(config);

            Ui.Run(async ui =>
            {
                await ui.Loaded();
                Assert.True(ui.Control<CheckBox>("ckAfdDatabase").Checked);
                Assert.Equal(TestHost.DbConn, ui.Control<TextBox>("txtAfdDbConnection").Text);
                Assert.Equal("SELECT * FROM marcacoes", ui.Control<TextBox>("txtAfdDbQuery").Text);
                Assert.Equal(0, ui.Control<ComboBox>("cbAfdDbType").SelectedIndex);
                Assert.Equal(7, ui.Control<NumericUpDown>("numSyncAfd").Value);
                Assert.StartsWith("Server=[servidor]", ui.Control<TextBox>("txtEmpDbConnection").Text);
                Assert.Equal(1, ui.Control<ComboBox>("cbEmpDbType").SelectedIndex);

                ui.Control<TextBox>("txtJustDbQuery").Text = "SELECT * FROM justificativas";
                ui.Control<NumericUpDown>("numSyncJust").Value = 30;
                ui.Click("btnDbSave");
                Assert.Contains("Configurações do banco de dados salvas com sucesso", ui.Log);

                ui.Control<CheckBox>("ckAfdDatabase").Checked = false;
                ui.Control<CheckBox>("ckEmpDatabase").Checked = true;
                ui.Control<CheckBox>("ckJustDatabase").Checked = true;
            });

            var saved = JObject.Parse(TestHost.SavedConfig())["DatabaseInfo"];
            Assert.Equal("SELECT * FROM justificativas", (string)saved["JustDbQuery"]);
            Assert.Equal(30, (int)saved["JustDbInterval"]);
            // AfdDbConn was never edited in the form, so it must come through the save unchanged.
            Assert.Equal(TestHost.DbConn, (string)saved["AfdDbConn"]);
            Assert.False((bool)saved["AfdDbEnabled"]);
            Assert.True((bool)saved["EmpDbEnabled"]);
            Assert.True((bool)saved["JustDbEnabled"]);
        }

        /// <summary>
        /// Each data row names a panel prefix, which builds the control names below, along with
        /// that panel's three buttons, a query, the route the synchronization posts to, and one
        /// column with the value expected in the first row sent. The connection and query checks
        /// are asserted straight after their clicks, so they finish before Click returns. The
        /// synchronization is awaited on its log line.
        /// </summary>
        [Theory]
        [InlineData("Afd", "btnAfdDbConnection", "btnAfdDbQuery", "btnDbAfdTest", "SELECT * FROM marcacoes", "api/zenroza/DbAfd", "Documento", "011122233344")]
        [InlineData("Emp", "btnEmpDbConnection", "btnEmpDbQuery", "btnDbEmpTest", "SELECT * FROM colaboradores", "api/zenroza/DbEmployee", "FullName", "Ana Souza")]
        [InlineData("Just", "btnJustDbConnection", "btnJustDbQuery", "btnDbJustTest", "SELECT * FROM justificativas", "api/zenroza/DbJustifation", "AllowanceNote", "Atestado médico")]
        public void Each_database_panel_tests_its_connection_query_and_synchronization(
            string panel, string connectionButton, string queryButton, string syncButton, string query, string route, string field, string firstValue)
        {
            TestHost.FreshConfig();
            var before = TestHost.Cloud.Received(route).Count;
            var ui = Ui.Run(async ui =>
            {
                await ui.Loaded();
                ui.Control<TextBox>($"txt{panel}DbConnection").Text = TestHost.DbConn;
                ui.Control<TextBox>($"txt{panel}DbQuery").Text = query;
                ui.Control<ComboBox>($"cb{panel}DbType").SelectedIndex = 0;

                ui.Click(connectionButton);
                Assert.Contains("Conexão com o banco de dados bem-sucedida", ui.Log);
                ui.Click(queryButton);
                Assert.Contains("Consulta SQL executada com sucesso", ui.Log);
                ui.Click(syncButton);
                await Ui.Until(() => ui.Log.Contains("pelo banco de dados concluída"));
            });

            // Two boxes are expected, one for the connection test and one for the query test. The
            // synchronization adds none.
            Assert.Equal(new[] { "Sucesso", "Sucesso" }, ui.Boxes);
            // Assert.Single requires exactly one post on the route in this run, so every row of
            // these queries must fit in one block.
            var rows = JArray.Parse(Assert.Single(TestHost.Cloud.Received(route).Skip(before)).Body);
            Assert.Equal(firstValue, (string)rows[0].Get(field));
        }

        /// <summary>
        /// Runs without the form. For both database types, a query lacking required columns fails
        /// with its message, and so does a query returning no rows. AfdLastDate is then set to
        /// 17:00 on the day of the seeded markings. After that, the AFD synchronization must post a
        /// single row and save 17:31 as the new AfdLastDate.
        /// </summary>
        [Fact]
        public void Synchronization_needs_the_required_columns_rows_and_keeps_the_last_AFD_date()
        {
            var config = TestHost.FreshConfig();
            var before = TestHost.Cloud.Received("api/zenroza/DbAfd").Count;
            Ui.Run(async ui =>
            {
                foreach (var dbtype in new[] { 0, 1 })
                {
                    var missing = await DatabaseService.EmpSyncDatabase(TestHost.DbConn, "SELECT FirstName, LastName, FullName FROM colaboradores", dbtype);
                    Assert.Equal("Não possui colunas obrigatórias.", missing.ErrorMessage);
                    // WHERE 1 = 0 keeps all the columns but returns no rows, so this case hits the
                    // empty-result message and not the missing-column one.
                    var empty = await DatabaseService.JustSyncDatabase(TestHost.DbConn, "SELECT * FROM justificativas WHERE 1 = 0", dbtype);
                    Assert.Equal("Não foi encontrada linhas para processamento.", empty.ErrorMessage);
                }
                // SQL Server needs EmployerVAT, Oracle needs EmployerImportRef
                Assert.True((await DatabaseService.EmpSyncDatabase(TestHost.DbConn, "SELECT FirstName, LastName, FullName, Email, EmployerImportRef FROM colaboradores", 1)).IsSuccess);
                Assert.False((await DatabaseService.EmpSyncDatabase(TestHost.DbConn, "SELECT FirstName, LastName, FullName, Email, EmployerImportRef FROM colaboradores", 0)).IsSuccess);

                config.DatabaseInfo.AfdLastDate = new DateTime(2026, 12, 5, 17, 0, 0);
                Assert.True((await DatabaseService.AfdSyncDatabase(TestHost.DbConn, "SELECT * FROM marcacoes", 0)).IsSuccess);
            }, withForm: false);

            var sent = JArray.Parse(Assert.Single(TestHost.Cloud.Received("api/zenroza/DbAfd").Skip(before)).Body);
            // Only one marking is expected after 17:00. Its date is sent in DtMarcacao in
            // year-month-day form.
            Assert.Equal("2026-12-05", (string)Assert.Single(sent).Get("DtMarcacao"));
            Assert.Equal(new DateTime(2026, 12, 5, 17, 31, 0), (DateTime)JObject.Parse(TestHost.SavedConfig())["DatabaseInfo"]["AfdLastDate"]);
        }

        /// <summary>
        /// The shared FROM clause yields seq 1 to 1500 newest first, with each AFD marking seq
        /// minutes after midnight of the start day. The first run must post 1000 rows and then 500,
        /// oldest first, even though the query returns them in the other order. The last time sent
        /// is seq 1500, which is 01:00 on the next day. Less two minutes gives 00:58, so the second
        /// run sends only seq 1498, 1499 and 1500, which are the three rows expected in the third
        /// post.
        /// </summary>
        [Fact]
        public void Synchronization_sends_every_row_in_blocks_of_1000_and_takes_nulls_in_optional_columns()
        {
            TestHost.FreshConfig();
            const string rows = " FROM seq_1_to_1500 ORDER BY seq DESC";
            const string afd = "SELECT '011122233344' AS PIS, NULL AS NSR, DATE_FORMAT(DATE_ADD('2026-12-01', INTERVAL seq MINUTE), '%Y-%m-%d') AS DataMarcacao, " +
                               "DATE_FORMAT(DATE_ADD('2026-12-01', INTERVAL seq MINUTE), '%H:%i:%s') AS HoraMarcacao" + rows;
            var before = new[] { "DbAfd", "DbEmployee", "DbJustifation" }.ToDictionary(r => r, r => TestHost.Cloud.Received("api/zenroza/" + r).Count);
            Ui.Run(async ui =>
            {
                // Oracle
                Assert.True((await DatabaseService.AfdSyncDatabase(TestHost.DbConn, afd, 1)).IsSuccess);
                Assert.True((await DatabaseService.AfdSyncDatabase(TestHost.DbConn, afd, 1)).IsSuccess);
                // AllowanceNote is NULL in every row, yet the justification synchronization must
                // still succeed.
                Assert.True((await DatabaseService.JustSyncDatabase(TestHost.DbConn,
                    "SELECT CONCAT('E', seq) AS EmployeeNumber, TIMESTAMP('2026-12-03') AS FromDate, TIMESTAMP('2026-12-04') AS ToDate, NULL AS AllowanceNote" + rows, 1)).IsSuccess);
                // SQL Server
                Assert.True((await DatabaseService.EmpSyncDatabase(TestHost.DbConn,
                    "SELECT CONCAT('N', seq) AS FirstName, 'T' AS LastName, CONCAT('N', seq, ' T') AS FullName, 'n@exemplo.com' AS Email, '12345678000190' AS EmployerVAT, NULL AS MiddleName" + rows, 0)).IsSuccess);
            }, withForm: false);

            // For each route, the posts made in this run in the order received, each parsed as one
            // JSON array.
            var sent = before.ToDictionary(b => b.Key, b => TestHost.Cloud.Received("api/zenroza/" + b.Key).Skip(b.Value).Select(r => JArray.Parse(r.Body)).ToList());
            // oldest first, then only what is not older than the last date sent (less two minutes)
            Assert.Equal(new[] { 1000, 500, 3 }, sent["DbAfd"].Select(b => b.Count));
            // 00:01:00 is seq 1, the oldest marking, which shows the rows were reordered before
            // sending.
            Assert.Equal("00:01:00", (string)sent["DbAfd"][0][0].Get("HrMarcacao"));
            // A NULL NSR is sent as an empty string, not as a JSON null.
            Assert.Equal("", (string)sent["DbAfd"][0][0].Get("NSR"));
            Assert.Equal(new[] { 1000, 500 }, sent["DbEmployee"].Select(b => b.Count));
            Assert.Equal(new[] { 1000, 500 }, sent["DbJustifation"].Select(b => b.Count));
        }

        /// <summary>
        /// The nowhere connection string points at port 1 on the local machine, so connecting
        /// fails. The four calls are a connection test for each type, a whitespace-only query and
        /// an AFD synchronization with type 1. Following the comment below, type 1 shows no box, so
        /// the error box must come from the type 0 connection test and the warning box from the
        /// blank type 0 query.
        /// </summary>
        [Fact]
        public void Failed_connections_and_empty_queries_are_reported()
        {
            TestHost.FreshConfig();
            const string nowhere = "Server=127.0.0.1;Port=1;Database=zenroza_demo;User ID=zenroza;Password=zenroza";
            var ui = Ui.Run(async ui =>
            {
                Assert.False(DatabaseService.SqlDbTestConnection(nowhere, 0));
                Assert.False(DatabaseService.SqlDbTestConnection(nowhere, 1));
                Assert.False(DatabaseService.SQLDbTestQuery(TestHost.DbConn, 0, " "));
                Assert.Equal("Falha ao conectar no banco de dados!", (await DatabaseService.AfdSyncDatabase(nowhere, "SELECT * FROM marcacoes", 1)).ErrorMessage);
            }, withForm: false);

            // SQL Server errors are shown, Oracle errors only written to the console
            Assert.Equal(new[] { "Erro", "Aviso" }, ui.Boxes);
        }
    }
}
