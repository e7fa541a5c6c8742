namespace ZenroZa
{
    public partial class frmMain : Form
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            tabMenu = new TabControl();
            tabMain = new TabPage();
            chkTimer = new CheckBox();
            btnSaveToken = new Button();
            lblToken = new Label();
            txtToken = new TextBox();
            pictureBox1 = new PictureBox();
            txtLog = new TextBox();
            btnTestConnection = new Button();
            tabDevices = new TabPage();
            DevicesPanel = new FlowLayoutPanel();
            lblNextDevicesUpdate = new Label();
            lblLastDevicesUpdate = new Label();
            lblTimerIsOnDevicesTab = new Label();
            btnUpdateDevices = new Button();
            btnTestDevices = new Button();
            tabEmployersAFDDownload = new TabPage();
            lblNextAFDDownload = new Label();
            lblLastAFDDownload = new Label();
            btnDownloadAFD = new Button();
            lblTimerIsOnAFDDownloadTab = new Label();
            EmployersAFDDownloadPanel = new FlowLayoutPanel();
            tabEmployeesUpload = new TabPage();
            EmployeesUploadProcessedFilesPanel = new FlowLayoutPanel();
            chkEmployeeNumberIsPK = new CheckBox();
            lblAccessTwoEmployeesImport = new LinkLabel();
            lblNextEmployeesUpload = new Label();
            lblLastEmployeesUpload = new Label();
            lblTimerIsOnEmployeesUploadTab = new Label();
            btnUpload = new Button();
            tabSettings = new TabPage();
            numAFDUploadInterval = new NumericUpDown();
            lblAFDUploadInterval = new Label();
            btnAFDUploadPath = new Button();
            txtAFDUploadPath = new TextBox();
            lblAFDUploadPath = new Label();
            btnReferenceUploadPath = new Button();
            txtReferenceUploadPath = new TextBox();
            lblReferenceUploadPath = new Label();
            btnRemoveToken = new Button();
            numAFDDownloadInterval = new NumericUpDown();
            numEmployeesUploadInterval = new NumericUpDown();
            lblDevicesUpdateInterval = new Label();
            lblAFDDownloadInterval = new Label();
            lblEmployeesUploadInterval = new Label();
            numDevicesUpdateInterval = new NumericUpDown();
            lblIntervals = new Label();
            lblPaths = new Label();
            txtSaveSettingsLog = new Label();
            btnEmployeesUploadPath = new Button();
            lblEmployeesUploadPath = new Label();
            txtEmployeesUploadPath = new TextBox();
            btnSaveSettings = new Button();
            btnAFDDownloadPath = new Button();
            lblAFDDownloadPath = new Label();
            txtAFDDownloadPath = new TextBox();
            tabDatabase = new TabPage();
            tabControl1 = new TabControl();
            tabPage1 = new TabPage();
            panel1 = new Panel();
            btnDbAfdTest = new Button();
            label9 = new Label();
            numSyncAfd = new NumericUpDown();
            label1 = new Label();
            ckAfdDatabase = new CheckBox();
            txtAfdDbQuery = new TextBox();
            label4 = new Label();
            cbAfdDbType = new ComboBox();
            btnAfdDbQuery = new Button();
            label3 = new Label();
            btnAfdDbConnection = new Button();
            label2 = new Label();
            txtAfdDbConnection = new TextBox();
            tabPage2 = new TabPage();
            panel2 = new Panel();
            btnDbEmpTest = new Button();
            label10 = new Label();
            numSyncEmp = new NumericUpDown();
            btnEmpDbQuery = new Button();
            label7 = new Label();
            ckEmpDatabase = new CheckBox();
            txtEmpDbQuery = new TextBox();
            label5 = new Label();
            cbEmpDbType = new ComboBox();
            button1 = new Button();
            label6 = new Label();
            btnEmpDbConnection = new Button();
            label8 = new Label();
            txtEmpDbConnection = new TextBox();
            tabPage3 = new TabPage();
            panel3 = new Panel();
            btnDbJustTest = new Button();
            label11 = new Label();
            numSyncJust = new NumericUpDown();
            btnJustDbQuery = new Button();
            label12 = new Label();
            ckJustDatabase = new CheckBox();
            txtJustDbQuery = new TextBox();
            label13 = new Label();
            cbJustDbType = new ComboBox();
            button4 = new Button();
            label14 = new Label();
            btnJustDbConnection = new Button();
            label15 = new Label();
            txtJustDbConnection = new TextBox();
            btnDbSave = new Button();
            tabRecoverEvents = new TabPage();
            lblEndDate = new Label();
            lblStartDate = new Label();
            dteEndDate = new DateTimePicker();
            dteStartDate = new DateTimePicker();
            btnUpdateDevicesCbo = new Button();
            lblRecoverEventsFromDevice = new Label();
            chkRecoverImages = new CheckBox();
            btnRecoverEvents = new Button();
            cboRecoverEventsFromDevice = new ComboBox();
            progressBar = new ProgressBar();
            lblProcessing = new Label();
            trayIcon = new NotifyIcon(components);
            btnVersion = new Button();
            tabMenu.SuspendLayout();
            tabMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            tabDevices.SuspendLayout();
            tabEmployersAFDDownload.SuspendLayout();
            tabEmployeesUpload.SuspendLayout();
            tabSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numAFDUploadInterval).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numAFDDownloadInterval).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numEmployeesUploadInterval).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numDevicesUpdateInterval).BeginInit();
            tabDatabase.SuspendLayout();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numSyncAfd).BeginInit();
            tabPage2.SuspendLayout();
            panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numSyncEmp).BeginInit();
            tabPage3.SuspendLayout();
            panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numSyncJust).BeginInit();
            tabRecoverEvents.SuspendLayout();
            SuspendLayout();
            // 
            // tabMenu
            // 
            tabMenu.Controls.Add(tabMain);
            tabMenu.Controls.Add(tabDevices);
            tabMenu.Controls.Add(tabEmployersAFDDownload);
            tabMenu.Controls.Add(tabEmployeesUpload);
            tabMenu.Controls.Add(tabSettings);
            tabMenu.Controls.Add(tabDatabase);
            tabMenu.Controls.Add(tabRecoverEvents);
            tabMenu.Location = new Point(0, 0);
            tabMenu.Name = "tabMenu";
            tabMenu.SelectedIndex = 0;
            tabMenu.Size = new Size(840, 420);
            tabMenu.TabIndex = 14;
            // 
            // tabMain
            // 
            tabMain.Controls.Add(chkTimer);
            tabMain.Controls.Add(btnSaveToken);
            tabMain.Controls.Add(lblToken);
            tabMain.Controls.Add(txtToken);
            tabMain.Controls.Add(pictureBox1);
            tabMain.Controls.Add(txtLog);
            tabMain.Controls.Add(btnTestConnection);
            tabMain.Location = new Point(4, 24);
            tabMain.Name = "tabMain";
            tabMain.Padding = new Padding(3);
            tabMain.Size = new Size(832, 392);
            tabMain.TabIndex = 0;
            tabMain.Text = "Principal";
            tabMain.UseVisualStyleBackColor = true;
            // 
            // chkTimer
            // 
            chkTimer.AutoSize = true;
            chkTimer.Location = new Point(211, 21);
            chkTimer.Name = "chkTimer";
            chkTimer.Size = new Size(102, 19);
            chkTimer.TabIndex = 26;
            chkTimer.Text = "Habilitar timer";
            chkTimer.UseVisualStyleBackColor = true;
            chkTimer.CheckedChanged += chkTimer_CheckedChanged;
            // 
            // btnSaveToken
            // 
            btnSaveToken.Location = new Point(637, 18);
            btnSaveToken.Name = "btnSaveToken";
            btnSaveToken.Size = new Size(75, 23);
            btnSaveToken.TabIndex = 24;
            btnSaveToken.Text = "Validar";
            btnSaveToken.UseVisualStyleBackColor = true;
            btnSaveToken.Click += btnSaveToken_Click;
            // 
            // lblToken
            // 
            lblToken.AutoSize = true;
            lblToken.Location = new Point(4, 137);
            lblToken.Name = "lblToken";
            lblToken.Size = new Size(0, 15);
            lblToken.TabIndex = 23;
            // 
            // txtToken
            // 
            txtToken.Location = new Point(338, 18);
            txtToken.Name = "txtToken";
            txtToken.Size = new Size(293, 23);
            txtToken.TabIndex = 22;
            // 
            // pictureBox1
            // 
            pictureBox1.BackgroundImageLayout = ImageLayout.None;
            pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
            pictureBox1.InitialImage = (Image)resources.GetObject("pictureBox1.InitialImage");
            pictureBox1.Location = new Point(718, 5);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(107, 61);
            pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox1.TabIndex = 18;
            pictureBox1.TabStop = false;
            // 
            // txtLog
            // 
            txtLog.BorderStyle = BorderStyle.FixedSingle;
            txtLog.Font = new Font("Courier New", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtLog.Location = new Point(4, 72);
            txtLog.Multiline = true;
            txtLog.Name = "txtLog";
            txtLog.ReadOnly = true;
            txtLog.ScrollBars = ScrollBars.Vertical;
            txtLog.Size = new Size(821, 354);
            txtLog.TabIndex = 16;
            // 
            // btnTestConnection
            // 
            btnTestConnection.Location = new Point(4, 6);
            btnTestConnection.Name = "btnTestConnection";
            btnTestConnection.Size = new Size(201, 48);
            btnTestConnection.TabIndex = 15;
            btnTestConnection.Text = "Testar conexão";
            btnTestConnection.UseVisualStyleBackColor = true;
            btnTestConnection.Click += btnTestConnection_Click;
            // 
            // tabDevices
            // 
            tabDevices.Controls.Add(DevicesPanel);
            tabDevices.Controls.Add(lblNextDevicesUpdate);
            tabDevices.Controls.Add(lblLastDevicesUpdate);
            tabDevices.Controls.Add(lblTimerIsOnDevicesTab);
            tabDevices.Controls.Add(btnUpdateDevices);
            tabDevices.Controls.Add(btnTestDevices);
            tabDevices.Location = new Point(4, 24);
            tabDevices.Name = "tabDevices";
            tabDevices.Padding = new Padding(3);
            tabDevices.Size = new Size(832, 392);
            tabDevices.TabIndex = 3;
            tabDevices.Text = "Dispositivos";
            tabDevices.UseVisualStyleBackColor = true;
            // 
            // DevicesPanel
            // 
            DevicesPanel.AutoScroll = true;
            DevicesPanel.AutoScrollMargin = new Size(2, 2);
            DevicesPanel.AutoScrollMinSize = new Size(4, 4);
            DevicesPanel.Location = new Point(3, 116);
            DevicesPanel.Name = "DevicesPanel";
            DevicesPanel.Size = new Size(825, 309);
            DevicesPanel.TabIndex = 34;
            // 
            // lblNextDevicesUpdate
            // 
            lblNextDevicesUpdate.Location = new Point(324, 8);
            lblNextDevicesUpdate.Name = "lblNextDevicesUpdate";
            lblNextDevicesUpdate.Size = new Size(152, 44);
            lblNextDevicesUpdate.TabIndex = 33;
            lblNextDevicesUpdate.Text = "Próxima atualização em -";
            // 
            // lblLastDevicesUpdate
            // 
            lblLastDevicesUpdate.Location = new Point(166, 8);
            lblLastDevicesUpdate.Name = "lblLastDevicesUpdate";
            lblLastDevicesUpdate.Size = new Size(152, 44);
            lblLastDevicesUpdate.TabIndex = 32;
            lblLastDevicesUpdate.Text = "Última atualização em -";
            // 
            // lblTimerIsOnDevicesTab
            // 
            lblTimerIsOnDevicesTab.Location = new Point(9, 5);
            lblTimerIsOnDevicesTab.Name = "lblTimerIsOnDevicesTab";
            lblTimerIsOnDevicesTab.Size = new Size(152, 44);
            lblTimerIsOnDevicesTab.TabIndex = 20;
            lblTimerIsOnDevicesTab.Text = "Timer: -";
            // 
            // btnUpdateDevices
            // 
            btnUpdateDevices.Location = new Point(624, 8);
            btnUpdateDevices.Name = "btnUpdateDevices";
            btnUpdateDevices.Size = new Size(201, 48);
            btnUpdateDevices.TabIndex = 19;
            btnUpdateDevices.Text = "Atualizar dispositivos";
            btnUpdateDevices.UseVisualStyleBackColor = true;
            btnUpdateDevices.Click += btnUpdateDevices_Click;
            // 
            // btnTestDevices
            // 
            btnTestDevices.Location = new Point(624, 62);
            btnTestDevices.Name = "btnTestDevices";
            btnTestDevices.Size = new Size(201, 48);
            btnTestDevices.TabIndex = 18;
            btnTestDevices.Text = "Testar dispositivos";
            btnTestDevices.UseVisualStyleBackColor = true;
            btnTestDevices.Click += btnTestDevices_Click;
            // 
            // tabEmployersAFDDownload
            // 
            tabEmployersAFDDownload.Controls.Add(lblNextAFDDownload);
            tabEmployersAFDDownload.Controls.Add(lblLastAFDDownload);
            tabEmployersAFDDownload.Controls.Add(btnDownloadAFD);
            tabEmployersAFDDownload.Controls.Add(lblTimerIsOnAFDDownloadTab);
            tabEmployersAFDDownload.Controls.Add(EmployersAFDDownloadPanel);
            tabEmployersAFDDownload.Location = new Point(4, 24);
            tabEmployersAFDDownload.Name = "tabEmployersAFDDownload";
            tabEmployersAFDDownload.Padding = new Padding(3);
            tabEmployersAFDDownload.Size = new Size(832, 392);
            tabEmployersAFDDownload.TabIndex = 2;
            tabEmployersAFDDownload.Text = "Download AFD";
            tabEmployersAFDDownload.UseVisualStyleBackColor = true;
            // 
            // lblNextAFDDownload
            // 
            lblNextAFDDownload.Location = new Point(324, 8);
            lblNextAFDDownload.Name = "lblNextAFDDownload";
            lblNextAFDDownload.Size = new Size(152, 44);
            lblNextAFDDownload.TabIndex = 31;
            lblNextAFDDownload.Text = "Próximo download em -";
            // 
            // lblLastAFDDownload
            // 
            lblLastAFDDownload.Location = new Point(166, 8);
            lblLastAFDDownload.Name = "lblLastAFDDownload";
            lblLastAFDDownload.Size = new Size(152, 44);
            lblLastAFDDownload.TabIndex = 30;
            lblLastAFDDownload.Text = "Último download em -";
            // 
            // btnDownloadAFD
            // 
            btnDownloadAFD.Location = new Point(624, 8);
            btnDownloadAFD.Name = "btnDownloadAFD";
            btnDownloadAFD.Size = new Size(201, 44);
            btnDownloadAFD.TabIndex = 29;
            btnDownloadAFD.Text = "Baixar AFD";
            btnDownloadAFD.UseVisualStyleBackColor = true;
            btnDownloadAFD.Click += btnDownloadAFD_Click;
            // 
            // lblTimerIsOnAFDDownloadTab
            // 
            lblTimerIsOnAFDDownloadTab.Location = new Point(8, 8);
            lblTimerIsOnAFDDownloadTab.Name = "lblTimerIsOnAFDDownloadTab";
            lblTimerIsOnAFDDownloadTab.Size = new Size(152, 44);
            lblTimerIsOnAFDDownloadTab.TabIndex = 0;
            lblTimerIsOnAFDDownloadTab.Text = "Timer: -";
            // 
            // EmployersAFDDownloadPanel
            // 
            EmployersAFDDownloadPanel.AutoScroll = true;
            EmployersAFDDownloadPanel.AutoScrollMargin = new Size(2, 2);
            EmployersAFDDownloadPanel.AutoScrollMinSize = new Size(4, 4);
            EmployersAFDDownloadPanel.Location = new Point(3, 58);
            EmployersAFDDownloadPanel.Name = "EmployersAFDDownloadPanel";
            EmployersAFDDownloadPanel.Size = new Size(825, 367);
            EmployersAFDDownloadPanel.TabIndex = 0;
            // 
            // tabEmployeesUpload
            // 
            tabEmployeesUpload.Controls.Add(EmployeesUploadProcessedFilesPanel);
            tabEmployeesUpload.Controls.Add(chkEmployeeNumberIsPK);
            tabEmployeesUpload.Controls.Add(lblAccessTwoEmployeesImport);
            tabEmployeesUpload.Controls.Add(lblNextEmployeesUpload);
            tabEmployeesUpload.Controls.Add(lblLastEmployeesUpload);
            tabEmployeesUpload.Controls.Add(lblTimerIsOnEmployeesUploadTab);
            tabEmployeesUpload.Controls.Add(btnUpload);
            tabEmployeesUpload.Location = new Point(4, 24);
            tabEmployeesUpload.Name = "tabEmployeesUpload";
            tabEmployeesUpload.Size = new Size(832, 392);
            tabEmployeesUpload.TabIndex = 4;
            tabEmployeesUpload.Text = "Upload colaboradores";
            tabEmployeesUpload.UseVisualStyleBackColor = true;
            // 
            // EmployeesUploadProcessedFilesPanel
            // 
            EmployeesUploadProcessedFilesPanel.AutoScroll = true;
            EmployeesUploadProcessedFilesPanel.AutoScrollMargin = new Size(2, 2);
            EmployeesUploadProcessedFilesPanel.AutoScrollMinSize = new Size(4, 4);
            EmployeesUploadProcessedFilesPanel.Location = new Point(3, 83);
            EmployeesUploadProcessedFilesPanel.Name = "EmployeesUploadProcessedFilesPanel";
            EmployeesUploadProcessedFilesPanel.Size = new Size(825, 342);
            EmployeesUploadProcessedFilesPanel.TabIndex = 39;
            // 
            // chkEmployeeNumberIsPK
            // 
            chkEmployeeNumberIsPK.AutoSize = true;
            chkEmployeeNumberIsPK.Checked = true;
            chkEmployeeNumberIsPK.CheckState = CheckState.Checked;
            chkEmployeeNumberIsPK.Location = new Point(647, 58);
            chkEmployeeNumberIsPK.Name = "chkEmployeeNumberIsPK";
            chkEmployeeNumberIsPK.Size = new Size(166, 19);
            chkEmployeeNumberIsPK.TabIndex = 37;
            chkEmployeeNumberIsPK.Text = "Matrícula é chave primária";
            chkEmployeeNumberIsPK.TextAlign = ContentAlignment.MiddleCenter;
            chkEmployeeNumberIsPK.UseVisualStyleBackColor = true;
            chkEmployeeNumberIsPK.CheckedChanged += chkEmployeeNumberIsPK_CheckedChanged;
            // 
            // lblAccessTwoEmployeesImport
            // 
            lblAccessTwoEmployeesImport.Location = new Point(8, 52);
            lblAccessTwoEmployeesImport.Name = "lblAccessTwoEmployeesImport";
            lblAccessTwoEmployeesImport.Size = new Size(468, 27);
            lblAccessTwoEmployeesImport.TabIndex = 36;
            lblAccessTwoEmployeesImport.TabStop = true;
            lblAccessTwoEmployeesImport.Text = "Verificar importações de colaboradores na TWO";
            lblAccessTwoEmployeesImport.TextAlign = ContentAlignment.MiddleCenter;
            lblAccessTwoEmployeesImport.Click += lblAccessTwoEmployeesImport_Click;
            // 
            // lblNextEmployeesUpload
            // 
            lblNextEmployeesUpload.Location = new Point(324, 8);
            lblNextEmployeesUpload.Name = "lblNextEmployeesUpload";
            lblNextEmployeesUpload.Size = new Size(152, 44);
            lblNextEmployeesUpload.TabIndex = 34;
            lblNextEmployeesUpload.Text = "Próximo upload em -";
            // 
            // lblLastEmployeesUpload
            // 
            lblLastEmployeesUpload.Location = new Point(166, 8);
            lblLastEmployeesUpload.Name = "lblLastEmployeesUpload";
            lblLastEmployeesUpload.Size = new Size(152, 44);
            lblLastEmployeesUpload.TabIndex = 33;
            lblLastEmployeesUpload.Text = "Último upload em -";
            // 
            // lblTimerIsOnEmployeesUploadTab
            // 
            lblTimerIsOnEmployeesUploadTab.Location = new Point(8, 8);
            lblTimerIsOnEmployeesUploadTab.Name = "lblTimerIsOnEmployeesUploadTab";
            lblTimerIsOnEmployeesUploadTab.Size = new Size(152, 44);
            lblTimerIsOnEmployeesUploadTab.TabIndex = 32;
            lblTimerIsOnEmployeesUploadTab.Text = "Timer: -";
            // 
            // btnUpload
            // 
            btnUpload.Location = new Point(624, 8);
            btnUpload.Name = "btnUpload";
            btnUpload.Size = new Size(201, 44);
            btnUpload.TabIndex = 28;
            btnUpload.Text = "Importar colaboradores";
            btnUpload.UseVisualStyleBackColor = true;
            btnUpload.Click += btnUploadEmployees_Click;
            // 
            // tabSettings
            // 
            tabSettings.Controls.Add(numAFDUploadInterval);
            tabSettings.Controls.Add(lblAFDUploadInterval);
            tabSettings.Controls.Add(btnAFDUploadPath);
            tabSettings.Controls.Add(txtAFDUploadPath);
            tabSettings.Controls.Add(lblAFDUploadPath);
            tabSettings.Controls.Add(btnVersion);
            tabSettings.Controls.Add(btnReferenceUploadPath);
            tabSettings.Controls.Add(txtReferenceUploadPath);
            tabSettings.Controls.Add(lblReferenceUploadPath);
            tabSettings.Controls.Add(btnRemoveToken);
            tabSettings.Controls.Add(numAFDDownloadInterval);
            tabSettings.Controls.Add(numEmployeesUploadInterval);
            tabSettings.Controls.Add(lblDevicesUpdateInterval);
            tabSettings.Controls.Add(lblAFDDownloadInterval);
            tabSettings.Controls.Add(lblEmployeesUploadInterval);
            tabSettings.Controls.Add(numDevicesUpdateInterval);
            tabSettings.Controls.Add(lblIntervals);
            tabSettings.Controls.Add(lblPaths);
            tabSettings.Controls.Add(txtSaveSettingsLog);
            tabSettings.Controls.Add(btnEmployeesUploadPath);
            tabSettings.Controls.Add(lblEmployeesUploadPath);
            tabSettings.Controls.Add(txtEmployeesUploadPath);
            tabSettings.Controls.Add(btnSaveSettings);
            tabSettings.Controls.Add(btnAFDDownloadPath);
            tabSettings.Controls.Add(lblAFDDownloadPath);
            tabSettings.Controls.Add(txtAFDDownloadPath);
            tabSettings.Location = new Point(4, 24);
            tabSettings.Name = "tabSettings";
            tabSettings.Padding = new Padding(3);
            tabSettings.Size = new Size(832, 392);
            tabSettings.TabIndex = 1;
            tabSettings.Text = "Configurações";
            tabSettings.UseVisualStyleBackColor = true;
            // 
            // numAFDUploadInterval
            // 
            numAFDUploadInterval.Location = new Point(199, 295);
            numAFDUploadInterval.Maximum = new decimal(new int[] { 1440, 0, 0, 0 });
            numAFDUploadInterval.Name = "numAFDUploadInterval";
            numAFDUploadInterval.Size = new Size(86, 23);
            numAFDUploadInterval.TabIndex = 24;
            // 
            // lblAFDUploadInterval
            // 
            lblAFDUploadInterval.Location = new Point(24, 295);
            lblAFDUploadInterval.Name = "lblAFDUploadInterval";
            lblAFDUploadInterval.Size = new Size(150, 23);
            lblAFDUploadInterval.TabIndex = 23;
            lblAFDUploadInterval.Text = "Upload de AFD:";
            lblAFDUploadInterval.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnAFDUploadPath
            // 
            btnAFDUploadPath.Location = new Point(696, 138);
            btnAFDUploadPath.Name = "btnAFDUploadPath";
            btnAFDUploadPath.Size = new Size(117, 25);
            btnAFDUploadPath.TabIndex = 22;
            btnAFDUploadPath.Text = "Alterar";
            btnAFDUploadPath.UseVisualStyleBackColor = true;
            btnAFDUploadPath.Click += btnAFDUploadPath_Click;
            // 
            // txtAFDUploadPath
            // 
            txtAFDUploadPath.Location = new Point(199, 138);
            txtAFDUploadPath.Name = "txtAFDUploadPath";
            txtAFDUploadPath.Size = new Size(491, 23);
            txtAFDUploadPath.TabIndex = 21;
            // 
            // lblAFDUploadPath
            // 
            lblAFDUploadPath.Location = new Point(24, 138);
            lblAFDUploadPath.Name = "lblAFDUploadPath";
            lblAFDUploadPath.Size = new Size(169, 23);
            lblAFDUploadPath.TabIndex = 20;
            lblAFDUploadPath.Text = "Upload do AFD:";
            lblAFDUploadPath.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnReferenceUploadPath
            // 
            btnReferenceUploadPath.Location = new Point(696, 108);
            btnReferenceUploadPath.Name = "btnReferenceUploadPath";
            btnReferenceUploadPath.Size = new Size(117, 25);
            btnReferenceUploadPath.TabIndex = 19;
            btnReferenceUploadPath.Text = "Alterar";
            btnReferenceUploadPath.UseVisualStyleBackColor = true;
            btnReferenceUploadPath.Click += btnReferenceUploadPath_Click;
            // 
            // txtReferenceUploadPath
            // 
            txtReferenceUploadPath.Location = new Point(199, 108);
            txtReferenceUploadPath.Name = "txtReferenceUploadPath";
            txtReferenceUploadPath.Size = new Size(491, 23);
            txtReferenceUploadPath.TabIndex = 18;
            // 
            // lblReferenceUploadPath
            // 
            lblReferenceUploadPath.Location = new Point(24, 108);
            lblReferenceUploadPath.Name = "lblReferenceUploadPath";
            lblReferenceUploadPath.Size = new Size(169, 23);
            lblReferenceUploadPath.TabIndex = 17;
            lblReferenceUploadPath.Text = "Upload de referências:";
            lblReferenceUploadPath.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnRemoveToken
            // 
            btnRemoveToken.Location = new Point(24, 330);
            btnRemoveToken.Name = "btnRemoveToken";
            btnRemoveToken.Size = new Size(789, 23);
            btnRemoveToken.TabIndex = 16;
            btnRemoveToken.Text = "Remover token (restaurar programa)";
            btnRemoveToken.UseVisualStyleBackColor = true;
            btnRemoveToken.Click += btnRemoveToken_Click;
            // 
            // numAFDDownloadInterval
            // 
            numAFDDownloadInterval.Location = new Point(199, 235);
            numAFDDownloadInterval.Maximum = new decimal(new int[] { 1440, 0, 0, 0 });
            numAFDDownloadInterval.Name = "numAFDDownloadInterval";
            numAFDDownloadInterval.Size = new Size(86, 23);
            numAFDDownloadInterval.TabIndex = 15;
            // 
            // numEmployeesUploadInterval
            // 
            numEmployeesUploadInterval.Location = new Point(199, 265);
            numEmployeesUploadInterval.Maximum = new decimal(new int[] { 1440, 0, 0, 0 });
            numEmployeesUploadInterval.Name = "numEmployeesUploadInterval";
            numEmployeesUploadInterval.Size = new Size(86, 23);
            numEmployeesUploadInterval.TabIndex = 14;
            // 
            // lblDevicesUpdateInterval
            // 
            lblDevicesUpdateInterval.Location = new Point(24, 205);
            lblDevicesUpdateInterval.Name = "lblDevicesUpdateInterval";
            lblDevicesUpdateInterval.Size = new Size(169, 23);
            lblDevicesUpdateInterval.TabIndex = 13;
            lblDevicesUpdateInterval.Text = "Atualização de dispositivos:";
            lblDevicesUpdateInterval.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblAFDDownloadInterval
            // 
            lblAFDDownloadInterval.Location = new Point(24, 235);
            lblAFDDownloadInterval.Name = "lblAFDDownloadInterval";
            lblAFDDownloadInterval.Size = new Size(150, 23);
            lblAFDDownloadInterval.TabIndex = 12;
            lblAFDDownloadInterval.Text = "Download de AFD:";
            lblAFDDownloadInterval.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblEmployeesUploadInterval
            // 
            lblEmployeesUploadInterval.Location = new Point(24, 265);
            lblEmployeesUploadInterval.Name = "lblEmployeesUploadInterval";
            lblEmployeesUploadInterval.Size = new Size(150, 23);
            lblEmployeesUploadInterval.TabIndex = 11;
            lblEmployeesUploadInterval.Text = "Upload de colaboradores:";
            lblEmployeesUploadInterval.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numDevicesUpdateInterval
            // 
            numDevicesUpdateInterval.Location = new Point(199, 205);
            numDevicesUpdateInterval.Maximum = new decimal(new int[] { 1440, 0, 0, 0 });
            numDevicesUpdateInterval.Name = "numDevicesUpdateInterval";
            numDevicesUpdateInterval.Size = new Size(86, 23);
            numDevicesUpdateInterval.TabIndex = 10;
            // 
            // lblIntervals
            // 
            lblIntervals.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            lblIntervals.Location = new Point(24, 178);
            lblIntervals.Name = "lblIntervals";
            lblIntervals.Size = new Size(443, 23);
            lblIntervals.TabIndex = 9;
            lblIntervals.Text = "Intervalos das ações recorrentes (em minutos)";
            lblIntervals.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblPaths
            // 
            lblPaths.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            lblPaths.Location = new Point(24, 22);
            lblPaths.Name = "lblPaths";
            lblPaths.Size = new Size(789, 23);
            lblPaths.TabIndex = 8;
            lblPaths.Text = "Caminhos das pastas de download e upload";
            lblPaths.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtSaveSettingsLog
            // 
            txtSaveSettingsLog.Location = new Point(24, 333);
            txtSaveSettingsLog.Name = "txtSaveSettingsLog";
            txtSaveSettingsLog.Size = new Size(789, 23);
            txtSaveSettingsLog.TabIndex = 7;
            txtSaveSettingsLog.Text = "-";
            txtSaveSettingsLog.TextAlign = ContentAlignment.MiddleCenter;
            txtSaveSettingsLog.Visible = false;
            // 
            // btnEmployeesUploadPath
            // 
            btnEmployeesUploadPath.Location = new Point(696, 78);
            btnEmployeesUploadPath.Name = "btnEmployeesUploadPath";
            btnEmployeesUploadPath.Size = new Size(117, 25);
            btnEmployeesUploadPath.TabIndex = 6;
            btnEmployeesUploadPath.Text = "Alterar";
            btnEmployeesUploadPath.UseVisualStyleBackColor = true;
            btnEmployeesUploadPath.Click += btnEmployeesUploadPath_Click;
            // 
            // lblEmployeesUploadPath
            // 
            lblEmployeesUploadPath.Location = new Point(24, 78);
            lblEmployeesUploadPath.Name = "lblEmployeesUploadPath";
            lblEmployeesUploadPath.Size = new Size(169, 23);
            lblEmployeesUploadPath.TabIndex = 5;
            lblEmployeesUploadPath.Text = "Upload de colaboradores:";
            lblEmployeesUploadPath.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtEmployeesUploadPath
            // 
            txtEmployeesUploadPath.Location = new Point(199, 78);
            txtEmployeesUploadPath.Name = "txtEmployeesUploadPath";
            txtEmployeesUploadPath.Size = new Size(491, 23);
            txtEmployeesUploadPath.TabIndex = 4;
            // 
            // btnSaveSettings
            // 
            btnSaveSettings.Location = new Point(24, 360);
            btnSaveSettings.Name = "btnSaveSettings";
            btnSaveSettings.Size = new Size(789, 23);
            btnSaveSettings.TabIndex = 3;
            btnSaveSettings.Text = "Salvar alterações";
            btnSaveSettings.UseVisualStyleBackColor = true;
            btnSaveSettings.Click += btnSaveSettings_Click;
            // 
            // btnAFDDownloadPath
            // 
            btnAFDDownloadPath.Location = new Point(696, 48);
            btnAFDDownloadPath.Name = "btnAFDDownloadPath";
            btnAFDDownloadPath.Size = new Size(117, 25);
            btnAFDDownloadPath.TabIndex = 2;
            btnAFDDownloadPath.Text = "Alterar";
            btnAFDDownloadPath.UseVisualStyleBackColor = true;
            btnAFDDownloadPath.Click += btnAFDDownloadPath_Click;
            // 
            // lblAFDDownloadPath
            // 
            lblAFDDownloadPath.Location = new Point(24, 48);
            lblAFDDownloadPath.Name = "lblAFDDownloadPath";
            lblAFDDownloadPath.Size = new Size(150, 23);
            lblAFDDownloadPath.TabIndex = 1;
            lblAFDDownloadPath.Text = "Download de AFD:";
            lblAFDDownloadPath.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtAFDDownloadPath
            // 
            txtAFDDownloadPath.Location = new Point(199, 48);
            txtAFDDownloadPath.Name = "txtAFDDownloadPath";
            txtAFDDownloadPath.Size = new Size(491, 23);
            txtAFDDownloadPath.TabIndex = 0;
            // 
            // tabDatabase
            // 
            tabDatabase.AutoScroll = true;
            tabDatabase.Controls.Add(tabControl1);
            tabDatabase.Controls.Add(btnDbSave);
            tabDatabase.Location = new Point(4, 24);
            tabDatabase.Name = "tabDatabase";
            tabDatabase.Size = new Size(832, 392);
            tabDatabase.TabIndex = 5;
            tabDatabase.Text = "Banco de Dados";
            tabDatabase.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Controls.Add(tabPage3);
            tabControl1.Location = new Point(5, 5);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(820, 340);
            tabControl1.TabIndex = 51;
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(panel1);
            tabPage1.Location = new Point(4, 24);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new Padding(3);
            tabPage1.Size = new Size(812, 312);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "AFD";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            panel1.BorderStyle = BorderStyle.FixedSingle;
            panel1.Controls.Add(btnDbAfdTest);
            panel1.Controls.Add(label9);
            panel1.Controls.Add(numSyncAfd);
            panel1.Controls.Add(label1);
            panel1.Controls.Add(ckAfdDatabase);
            panel1.Controls.Add(txtAfdDbQuery);
            panel1.Controls.Add(label4);
            panel1.Controls.Add(cbAfdDbType);
            panel1.Controls.Add(btnAfdDbQuery);
            panel1.Controls.Add(label3);
            panel1.Controls.Add(btnAfdDbConnection);
            panel1.Controls.Add(label2);
            panel1.Controls.Add(txtAfdDbConnection);
            panel1.Location = new Point(5, 5);
            panel1.Name = "panel1";
            panel1.Size = new Size(800, 300);
            panel1.TabIndex = 49;
            // 
            // btnDbAfdTest
            // 
            btnDbAfdTest.Location = new Point(620, 255);
            btnDbAfdTest.Name = "btnDbAfdTest";
            btnDbAfdTest.Size = new Size(160, 25);
            btnDbAfdTest.TabIndex = 60;
            btnDbAfdTest.Text = "Testar Sincronização";
            btnDbAfdTest.UseVisualStyleBackColor = true;
            btnDbAfdTest.Click += btnDbAfdTest_Click;
            // 
            // label9
            // 
            label9.Location = new Point(547, 30);
            label9.Name = "label9";
            label9.Size = new Size(141, 23);
            label9.TabIndex = 59;
            label9.Text = "Sincronização (min)";
            label9.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numSyncAfd
            // 
            numSyncAfd.Location = new Point(694, 30);
            numSyncAfd.Maximum = new decimal(new int[] { 1440, 0, 0, 0 });
            numSyncAfd.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numSyncAfd.Name = "numSyncAfd";
            numSyncAfd.Size = new Size(86, 23);
            numSyncAfd.TabIndex = 58;
            numSyncAfd.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // label1
            // 
            label1.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            label1.Location = new Point(5, 5);
            label1.Name = "label1";
            label1.Size = new Size(790, 20);
            label1.TabIndex = 57;
            label1.Text = "Sincronização AFD via banco de dados";
            label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ckAfdDatabase
            // 
            ckAfdDatabase.Location = new Point(150, 30);
            ckAfdDatabase.Name = "ckAfdDatabase";
            ckAfdDatabase.Size = new Size(161, 24);
            ckAfdDatabase.TabIndex = 56;
            ckAfdDatabase.Text = "Utilizar Banco de Dados?";
            ckAfdDatabase.UseVisualStyleBackColor = true;
            ckAfdDatabase.CheckedChanged += ckAfdDatabase_CheckedChanged;
            // 
            // txtAfdDbQuery
            // 
            txtAfdDbQuery.BorderStyle = BorderStyle.FixedSingle;
            txtAfdDbQuery.Font = new Font("Courier New", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtAfdDbQuery.Location = new Point(150, 90);
            txtAfdDbQuery.Multiline = true;
            txtAfdDbQuery.Name = "txtAfdDbQuery";
            txtAfdDbQuery.ScrollBars = ScrollBars.Vertical;
            txtAfdDbQuery.Size = new Size(630, 160);
            txtAfdDbQuery.TabIndex = 55;
            // 
            // label4
            // 
            label4.Location = new Point(5, 30);
            label4.Name = "label4";
            label4.Size = new Size(141, 23);
            label4.TabIndex = 54;
            label4.Text = "Banco de Dados";
            label4.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cbAfdDbType
            // 
            cbAfdDbType.DisplayMember = "0";
            cbAfdDbType.FormattingEnabled = true;
            cbAfdDbType.Items.AddRange(new object[] { "SQL Server", "Oracle" });
            cbAfdDbType.Location = new Point(400, 30);
            cbAfdDbType.Name = "cbAfdDbType";
            cbAfdDbType.Size = new Size(120, 23);
            cbAfdDbType.TabIndex = 53;
            cbAfdDbType.ValueMember = "0";
            // 
            // btnAfdDbQuery
            // 
            btnAfdDbQuery.Location = new Point(150, 255);
            btnAfdDbQuery.Name = "btnAfdDbQuery";
            btnAfdDbQuery.Size = new Size(160, 25);
            btnAfdDbQuery.TabIndex = 52;
            btnAfdDbQuery.Text = "Testar SQL";
            btnAfdDbQuery.UseVisualStyleBackColor = true;
            btnAfdDbQuery.Click += btnAfdDbQuery_Click;
            // 
            // label3
            // 
            label3.Location = new Point(5, 90);
            label3.Name = "label3";
            label3.Size = new Size(141, 23);
            label3.TabIndex = 51;
            label3.Text = "Consulta SQL";
            label3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnAfdDbConnection
            // 
            btnAfdDbConnection.Location = new Point(675, 60);
            btnAfdDbConnection.Name = "btnAfdDbConnection";
            btnAfdDbConnection.Size = new Size(110, 25);
            btnAfdDbConnection.TabIndex = 50;
            btnAfdDbConnection.Text = "Testar Conexão";
            btnAfdDbConnection.UseVisualStyleBackColor = true;
            btnAfdDbConnection.Click += btnAfdDbConnection_Click;
            // 
            // label2
            // 
            label2.Location = new Point(5, 60);
            label2.Name = "label2";
            label2.Size = new Size(141, 23);
            label2.TabIndex = 48;
            label2.Text = "String de Conexão:";
            label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtAfdDbConnection
            // 
            txtAfdDbConnection.Location = new Point(150, 60);
            txtAfdDbConnection.Name = "txtAfdDbConnection";
            txtAfdDbConnection.Size = new Size(519, 23);
            txtAfdDbConnection.TabIndex = 47;
            txtAfdDbConnection.Text = "Server=[servidor];Database=[database];User ID=[user];Password=[pwd];Connection Timeout=30;ConnectRetryCount=30;ConnectRetryInterval=5;TrustServerCertificate=True;";
            // 
            // tabPage2
            // 
            tabPage2.Controls.Add(panel2);
            tabPage2.Location = new Point(4, 24);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new Padding(3);
            tabPage2.Size = new Size(812, 312);
            tabPage2.TabIndex = 1;
            tabPage2.Text = "Colaboradores";
            tabPage2.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            panel2.BorderStyle = BorderStyle.FixedSingle;
            panel2.Controls.Add(btnDbEmpTest);
            panel2.Controls.Add(label10);
            panel2.Controls.Add(numSyncEmp);
            panel2.Controls.Add(btnEmpDbQuery);
            panel2.Controls.Add(label7);
            panel2.Controls.Add(ckEmpDatabase);
            panel2.Controls.Add(txtEmpDbQuery);
            panel2.Controls.Add(label5);
            panel2.Controls.Add(cbEmpDbType);
            panel2.Controls.Add(button1);
            panel2.Controls.Add(label6);
            panel2.Controls.Add(btnEmpDbConnection);
            panel2.Controls.Add(label8);
            panel2.Controls.Add(txtEmpDbConnection);
            panel2.Location = new Point(5, 5);
            panel2.Name = "panel2";
            panel2.Size = new Size(800, 300);
            panel2.TabIndex = 50;
            // 
            // btnDbEmpTest
            // 
            btnDbEmpTest.Location = new Point(620, 255);
            btnDbEmpTest.Name = "btnDbEmpTest";
            btnDbEmpTest.Size = new Size(160, 25);
            btnDbEmpTest.TabIndex = 62;
            btnDbEmpTest.Text = "Testar Sincronização";
            btnDbEmpTest.UseVisualStyleBackColor = true;
            btnDbEmpTest.Click += btnDbEmpTest_Click;
            // 
            // label10
            // 
            label10.Location = new Point(547, 30);
            label10.Name = "label10";
            label10.Size = new Size(141, 23);
            label10.TabIndex = 61;
            label10.Text = "Sincronização (min)";
            label10.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numSyncEmp
            // 
            numSyncEmp.Location = new Point(694, 30);
            numSyncEmp.Maximum = new decimal(new int[] { 1440, 0, 0, 0 });
            numSyncEmp.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numSyncEmp.Name = "numSyncEmp";
            numSyncEmp.Size = new Size(86, 23);
            numSyncEmp.TabIndex = 60;
            numSyncEmp.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // btnEmpDbQuery
            // 
            btnEmpDbQuery.Location = new Point(150, 255);
            btnEmpDbQuery.Name = "btnEmpDbQuery";
            btnEmpDbQuery.Size = new Size(161, 25);
            btnEmpDbQuery.TabIndex = 58;
            btnEmpDbQuery.Text = "Testar SQL";
            btnEmpDbQuery.UseVisualStyleBackColor = true;
            btnEmpDbQuery.Click += btnEmpDbQuery_Click;
            // 
            // label7
            // 
            label7.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            label7.Location = new Point(5, 5);
            label7.Name = "label7";
            label7.Size = new Size(780, 25);
            label7.TabIndex = 57;
            label7.Text = "Sincronização colaboradores via banco de dados";
            label7.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ckEmpDatabase
            // 
            ckEmpDatabase.Location = new Point(150, 30);
            ckEmpDatabase.Name = "ckEmpDatabase";
            ckEmpDatabase.Size = new Size(161, 24);
            ckEmpDatabase.TabIndex = 56;
            ckEmpDatabase.Text = "Utilizar Banco de Dados?";
            ckEmpDatabase.UseVisualStyleBackColor = true;
            ckEmpDatabase.CheckedChanged += ckEmpDatabase_CheckedChanged;
            // 
            // txtEmpDbQuery
            // 
            txtEmpDbQuery.BorderStyle = BorderStyle.FixedSingle;
            txtEmpDbQuery.Font = new Font("Courier New", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtEmpDbQuery.Location = new Point(150, 90);
            txtEmpDbQuery.Multiline = true;
            txtEmpDbQuery.Name = "txtEmpDbQuery";
            txtEmpDbQuery.ScrollBars = ScrollBars.Vertical;
            txtEmpDbQuery.Size = new Size(630, 160);
            txtEmpDbQuery.TabIndex = 55;
            // 
            // label5
            // 
            label5.Location = new Point(5, 30);
            label5.Name = "label5";
            label5.Size = new Size(140, 23);
            label5.TabIndex = 54;
            label5.Text = "Banco de Dados";
            label5.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cbEmpDbType
            // 
            cbEmpDbType.DisplayMember = "0";
            cbEmpDbType.FormattingEnabled = true;
            cbEmpDbType.Items.AddRange(new object[] { "SQL Server", "Oracle" });
            cbEmpDbType.Location = new Point(400, 30);
            cbEmpDbType.Name = "cbEmpDbType";
            cbEmpDbType.Size = new Size(120, 23);
            cbEmpDbType.TabIndex = 53;
            cbEmpDbType.ValueMember = "0";
            // 
            // button1
            // 
            button1.Location = new Point(145, 331);
            button1.Name = "button1";
            button1.Size = new Size(161, 25);
            button1.TabIndex = 52;
            button1.Text = "Testar SQL";
            button1.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            label6.Location = new Point(5, 90);
            label6.Name = "label6";
            label6.Size = new Size(140, 23);
            label6.TabIndex = 51;
            label6.Text = "Consulta SQL";
            label6.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnEmpDbConnection
            // 
            btnEmpDbConnection.Location = new Point(672, 60);
            btnEmpDbConnection.Name = "btnEmpDbConnection";
            btnEmpDbConnection.Size = new Size(117, 25);
            btnEmpDbConnection.TabIndex = 50;
            btnEmpDbConnection.Text = "Testar Conexão";
            btnEmpDbConnection.UseVisualStyleBackColor = true;
            btnEmpDbConnection.Click += btnEmpDbConnection_Click;
            // 
            // label8
            // 
            label8.Location = new Point(5, 60);
            label8.Name = "label8";
            label8.Size = new Size(140, 23);
            label8.TabIndex = 48;
            label8.Text = "String de Conexão:";
            label8.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtEmpDbConnection
            // 
            txtEmpDbConnection.Location = new Point(150, 60);
            txtEmpDbConnection.Name = "txtEmpDbConnection";
            txtEmpDbConnection.Size = new Size(519, 23);
            txtEmpDbConnection.TabIndex = 47;
            txtEmpDbConnection.Text = "Server=[servidor];Database=[database];User ID=[user];Password=[pwd];Connection Timeout=30;ConnectRetryCount=30;ConnectRetryInterval=5;TrustServerCertificate=True;";
            // 
            // tabPage3
            // 
            tabPage3.Controls.Add(panel3);
            tabPage3.Location = new Point(4, 24);
            tabPage3.Name = "tabPage3";
            tabPage3.Size = new Size(812, 312);
            tabPage3.TabIndex = 2;
            tabPage3.Text = "Justificativas";
            tabPage3.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            panel3.BorderStyle = BorderStyle.FixedSingle;
            panel3.Controls.Add(btnDbJustTest);
            panel3.Controls.Add(label11);
            panel3.Controls.Add(numSyncJust);
            panel3.Controls.Add(btnJustDbQuery);
            panel3.Controls.Add(label12);
            panel3.Controls.Add(ckJustDatabase);
            panel3.Controls.Add(txtJustDbQuery);
            panel3.Controls.Add(label13);
            panel3.Controls.Add(cbJustDbType);
            panel3.Controls.Add(button4);
            panel3.Controls.Add(label14);
            panel3.Controls.Add(btnJustDbConnection);
            panel3.Controls.Add(label15);
            panel3.Controls.Add(txtJustDbConnection);
            panel3.Location = new Point(5, 5);
            panel3.Name = "panel3";
            panel3.Size = new Size(800, 300);
            panel3.TabIndex = 51;
            // 
            // btnDbJustTest
            // 
            btnDbJustTest.Location = new Point(620, 255);
            btnDbJustTest.Name = "btnDbJustTest";
            btnDbJustTest.Size = new Size(160, 25);
            btnDbJustTest.TabIndex = 62;
            btnDbJustTest.Text = "Testar Sincronização";
            btnDbJustTest.UseVisualStyleBackColor = true;
            btnDbJustTest.Click += btnDbJustTest_Click;
            // 
            // label11
            // 
            label11.Location = new Point(547, 30);
            label11.Name = "label11";
            label11.Size = new Size(141, 23);
            label11.TabIndex = 61;
            label11.Text = "Sincronização (min)";
            label11.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numSyncJust
            // 
            numSyncJust.Location = new Point(694, 30);
            numSyncJust.Maximum = new decimal(new int[] { 1440, 0, 0, 0 });
            numSyncJust.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numSyncJust.Name = "numSyncJust";
            numSyncJust.Size = new Size(86, 23);
            numSyncJust.TabIndex = 60;
            numSyncJust.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // btnJustDbQuery
            // 
            btnJustDbQuery.Location = new Point(150, 255);
            btnJustDbQuery.Name = "btnJustDbQuery";
            btnJustDbQuery.Size = new Size(161, 25);
            btnJustDbQuery.TabIndex = 58;
            btnJustDbQuery.Text = "Testar SQL";
            btnJustDbQuery.UseVisualStyleBackColor = true;
            btnJustDbQuery.Click += btnJustDbQuery_Click;
            // 
            // label12
            // 
            label12.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            label12.Location = new Point(5, 5);
            label12.Name = "label12";
            label12.Size = new Size(780, 25);
            label12.TabIndex = 57;
            label12.Text = "Sincronização justificativas via banco de dados";
            label12.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ckJustDatabase
            // 
            ckJustDatabase.Location = new Point(150, 30);
            ckJustDatabase.Name = "ckJustDatabase";
            ckJustDatabase.Size = new Size(161, 24);
            ckJustDatabase.TabIndex = 56;
            ckJustDatabase.Text = "Utilizar Banco de Dados?";
            ckJustDatabase.UseVisualStyleBackColor = true;
            ckJustDatabase.CheckedChanged += ckJustDatabase_CheckedChanged;
            // 
            // txtJustDbQuery
            // 
            txtJustDbQuery.BorderStyle = BorderStyle.FixedSingle;
            txtJustDbQuery.Font = new Font("Courier New", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtJustDbQuery.Location = new Point(150, 90);
            txtJustDbQuery.Multiline = true;
            txtJustDbQuery.Name = "txtJustDbQuery";
            txtJustDbQuery.ScrollBars = ScrollBars.Vertical;
            txtJustDbQuery.Size = new Size(630, 160);
            txtJustDbQuery.TabIndex = 55;
            // 
            // label13
            // 
            label13.Location = new Point(5, 30);
            label13.Name = "label13";
            label13.Size = new Size(140, 23);
            label13.TabIndex = 54;
            label13.Text = "Banco de Dados";
            label13.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cbJustDbType
            // 
            cbJustDbType.DisplayMember = "0";
            cbJustDbType.FormattingEnabled = true;
            cbJustDbType.Items.AddRange(new object[] { "SQL Server", "Oracle" });
            cbJustDbType.Location = new Point(400, 30);
            cbJustDbType.Name = "cbJustDbType";
            cbJustDbType.Size = new Size(120, 23);
            cbJustDbType.TabIndex = 53;
            cbJustDbType.ValueMember = "0";
            // 
            // button4
            // 
            button4.Location = new Point(145, 331);
            button4.Name = "button4";
            button4.Size = new Size(161, 25);
            button4.TabIndex = 52;
            button4.Text = "Testar SQL";
            button4.UseVisualStyleBackColor = true;
            // 
            // label14
            // 
            label14.Location = new Point(5, 90);
            label14.Name = "label14";
            label14.Size = new Size(140, 23);
            label14.TabIndex = 51;
            label14.Text = "Consulta SQL";
            label14.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnJustDbConnection
            // 
            btnJustDbConnection.Location = new Point(672, 60);
            btnJustDbConnection.Name = "btnJustDbConnection";
            btnJustDbConnection.Size = new Size(117, 25);
            btnJustDbConnection.TabIndex = 50;
            btnJustDbConnection.Text = "Testar Conexão";
            btnJustDbConnection.UseVisualStyleBackColor = true;
            btnJustDbConnection.Click += btnJustDbConnection_Click;
            // 
            // label15
            // 
            label15.Location = new Point(5, 60);
            label15.Name = "label15";
            label15.Size = new Size(140, 23);
            label15.TabIndex = 48;
            label15.Text = "String de Conexão:";
            label15.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtJustDbConnection
            // 
            txtJustDbConnection.Location = new Point(150, 60);
            txtJustDbConnection.Name = "txtJustDbConnection";
            txtJustDbConnection.Size = new Size(519, 23);
            txtJustDbConnection.TabIndex = 47;
            txtJustDbConnection.Text = "Server=[servidor];Database=[database];User ID=[user];Password=[pwd];Connection Timeout=30;ConnectRetryCount=30;ConnectRetryInterval=5;TrustServerCertificate=True;";
            // 
            // btnDbSave
            // 
            btnDbSave.Location = new Point(5, 350);
            btnDbSave.Name = "btnDbSave";
            btnDbSave.Size = new Size(820, 30);
            btnDbSave.TabIndex = 41;
            btnDbSave.Text = "Salvar alterações";
            btnDbSave.UseVisualStyleBackColor = true;
            btnDbSave.Click += btnDbSave_Click;
            // 
            // tabRecoverEvents
            // 
            tabRecoverEvents.Controls.Add(lblEndDate);
            tabRecoverEvents.Controls.Add(lblStartDate);
            tabRecoverEvents.Controls.Add(dteEndDate);
            tabRecoverEvents.Controls.Add(dteStartDate);
            tabRecoverEvents.Controls.Add(btnUpdateDevicesCbo);
            tabRecoverEvents.Controls.Add(lblRecoverEventsFromDevice);
            tabRecoverEvents.Controls.Add(chkRecoverImages);
            tabRecoverEvents.Controls.Add(btnRecoverEvents);
            tabRecoverEvents.Controls.Add(cboRecoverEventsFromDevice);
            tabRecoverEvents.Location = new Point(4, 24);
            tabRecoverEvents.Name = "tabRecoverEvents";
            tabRecoverEvents.Padding = new Padding(3);
            tabRecoverEvents.Size = new Size(832, 392);
            tabRecoverEvents.TabIndex = 6;
            tabRecoverEvents.Text = "Recuperar eventos";
            tabRecoverEvents.UseVisualStyleBackColor = true;
            // 
            // lblEndDate
            // 
            lblEndDate.Location = new Point(34, 105);
            lblEndDate.Name = "lblEndDate";
            lblEndDate.Size = new Size(154, 18);
            lblEndDate.TabIndex = 36;
            lblEndDate.Text = "Data final:";
            lblEndDate.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblStartDate
            // 
            lblStartDate.Location = new Point(34, 76);
            lblStartDate.Name = "lblStartDate";
            lblStartDate.Size = new Size(154, 18);
            lblStartDate.TabIndex = 35;
            lblStartDate.Text = "Data inicial:";
            lblStartDate.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // dteEndDate
            // 
            dteEndDate.Location = new Point(203, 100);
            dteEndDate.Name = "dteEndDate";
            dteEndDate.Size = new Size(270, 23);
            dteEndDate.TabIndex = 34;
            // 
            // dteStartDate
            // 
            dteStartDate.Location = new Point(203, 71);
            dteStartDate.Name = "dteStartDate";
            dteStartDate.Size = new Size(270, 23);
            dteStartDate.TabIndex = 33;
            // 
            // btnUpdateDevicesCbo
            // 
            btnUpdateDevicesCbo.Location = new Point(479, 42);
            btnUpdateDevicesCbo.Name = "btnUpdateDevicesCbo";
            btnUpdateDevicesCbo.Size = new Size(191, 23);
            btnUpdateDevicesCbo.TabIndex = 32;
            btnUpdateDevicesCbo.Text = "Atualizar lista de dispositivos";
            btnUpdateDevicesCbo.UseVisualStyleBackColor = true;
            btnUpdateDevicesCbo.Click += btnUpdateDevicesCbo_Click;
            // 
            // lblRecoverEventsFromDevice
            // 
            lblRecoverEventsFromDevice.Location = new Point(34, 21);
            lblRecoverEventsFromDevice.Name = "lblRecoverEventsFromDevice";
            lblRecoverEventsFromDevice.Size = new Size(439, 18);
            lblRecoverEventsFromDevice.TabIndex = 31;
            lblRecoverEventsFromDevice.Text = "Recuperar eventos do dispositivo:";
            lblRecoverEventsFromDevice.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // chkRecoverImages
            // 
            chkRecoverImages.AutoSize = true;
            chkRecoverImages.Location = new Point(612, 121);
            chkRecoverImages.Name = "chkRecoverImages";
            chkRecoverImages.Size = new Size(127, 19);
            chkRecoverImages.TabIndex = 30;
            chkRecoverImages.Text = "Recuperar imagens";
            chkRecoverImages.UseVisualStyleBackColor = true;
            chkRecoverImages.Visible = false;
            // 
            // btnRecoverEvents
            // 
            btnRecoverEvents.Location = new Point(203, 143);
            btnRecoverEvents.Name = "btnRecoverEvents";
            btnRecoverEvents.Size = new Size(270, 44);
            btnRecoverEvents.TabIndex = 29;
            btnRecoverEvents.Text = "Recuperar eventos";
            btnRecoverEvents.UseVisualStyleBackColor = true;
            btnRecoverEvents.Click += btnRecoverEvents_Click;
            // 
            // cboRecoverEventsFromDevice
            // 
            cboRecoverEventsFromDevice.DropDownStyle = ComboBoxStyle.DropDownList;
            cboRecoverEventsFromDevice.FormattingEnabled = true;
            cboRecoverEventsFromDevice.Location = new Point(34, 42);
            cboRecoverEventsFromDevice.Name = "cboRecoverEventsFromDevice";
            cboRecoverEventsFromDevice.Size = new Size(439, 23);
            cboRecoverEventsFromDevice.TabIndex = 0;
            // 
            // progressBar
            // 
            progressBar.Location = new Point(5, 420);
            progressBar.Name = "progressBar";
            progressBar.Size = new Size(830, 10);
            progressBar.TabIndex = 29;
            // 
            // lblProcessing
            // 
            lblProcessing.AutoSize = true;
            lblProcessing.BorderStyle = BorderStyle.Fixed3D;
            lblProcessing.FlatStyle = FlatStyle.Popup;
            lblProcessing.Font = new Font("Segoe UI", 18F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblProcessing.Location = new Point(5, 435);
            lblProcessing.Name = "lblProcessing";
            lblProcessing.Size = new Size(2, 34);
            lblProcessing.TabIndex = 28;
            // 
            // trayIcon
            // 
            trayIcon.Icon = (Icon)resources.GetObject("trayIcon.Icon");
            trayIcon.MouseDoubleClick += trayIcon_MouseDoubleClick;
            // 
            // btnVersion
            // 
            btnVersion.Location = new Point(508, 177);
            btnVersion.Name = "btnVersion";
            btnVersion.Size = new Size(305, 23);
            btnVersion.TabIndex = 20;
            btnVersion.Text = "Verificar novas versões";
            btnVersion.UseVisualStyleBackColor = true;
            btnVersion.Click += btnVersion_Click;
            // 
            // frmMain
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            ClientSize = new Size(840, 477);
            Controls.Add(progressBar);
            Controls.Add(lblProcessing);
            Controls.Add(tabMenu);
            FormBorderStyle = FormBorderStyle.Fixed3D;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Location = new Point(15, 15);
            Name = "frmMain";
            Load += frmMain_Load;
            Resize += frmMain_Resize;
            tabMenu.ResumeLayout(false);
            tabMain.ResumeLayout(false);
            tabMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            tabDevices.ResumeLayout(false);
            tabEmployersAFDDownload.ResumeLayout(false);
            tabEmployeesUpload.ResumeLayout(false);
            tabEmployeesUpload.PerformLayout();
            tabSettings.ResumeLayout(false);
            tabSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numAFDUploadInterval).EndInit();
            ((System.ComponentModel.ISupportInitialize)numAFDDownloadInterval).EndInit();
            ((System.ComponentModel.ISupportInitialize)numEmployeesUploadInterval).EndInit();
            ((System.ComponentModel.ISupportInitialize)numDevicesUpdateInterval).EndInit();
            tabDatabase.ResumeLayout(false);
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numSyncAfd).EndInit();
            tabPage2.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numSyncEmp).EndInit();
            tabPage3.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numSyncJust).EndInit();
            tabRecoverEvents.ResumeLayout(false);
            tabRecoverEvents.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
