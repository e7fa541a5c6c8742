/*
 * Runs the main form's startup, token handling, logging and device synchronization. On
 * construction the form reads the stored token and checks it by fetching the device group from the
 * cloud; a missing or rejected token shows the token prompt and keeps the action buttons disabled.
 * A full device update fetches the device list and handles each device in turn: set the clock,
 * configure the event server, load employee changes into shared lists, then delete, upload and
 * mark the device synced. Those per-device lists are form fields reset on every device, so the
 * steps must run in this order and one device at a time. AddLog is the single output path and can
 * be called from any thread.
 */
using RestSharp;
using ZenroZa.Helpers;
using ZenroZa.Models;
using ZenroZa.Services;

namespace ZenroZa
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Last, last automatic and next run times for the three scheduled jobs (AFD download,
        /// device update, employee upload); each stays null until a value is assigned.
        /// </summary>
        private DateTime? lastAFDDownload;
        private DateTime? lastAFDAutoDownload;
        private DateTime? nextAFDDownload;
        private DateTime? lastDevicesUpdate;
        private DateTime? lastDevicesAutoUpdate;
        private DateTime? nextDevicesUpdate;
        private DateTime? lastEmployeesUpload;
        private DateTime? lastEmployeesAutoUpload;
        private DateTime? nextEmployeesUpload;

        private System.ComponentModel.IContainer components;
        private DateTimePicker dteEndDate;
        private Label lblStartDate;
        private Label lblEndDate;
        private DateTimePicker dteStartDate;
        private Button btnUpdateDevicesCbo;
        private Label lblRecoverEventsFromDevice;
        private CheckBox chkRecoverImages;
        private Button btnRecoverEvents;
        private ComboBox cboRecoverEventsFromDevice;
        private TabPage tabRecoverEvents;
        private TextBox txtReferenceUploadPath;
        private Button btnReferenceUploadPath;
        private Label lblReferenceUploadPath;
        private Button btnDbSave;
        private NotifyIcon trayIcon;
        private Button btnRemoveToken;
        private FlowLayoutPanel EmployeesUploadProcessedFilesPanel;
        private Label lblEmployeesUploadPendingFilesTitle;
        private LinkLabel lblAccessTwoEmployeesImport;
        private Label lblNextEmployeesUpload;
        private Label lblLastEmployeesUpload;
        private Label lblTimerIsOnEmployeesUploadTab;
        private NumericUpDown numEmployeesUploadInterval;
        private NumericUpDown numAFDDownloadInterval;
        private NumericUpDown numDevicesUpdateInterval;
        private Label lblEmployeesUploadInterval;
        private Label lblAFDDownloadInterval;
        private Label lblDevicesUpdateInterval;
        private Label lblIntervals;
        private Label lblPaths;
        private Label txtSaveSettingsLog;
        private TextBox txtEmployeesUploadPath;
        private Label lblEmployeesUploadPath;
        private Button btnEmployeesUploadPath;
        private Button btnSaveSettings;
        private TextBox txtAFDDownloadPath;
        private Label lblAFDDownloadPath;
        private Button btnAFDDownloadPath;
        private FlowLayoutPanel DevicesPanel;
        private Label lblNextDevicesUpdate;
        private Label lblLastDevicesUpdate;
        private TabPage tabEmployeesUpload;
        private TabPage tabDevices;
        private Label lblTimerIsOnDevicesTab;
        private Label lblLastAFDDownload;
        private Label lblNextAFDDownload;
        private Label lblTimerIsOnAFDDownloadTab;
        private FlowLayoutPanel EmployersAFDDownloadPanel;
        private TabPage tabEmployersAFDDownload;
        private TabPage tabSettings;
        private TabControl tabMenu;
        private TabPage tabMain;
        private CheckBox chkEmployeeNumberIsPK;
        private Button btnTestDevices;
        private Button btnTestConnection;
        private TextBox txtLog;
        private Button btnUpdateDevices;
        private PictureBox pictureBox1;
        private Label lblProcessing;
        private Button btnUpload;
        private Button btnDownloadAFD;
        private TextBox txtToken;
        private Label lblToken;
        private Button btnSaveToken;
        private CheckBox chkTimer;
        private ProgressBar progressBar;
        private TabPage tabDatabase;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private Panel panel1;
        private Button btnDbAfdTest;
        private Label label9;
        private NumericUpDown numSyncAfd;
        private Label label1;
        private CheckBox ckAfdDatabase;
        private TextBox txtAfdDbQuery;
        private Label label4;
        private ComboBox cbAfdDbType;
        private Button btnAfdDbQuery;
        private Label label3;
        private Button btnAfdDbConnection;
        private Label label2;
        private TextBox txtAfdDbConnection;
        private TabPage tabPage2;
        private Panel panel2;
        private Button btnDbEmpTest;
        private Label label10;
        private NumericUpDown numSyncEmp;
        private Button btnEmpDbQuery;
        private Label label7;
        private CheckBox ckEmpDatabase;
        private TextBox txtEmpDbQuery;
        private Label label5;
        private ComboBox cbEmpDbType;
        private Button button1;
        private Label label6;
        private Button btnEmpDbConnection;
        private Label label8;
        private TextBox txtEmpDbConnection;
        private TabPage tabPage3;
        private Panel panel3;
        private Button btnDbJustTest;
        private Label label11;
        private NumericUpDown numSyncJust;
        private Button btnJustDbQuery;
        private Label label12;
        private CheckBox ckJustDatabase;
        private TextBox txtJustDbQuery;
        private Label label13;
        private ComboBox cbJustDbType;
        private Button button4;
        private Label label14;
        private Button btnJustDbConnection;
        private Label label15;
        private TextBox txtJustDbConnection;
        private Label lblAFDUploadPath;
        private NumericUpDown numAFDUploadInterval;
        private Label lblAFDUploadInterval;
        private Button btnAFDUploadPath;
        private TextBox txtAFDUploadPath;
        private Button btnVersion;

        /// <summary>
        /// Builds the window, sets the title from the assembly version, copies the
        /// EmployeeNumberIsPK setting into its checkbox and starts the token check.
        /// </summary>
        public frmMain()
        {
            InitializeComponent();

            var version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            if (version != null)
                Text = "ZenroZa" + $" - {version.Major}.{version.Minor}.{version.Build}";
            else
                Text = "ZenroZa";

            this.chkEmployeeNumberIsPK.Checked = ConfigService.Instance.Config.EmployeeNumberIsPK;
            
            // The call is not awaited: the constructor continues once TestConnection reaches its
            // first await, and the rest of the token check finishes later on the UI thread.
            TestConnection();

            Shown += frmMain_Shown;
            // TaskExecuted is a static event, so its messages can arrive from any thread;
            // AddLogTask sends them through AddLog, which moves the work to the UI thread.
            TaskSchedulerService.TaskExecuted += AddLogTask;
        }

        /// <summary>
        /// Fills every panel in a fixed sequence, each awaited before the next, and then loads the
        /// database settings.
        /// </summary>
        private async void frmMain_Load(object sender, EventArgs e)
        {
            // A null, empty or whitespace token counts as missing, and the form is left with its
            // panels unfilled.
            if (ConfigService.Instance.Config.Token == null || string.IsNullOrWhiteSpace(ConfigService.Instance.Config.Token))
                return;

            await UpdateEmployersAFDDownloadPanelAsync();
            await UpdateDevicesPanelAsync();
            await UpdateEmployeesUploadPanelAsync();
            await UpdateSettingsPanelAsync();
            await UpdateRecoverEventsPanelAsync();
            LoadDbInfo();
        }
        /// <summary>
        /// Logs a fixed label without clearing the log or changing any state.
        /// </summary>
        private void DailyTask()
        {
            AddLog("Horário", false);
        }

        private void RecurringTask()
        {
            AddLog("Recorrente", false);
        }

        private void frmMain_Shown(object? sender, EventArgs e)
        {
            txtToken.Focus();
        }

        /// <summary>
        /// GetToken runs first so the prompt appears at once when there is no token; the cloud
        /// check only runs when a token is present.
        /// </summary>
        async Task TestConnection()
        {
            GetToken();

            if (ConfigService.Instance.Config.Token == null || string.IsNullOrWhiteSpace(ConfigService.Instance.Config.Token))
                return;

            await ValidateToken();
        }

        /// <summary>
        /// Switches the token controls between their two states. They are hidden first and shown
        /// again only when the stored token is missing. Processing(true, ...) then also disables
        /// the action buttons, so they stay disabled until a later Processing(false), for example
        /// the one in GetDeviceGroupAsync.
        /// </summary>
        private void GetToken()
        {
            // Clearing the label here is the only reset for a present token; the buttons are not
            // re-enabled by this method.
            lblProcessing.Text = "";
            btnSaveToken.Visible = false;
            txtToken.Visible = false;
            lblToken.Visible = false;

            if (ConfigService.Instance.Config.Token == null || string.IsNullOrWhiteSpace(ConfigService.Instance.Config.Token))
            {
                Processing(true, "Aguardando token");
                btnSaveToken.Visible = true;
                txtToken.Visible = true;
                lblToken.Visible = true;

                AddLog("Aguardando token de autenticação...");
                txtToken.Focus();          
                return;
            }          
        }

        /// <summary>
        /// The token is placed in the live config before validation so that the calls that follow
        /// use it. It is saved afterwards: a rejected token has already been blanked by
        /// ValidateToken, so the saved config then holds an empty token.
        /// </summary>
        private async void btnSaveToken_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrWhiteSpace(txtToken.Text))
                return;

            ConfigService.Instance.Config.Token = txtToken.Text;
            await ValidateToken();
            ConfigService.Save(ConfigService.Instance.Config);
        }

        /// <summary>
        /// Treats a device group with CompanyID 0 as a rejected token. GetDeviceGroupAsync replaces
        /// DeviceGroup with a new model before each request, so any failure, whether an error
        /// result or an exception, also reaches the else branch.
        /// </summary>
        async Task ValidateToken()
        {
            await GetDeviceGroupAsync();

            if (DeviceGroup.CompanyID != 0)
            {
                ConfigService.Instance.Config.CompanyID = DeviceGroup.CompanyID;
                // A valid token is saved here together with the company ID, which makes the later
                // save in btnSaveToken_Click a second write of the same values.
                ConfigService.Save(ConfigService.Instance.Config);
            }
            else
            {
                AddLog("Token inválido\r\nValide se todo o código foi inserido", true);
                // The token is cleared only in memory; it reaches disk when the caller saves.
                ConfigService.Instance.Config.Token = "";
            }

            // With the token now either valid or blank, GetToken hides the prompt or shows it
            // again.
            GetToken();
        }

        /// <summary>
        /// Blanks and saves the token, empties the text box and shows a confirmation, then calls
        /// GetToken to show the prompt and disable the action buttons.
        /// </summary>
        private void RemoveToken()
        {
            ConfigService.Instance.Config.Token = "";
            ConfigService.Save(ConfigService.Instance.Config);

            // The InvokeRequired checks let this method update the controls when it runs on a
            // thread other than the UI thread.
            if (txtToken.InvokeRequired)
                txtToken.Invoke(() => txtToken.Text = string.Empty);
            else
                txtToken.Text = string.Empty;

            if (txtSaveSettingsLog.InvokeRequired)
                txtSaveSettingsLog.Invoke(() =>
                {
                    txtSaveSettingsLog.Text = "Token removido com sucesso";
                    txtSaveSettingsLog.Visible = true;
                });
            else
            {
                txtSaveSettingsLog.Text = "Token removido com sucesso";
                txtSaveSettingsLog.Visible = true;
            }

            GetToken();
        }

        private void btnRemoveToken_Click(object sender, EventArgs e)
        {
            RemoveToken();
        }

        /// <summary>
        /// Loads the account's device group into the DeviceGroup field, which ValidateToken checks
        /// and the device logs show by title.
        /// </summary>
        private async Task GetDeviceGroupAsync()
        {
            // Resetting first stops a group from an earlier token from surviving a failed request.
            DeviceGroup = new DeviceGroupModel();
            Processing(true);
            try
            {
                // Passing true clears the log, so each connection test starts a fresh log.
                AddLog("Recuperando informações da conta...", true);
                var result = await DevicesService.GetDeviceGroupAsync();
                if (!result.IsSuccess)
                {
                    AddLog("Erro não identificado ao recuperar as configurações.");
                    AddLog(result.ErrorMessage);
                    return;
                }
                DeviceGroup = result.Value;

                AddLog("Grupo: " + DeviceGroup.Title);
                AddLog("Conexão com sucesso nos serviços em nuvem da TWO");

            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex); // envia para o Sentry
                AddLog("Erro não identificado com a conexão.\r\nVerifique se possui acesso à internet ou se há algum bloqueio firewall.\r\nEnd Point: " + Constants.EndPoint);
                AddLog(ex.Message);
            }
            finally
            {
                // Runs on every path, including the early return, so the buttons are always
                // re-enabled.
                Processing(false);
            }
        }


        /// <summary>
        /// Enables or disables the seven action buttons together and shows the given label while
        /// work runs. Callers pair a true call with a false call in a finally block.
        /// </summary>
        private void Processing(bool isProcessing, string label = "Processando operação")
        {
            btnTestConnection.Enabled = !isProcessing;
            btnTestDevices.Enabled = !isProcessing;
            btnUpdateDevices.Enabled = !isProcessing;
            btnUpload.Enabled = !isProcessing;
            btnDownloadAFD.Enabled = !isProcessing;
            btnRecoverEvents.Enabled = !isProcessing;
            btnUpdateDevicesCbo.Enabled = !isProcessing;

            if (isProcessing)
            {
                lblProcessing.Text = label;
                return;
            }
            lblProcessing.Text = "";
        }

        /// <summary>
        /// Lists the devices and queries each one in turn. User and face counts are requested only
        /// after the system info call for that device succeeds.
        /// </summary>
        private async void btnTestDevices_Click(object sender, EventArgs e)
        {
            Processing(true);
            try
            {
                AddLog("Iniciando testes de dispositivo", true);
                var result = await DevicesService.GetDevicesAsync();
                if (!result.IsSuccess)
                {
                    AddLog("Erro não identificado ao recuperar os dispositivos.");
                    AddLog(result.ErrorMessage);
                    return;
                }

                var devices = result.Value;

                AddLog("", false, false);
                AddLog($"Encontrado(s) {devices.Count} dispositivo(s) no grupo '{DeviceGroup.Title}'", false, false);
                foreach (var device in devices)
                {
                    AddLog("============================", false, false);
                    AddLog($"{device.Title} - {device.IP}:{device.Port}");

                    var resultSystemInfo = await IntelbrasService.GetSystemInfoAsync(device);
                    if (resultSystemInfo.IsSuccess)
                    {
                        AddLog(resultSystemInfo.Value);
                        var usersCount = await IntelbrasService.GetUsersCountAsync<int>(device);
                        var facesCount = await IntelbrasService.GetFacesCountAsync<int>(device);

                        AddLog($"Quantidade de colaboradores cadastrados: {usersCount.Value}");
                        AddLog($"Quantidade de referências cadastradas: {facesCount.Value}");
                    }
                    else
                    {
                        AddLog("Erro na verificação");
                        AddLog(resultSystemInfo.ErrorMessage);
                    }

                }
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex); // envia para o Sentry
                AddLog(ex.Message);
            }
            finally
            {
                Processing(false);
            }
        }

        /// <summary>
        /// Refreshes the device group, logging any failure, and then lists the devices without
        /// contacting them.
        /// </summary>
        private async void btnTestConnection_Click(object sender, EventArgs e)
        {
            await GetDeviceGroupAsync();
            await ListDevicesAsync();
        }

        /// <summary>
        /// Logs each ARP table entry as tab-separated manufacturer, IP, MAC and type.
        /// </summary>
        private async Task ListNetworkDevices()
        {
            var arpItems = await ScanService.GetArpResult();

            foreach (var item in arpItems)
            {
                AddLog($"{item.Manufacturer}\t{item.IPAddress}\t{item.MacAddress}\t{item.Type}");
            }

            AddLog("terminou");
        }


        /// <summary>
        /// Logs the title and address of each device; on error it logs the message and stops.
        /// </summary>
        private async Task ListDevicesAsync()
        {
            var result = await DevicesService.GetDevicesAsync();
            if (!result.IsSuccess)
            {
                AddLog("Erro não identificado ao recuperar os dispositivos.");
                AddLog(result.ErrorMessage);
                return;
            }

            var devices = result.Value;

            AddLog("", false, false);
            AddLog($"Encontrado(s) {devices.Count} dispositivo(s) no grupo '{DeviceGroup.Title}'", false, false);
            foreach (var device in devices)
            {
                AddLog($"{device.Title} - {device.IP}:{device.Port}", false, false);
            }
        }


        /// <summary>
        /// Matches the one-argument TaskExecuted signature and calls AddLog with its defaults: no
        /// clearing, with a timestamp.
        /// </summary>
        private void AddLogTask(string message)
        {
            AddLog(message);
        }

        /// <summary>
        /// Number of entries appended since the log was last cleared; an entry may hold several
        /// text lines.
        /// </summary>
        int logLinesCount = 0;
        /// <summary>
        /// Appends one entry to the log box, or clears it first when asked. Null messages are
        /// dropped. A call from another thread is passed to the UI thread with Invoke, which blocks
        /// until the recursive call has run there.
        /// </summary>
        private void AddLog(string message, bool clear = false, bool showDate = true)
        {
            if (message is null)
                return;

            if (txtLog.InvokeRequired)
            {
                txtLog.Invoke(new Action(() =>
                {
                    AddLog(message, clear, showDate);
                }));
                return;
            }

            string strEnv = Environment.NewLine;
            // Each entry gets a timestamp prefix in day-month-year (two-digit year) and 24-hour
            // time; showDate false removes it.
            string strDate = $"{DateTime.Now:dd-MM-yy HH:mm:ss} - ";

            // Caps the box: after 1001 entries the counter reads 1001, so the next call clears the
            // box and that entry becomes the first again.
            if (logLinesCount > 1000)
                clear = true;

            if (clear)
            {
                txtLog.Text = "";
                // After a clear no newline is added, so the first entry does not start with a
                // blank line.
                strEnv = "";
                logLinesCount = 0;
            }

            if (!showDate)
                strDate = "";

                // Appending rebuilds the whole text string on each call, and the entry cap keeps
                // its size bounded.
                txtLog.Text += strEnv + strDate + message;
            logLinesCount++;
        }


        /// <summary>
        /// Current account group, replaced by each GetDeviceGroupAsync call.
        /// </summary>
        DeviceGroupModel DeviceGroup = new DeviceGroupModel();

        /// <summary>
        /// Working lists for the device being synced. LoadEmployeesAsync replaces them for each
        /// device, and the later steps of UpdateDevice read them, so they hold only one device's
        /// data at a time.
        /// </summary>
        List<EmployeesModel> employees = new List<EmployeesModel>();
        List<EmployeesModel> employeesUpdate = new List<EmployeesModel>();
        List<EmployeeChangeModel> employeesDelete = new List<EmployeeChangeModel>();
        List<EmployeesModel> employeesReference = new List<EmployeesModel>();
        List<UploadedFileModel> processedFiles = new List<UploadedFileModel>();
        /// <summary>
        /// GETs the device's employee list with the stored token in the AUTH-TOKEN header. A null
        /// response or an exception is logged and returns an empty list, so callers see a failure
        /// the same way as a device with no employees.
        /// </summary>
        private async Task<List<EmployeesModel>> GetEmployeesAsync(int deviceID)
        {
            try
            {
                using var rest = new RestClient(Constants.EndPoint);
                var request = new RestRequest($"v1/zenroza/employeesDevice/{deviceID}");
                request.AddHeader("AUTH-TOKEN", ConfigService.Instance.Config.Token);

                var employees = await rest.GetAsync<List<EmployeesModel>>(request);
                if (employees == null)
                {
                    AddLog("Erro não identificado na recuperação dos colaboradores na TWO.");
                    return new List<EmployeesModel>();
                }
                    
                return employees;
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex); // envia para o Sentry
                AddLog("Erro não identificado na recuperação dos colaboradores na TWO.");
                AddLog(ex.Message);
            }

            return new List<EmployeesModel>();
        }

        /// <summary>
        /// Decides which employees to delete, upload and send references for on one device. All
        /// lists are reset first so nothing carries over from the previous device. An empty
        /// employee list returns with every list empty.
        /// </summary>
        private async Task LoadEmployeesAsync(DeviceModel device)
        {
            employees = await GetEmployeesAsync(device.DeviceID);
            employeesUpdate = new List<EmployeesModel>();
            employeesReference = new List<EmployeesModel>();
            employeesDelete = new List<EmployeeChangeModel>();

            if (employees.Count == 0)
                return;

            // A device that has synced before gets only the recorded changes; one that has never
            // synced (LastSynced null) gets everything.
            if (device.LastSynced != null)
            {
                var result = await EmployeesService.GetEmployeesChangesAsync(device.DeviceID);

                if (result.IsSuccess)
                {
                    if (result.Value != null)
                    {
                        //Colaboradores com referência marcados como Register pois são novos ou alterados
                        employeesUpdate = employees.Where(e => !string.IsNullOrEmpty(e.Reference) && result.Value.Exists(change => change.EmployeeID == e.EmployeeID && change.Register == true)).ToList();

                        //Colaboradores com referência presentes na lista de alterações
                        employeesReference = employees.Where(e => !string.IsNullOrEmpty(e.Reference) && result.Value.Exists(change => change.EmployeeID == e.EmployeeID)).ToList();

                        // Every changed ID is marked for deletion, including re-registered ones.
                        // For example, with employees A and C having references, B without one,
                        // and changes A (Register true), C (Register false) and D, the result is
                        // update [A], reference [A, C] and delete [A, C, D].
                        employeesDelete = result.Value.Select(change => new EmployeeChangeModel { EmployeeID = change.EmployeeID }).ToList();
                    }
                }
                else
                    AddLog(result.ErrorMessage);
            }
            else
            {
                // The full list is used for both updates and references, with nothing to delete;
                // both fields point to the same list instance as employees.
                employeesUpdate = employees;
                employeesReference = employees;
            }
        }

        /// <summary>
        /// Runs the full sync for one device in a fixed order: clock, event server, load changes,
        /// delete, upload users, upload references, mark synced. Deleting comes before uploading so
        /// changed employees are removed and then added again. Any exception is logged and ends
        /// this device only, and the device is not marked synced.
        /// </summary>
        private async Task UpdateDevice(DeviceModel device)
        {
            try
            {
                AddLog("============================", false);
                AddLog($"Dispositivo: {device.Title} - {device.IP}:{device.Port}");

                //Update Time
                await UpdateTimeAsync(device);

                //Update Webhook
                await UpdateWebhookAsync(device);

                //Load Users to Update
                await LoadEmployeesAsync(device);

                //Delete Users
                await DeleteUsersAsync(device);

                //Put Users
                await UpdateEmployeesAsync(device);

                //Update Templates
                await UpdateReferencesAsync(device);

                await SetDeviceSyncedAsync(device);
            }
            catch (Exception e)
            {
                AddLog(e.Message);
            }
        }

        /// <summary>
        /// Syncs every device in the group one after another, then records the run time and
        /// refreshes the devices panel. isAutoUpdate is passed on so a timed run can be recorded
        /// apart from a manual one.
        /// </summary>
        private async Task UpdateAllDevices(bool isAutoUpdate = false)
        {
            try
            {
                AddLog("Iniciando as configurações dos dispositivos", true);
                var result = await DevicesService.GetDevicesAsync();
                if(!result.IsSuccess)
                {
                    AddLog("Erro não identificado ao recuperar os dispositivos.");
                    AddLog(result.ErrorMessage);
                    // The attempt is recorded and the panel refreshed even when the device list
                    // could not be fetched.
                    await UpdateLastDevicesUpdate(true, isAutoUpdate);
                    await UpdateDevicesPanelAsync();
                    return;
                }

                var devices = result.Value;

                AddLog("", false, false);
                AddLog($"Encontrado(s) {devices.Count} dispositivo(s) no grupo '{DeviceGroup.Title}'", false, false);

                //Percore cada dispositivo encontrado
                foreach (var device in devices)
                {
                    await UpdateDevice(device);
                }

                //Fim do Processamento
                AddLog("Atualização finalizada");
                AddLog("============================");

                await UpdateLastDevicesUpdate(true, isAutoUpdate);
                await UpdateDevicesPanelAsync(devices);
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex); // envia para o Sentry
                AddLog(ex.Message);
            }
        }

        /// <summary>
        /// Manual trigger: it disables the buttons, runs a non-automatic update and always resets
        /// the progress bar and buttons afterwards.
        /// </summary>
        private async void btnUpdateDevices_Click(object sender, EventArgs e)
        {
            Processing(true);
            try
            {
                await UpdateAllDevices();
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex); // envia para o Sentry
                AddLog(ex.Message);
            }
            finally
            {
                progressBar.Value = 0;
                Processing(false);
            }            
        }

        /// <summary>
        /// Sets the device clock from the server time plus the device's hour offset; for example,
        /// an offset of -3 turns 15:00 server time into 12:00. When the server time cannot be read,
        /// the device clock is left unchanged.
        /// </summary>
        private async Task UpdateTimeAsync(DeviceModel device)
        {
            AddLog("Atualizando horário com o relógio atômico");

            var serverTime = await ServerTimeService.GetServerTimeAsync();
            if (serverTime.IsSuccess == false)
            {
                AddLog(serverTime.ErrorMessage);
                return;
            }

            var dateTimeNow = serverTime.Value;

            double offset = DevicesService.GetDeviceOffset(device).Value;
            dateTimeNow = dateTimeNow.AddHours(offset);

            //Coloca o Horario
            var result = await IntelbrasService.SetCurrentTimeAsync(device, dateTimeNow);
            if (result.IsSuccess)
            {
                AddLog($"Horário confirmado para: {dateTimeNow}");
            }
            else
            {
                AddLog("Erro na atualização do horário");
                AddLog(result.ErrorMessage ?? "");
            }
        }

        /// <summary>
        /// Sends three independent settings to the device: online mode, attendance mode and the
        /// event push URL. A failure is logged and does not stop the next call.
        /// </summary>
        private async Task UpdateWebhookAsync(DeviceModel device)
        {
            var result = await IntelbrasService.SetOnlineAsync(device);
            if (result.IsSuccess == false)
            {
                AddLog("Erro na ativação do servidor de eventos");
                AddLog(result.ErrorMessage ?? "");
            }

            var resultMode = await IntelbrasService.SetModeAttendanceAsync(device);
            if (resultMode.IsSuccess == false)
            {
                AddLog("Erro na configuração modo ponto");
                AddLog(resultMode.ErrorMessage ?? "");
            }


            //URL do WebHook de Eventos(Push)
            var resultEvent = await IntelbrasService.UpdateWebhookAsync(device);
            if (resultEvent.IsSuccess)
            {
                AddLog("Atualizado servidor de eventos");
            }
            else
            {
                AddLog("Erro na atualização do servidor de eventos");
                AddLog(resultEvent.ErrorMessage ?? "");
            }
        }

    }
}
