/*
 * Drives the database tab of the main form. It has three parallel panels (AFD, employees,
 * justifications), and each binds an enabled checkbox, connection string, query, database type
 * index and sync interval to ConfigService's DatabaseInfo. Each panel offers connection, query and
 * full sync tests through DatabaseService, with results written through AddLog. The
 * SyncDatabase*Async methods use the saved settings rather than the controls. The file also fills
 * the device combo from DevicesService and pulls a date range of events from the chosen device,
 * passing each event to IntelbrasService.AddEventAsync.
 */
using ZenroZa.Models;
using ZenroZa.Services;

namespace ZenroZa
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Setting CheckBox.Checked raises CheckedChanged when the value changes. If the handlers
        /// below are attached, loading can therefore trigger a Save of the same values.
        /// </summary>
        private void LoadDbInfo()
        {
            var db = ConfigService.Instance.Config.DatabaseInfo;
            LoadDbPanel(ckAfdDatabase, txtAfdDbConnection, txtAfdDbQuery, cbAfdDbType, numSyncAfd, db.AfdDbEnabled, db.AfdDbConn, db.AfdDbQuery, db.AfdDbType, db.AfdDbInterval);
            LoadDbPanel(ckEmpDatabase, txtEmpDbConnection, txtEmpDbQuery, cbEmpDbType, numSyncEmp, db.EmpDbEnabled, db.EmpDbConn, db.EmpDbQuery, db.EmpDbType, db.EmpDbInterval);
            LoadDbPanel(ckJustDatabase, txtJustDbConnection, txtJustDbQuery, cbJustDbType, numSyncJust, db.JustDbEnabled, db.JustDbConn, db.JustDbQuery, db.JustDbType, db.JustDbInterval);
        }

        /// <summary>
        /// A blank saved connection string leaves the textbox's current text in place, while the
        /// query is always overwritten. SelectedIndex throws ArgumentOutOfRangeException for a type
        /// outside -1..Items.Count-1. NumericUpDown.Value throws if the interval lies outside
        /// Minimum..Maximum. Saved values must therefore fit the designer's ranges.
        /// </summary>
        private static void LoadDbPanel(CheckBox enabled, TextBox conn, TextBox query, ComboBox type, NumericUpDown interval,
            bool dbEnabled, string dbConn, string dbQuery, int dbType, int dbInterval)
        {
            enabled.Checked = dbEnabled;
            if (!string.IsNullOrWhiteSpace(dbConn))
                conn.Text = dbConn;
            query.Text = dbQuery;
            type.SelectedIndex = dbType;
            interval.Value = dbInterval;
        }

        /// <summary>
        /// Copies all fifteen fields from the controls into the shared DatabaseInfo object in
        /// place, then persists the whole config. The (int) casts truncate the decimal interval, so
        /// 2.7 would be stored as 2.
        /// </summary>
        private void btnDbSave_Click(object sender, EventArgs e)
        {
            var db = ConfigService.Instance.Config.DatabaseInfo;

            db.AfdDbEnabled = ckAfdDatabase.Checked;
            db.AfdDbConn = txtAfdDbConnection.Text;
            db.AfdDbQuery = txtAfdDbQuery.Text;
            db.AfdDbType = cbAfdDbType.SelectedIndex;
            db.AfdDbInterval = (int)numSyncAfd.Value;

            db.EmpDbEnabled = ckEmpDatabase.Checked;
            db.EmpDbConn = txtEmpDbConnection.Text;
            db.EmpDbQuery = txtEmpDbQuery.Text;
            db.EmpDbType = cbEmpDbType.SelectedIndex;
            db.EmpDbInterval = (int)numSyncEmp.Value;

            db.JustDbEnabled = ckJustDatabase.Checked;
            db.JustDbConn = txtJustDbConnection.Text;
            db.JustDbQuery = txtJustDbQuery.Text;
            db.JustDbType = cbJustDbType.SelectedIndex;
            db.JustDbInterval = (int)numSyncJust.Value;

            ConfigService.Save(ConfigService.Instance.Config);
            AddLog("Configurações do banco de dados salvas com sucesso", false, true);
        }

        /// <summary>
        /// Each checkbox persists on toggle, independently of the Save button. Only the Enabled
        /// flag changes in the config; other edits stay in the controls until btnDbSave runs.
        /// </summary>
        private void ckAfdDatabase_CheckedChanged(object sender, EventArgs e)
        {
            ConfigService.Instance.Config.DatabaseInfo.AfdDbEnabled = ckAfdDatabase.Checked;
            ConfigService.Save(ConfigService.Instance.Config);
        }

        private void ckEmpDatabase_CheckedChanged(object sender, EventArgs e)
        {
            ConfigService.Instance.Config.DatabaseInfo.EmpDbEnabled = ckEmpDatabase.Checked;
            ConfigService.Save(ConfigService.Instance.Config);
        }

        private void ckJustDatabase_CheckedChanged(object sender, EventArgs e)
        {
            ConfigService.Instance.Config.DatabaseInfo.JustDbEnabled = ckJustDatabase.Checked;
            ConfigService.Save(ConfigService.Instance.Config);
        }

        private void btnAfdDbConnection_Click(object sender, EventArgs e) => TestDbConnection(txtAfdDbConnection, cbAfdDbType);

        private void btnEmpDbConnection_Click(object sender, EventArgs e) => TestDbConnection(txtEmpDbConnection, cbEmpDbType);

        private void btnJustDbConnection_Click(object sender, EventArgs e) => TestDbConnection(txtJustDbConnection, cbJustDbType);

        /// <summary>
        /// Uses the text and type currently on screen, not the saved settings, so a connection can
        /// be checked before saving. SelectedIndex is -1 if no type is chosen.
        /// </summary>
        private void TestDbConnection(TextBox conn, ComboBox type)
        {
            var connected = DatabaseService.SqlDbTestConnection(conn.Text, type.SelectedIndex);
            AddLog(connected ? "Conexão com o banco de dados bem-sucedida" : "Falha na conexão com o banco de dados", false, true);
        }

        private void btnAfdDbQuery_Click(object sender, EventArgs e) => TestDbQuery(txtAfdDbConnection, cbAfdDbType, txtAfdDbQuery);

        private void btnEmpDbQuery_Click(object sender, EventArgs e) => TestDbQuery(txtEmpDbConnection, cbEmpDbType, txtEmpDbQuery);

        private void btnJustDbQuery_Click(object sender, EventArgs e) => TestDbQuery(txtJustDbConnection, cbJustDbType, txtJustDbQuery);

        /// <summary>
        /// Like TestDbConnection, this runs the on-screen query against the on-screen connection
        /// and type, all unsaved.
        /// </summary>
        private void TestDbQuery(TextBox conn, ComboBox type, TextBox query)
        {
            var executed = DatabaseService.SQLDbTestQuery(conn.Text, type.SelectedIndex, query.Text);
            AddLog(executed ? "Consulta SQL executada com sucesso" : "Falha na execução da consulta SQL", false, true);
        }

        /// <summary>
        /// These test buttons run a full sync with the unsaved values on screen. The sync task is
        /// started by the call in the argument list and is only awaited inside LogDbSyncAsync.
        /// </summary>
        private async void btnDbAfdTest_Click(object sender, EventArgs e) =>
            await LogDbSyncAsync("AFD", DatabaseService.AfdSyncDatabase(txtAfdDbConnection.Text, txtAfdDbQuery.Text, cbAfdDbType.SelectedIndex));

        private async void btnDbEmpTest_Click(object sender, EventArgs e) =>
            await LogDbSyncAsync("colaboradores", DatabaseService.EmpSyncDatabase(txtEmpDbConnection.Text, txtEmpDbQuery.Text, cbEmpDbType.SelectedIndex));

        private async void btnDbJustTest_Click(object sender, EventArgs e) =>
            await LogDbSyncAsync("justificativas", DatabaseService.JustSyncDatabase(txtJustDbConnection.Text, txtJustDbQuery.Text, cbJustDbType.SelectedIndex));

        /// <summary>
        /// Reads the saved DatabaseInfo, so edits not yet saved with btnDbSave have no effect here.
        /// The Enabled flag is not checked in this method.
        /// </summary>
        private async Task SyncDatabaseAfdAsync()
        {
            var db = ConfigService.Instance.Config.DatabaseInfo;
            await LogDbSyncAsync("AFD", DatabaseService.AfdSyncDatabase(db.AfdDbConn, db.AfdDbQuery, db.AfdDbType));
        }

        private async Task SyncDatabaseEmployeeAsync()
        {
            var db = ConfigService.Instance.Config.DatabaseInfo;
            await LogDbSyncAsync("colaboradores", DatabaseService.EmpSyncDatabase(db.EmpDbConn, db.EmpDbQuery, db.EmpDbType));
        }

        private async Task SyncDatabaseJustificationAsync()
        {
            var db = ConfigService.Instance.Config.DatabaseInfo;
            await LogDbSyncAsync("justificativas", DatabaseService.JustSyncDatabase(db.JustDbConn, db.JustDbQuery, db.JustDbType));
        }

        /// <summary>
        /// Takes a task that is already running; name only fills the message. For example, "AFD"
        /// logs "Sincronização de AFD pelo banco de dados concluída" on success. ErrorMessage is
        /// read only when IsSuccess is false.
        /// </summary>
        private async Task LogDbSyncAsync(string name, Task<ResultService> sync)
        {
            var result = await sync;
            AddLog(result.IsSuccess
                ? $"Sincronização de {name} pelo banco de dados concluída"
                : $"Erro na sincronização de {name} pelo banco de dados: {result.ErrorMessage}", false, true);
        }

        /// <summary>
        /// On failure the combo keeps its previous items. On success the items are replaced by
        /// DeviceModel objects shown through Title, which lets RecoverEventsAsync pattern-match
        /// SelectedItem back to DeviceModel.
        /// </summary>
        private async Task UpdateRecoverEventsPanelAsync()
        {
            var result = await DevicesService.GetDevicesAsync();
            if (!result.IsSuccess)
            {
                AddLog("Erro não identificado ao recuperar os dispositivos.", false, true);
                AddLog(result.ErrorMessage, false, true);
                return;
            }

            cboRecoverEventsFromDevice.DisplayMember = nameof(DeviceModel.Title);
            cboRecoverEventsFromDevice.Items.Clear();
            cboRecoverEventsFromDevice.Items.AddRange(result.Value.ToArray());
        }

        /// <summary>
        /// The finally pairs Processing(false) with Processing(true) even if the refresh throws.
        /// </summary>
        private async void btnUpdateDevicesCbo_Click(object sender, EventArgs e)
        {
            Processing(true);
            try
            {
                await UpdateRecoverEventsPanelAsync();
            }
            finally
            {
                Processing(false);
            }
        }

        private async void btnRecoverEvents_Click(object sender, EventArgs e)
        {
            await RecoverEventsAsync();
        }

        private async Task RecoverEventsAsync()
        {
            // Matches both "nothing selected" (null) and a wrong item type, and binds device
            // otherwise. Busy mode is not entered before this check.
            if (cboRecoverEventsFromDevice.SelectedItem is not DeviceModel device)
            {
                AddLog("Selecione um dispositivo para recuperar os eventos", true, true);
                return;
            }

            // The early return inside try still passes through finally, so Processing(false) runs
            // on every path from here on.
            Processing(true);
            try
            {
                AddLog($"Recuperando eventos do dispositivo {device.Title}", true, true);
                // Covers whole days: the end date is moved to midnight of the next day minus one
                // second. An end date of day D therefore becomes D 23:59:59, and the start becomes
                // 00:00:00 of its day.
                var events = await IntelbrasService.GetEventsAsync(device, dteStartDate.Value.Date, dteEndDate.Value.Date.AddDays(1).AddSeconds(-1));
                if (!events.IsSuccess)
                {
                    AddLog("Erro ao recuperar os eventos do dispositivo", false, true);
                    AddLog(events.ErrorMessage, false, true);
                    return;
                }

                // Events are sent one at a time in order. A failed send is logged with the
                // employee and timestamp, and the loop goes on. For example, 10 events with 2
                // failures end with "Eventos enviados: 8 de 10".
                var sent = 0;
                foreach (var attendance in events.Value)
                {
                    var result = await IntelbrasService.AddEventAsync(attendance, device);
                    if (result.IsSuccess)
                        sent++;
                    else
                        AddLog($"Erro ao enviar o evento de {attendance.EmployeeID} em {attendance.EventDateTime:dd-MM-yyyy HH:mm:ss}: {result.ErrorMessage}", false, true);
                }

                AddLog($"Eventos enviados: {sent} de {events.Value.Count}", false, true);
            }
            finally
            {
                Processing(false);
            }
        }

        private async void btnVersion_Click(object sender, EventArgs e)
        {
            await UpdateChecker.CheckForUpdatesAsync();
        }
    }
}
