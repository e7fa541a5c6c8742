/*
 * Keeps the main form's tabs and status labels in step with the stored configuration and with data
 * from the services. Each panel refresh first moves itself onto the UI thread. It then updates the
 * shared timer label and its last/next run labels, and rebuilds its list of bordered boxes from
 * employers, devices or processed files. Each task has nullable timestamp fields: a run stamps the
 * last time, and the next time is the last automatic run plus an interval read from config.
 * Settings controls are loaded from and saved back to the config singleton, and minimizing swaps
 * the window for a tray icon.
 */
using System.Linq;
using System.Diagnostics;
using System.Drawing;
using System.Threading.Tasks;
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using ZenroZa.Models;
using ZenroZa.Services;

namespace ZenroZa
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Merges the employers returned by GetEmployersAsync into the stored config by EmployerID,
        /// so config ends up holding exactly the returned IDs. Matching entries have their
        /// descriptive fields overwritten, new IDs are appended and absent IDs are removed. Returns
        /// the stored list, or null when the fetch returned null.
        /// </summary>
        private async Task<List<ZenroZa.Models.EmployersModel>> UpdateEmployersAsync()
        {
            var response = await GetEmployersAsync();
            // A null response empties the stored employers and persists that, so panels that read
            // config show none rather than old entries.
            if (response == null)
            {
                AddLog("Não foi possível encontrar empregadores. Verifique os empregadores cadastrados no sistema.", true, true);
                ConfigService.Instance.Config.Employers?.Clear();
                ConfigService.Save(ConfigService.Instance.Config);
                return null;
            }
            foreach (var employer in response)
            {
                var exists = false;
                // When no list exists yet, the employer is added here. The loop below then finds
                // it by its own ID and sets exists, so it is not added a second time.
                if (ConfigService.Instance.Config.Employers == null)
                {
                    ConfigService.Instance.Config.Employers = new List<ZenroZa.Models.EmployersModel>();
                    ConfigService.Instance.Config.Employers.Add(employer);
                }
                foreach (var existingEmployer in ConfigService.Instance.Config.Employers)
                {
                    // There is no break, so if the stored list holds two entries with the same ID,
                    // both are updated. Only the five fields below are copied; other data on a
                    // stored entry, such as the LastNSR shown in the download panel, is kept.
                    if (employer.EmployerID == existingEmployer.EmployerID)
                    {
                        // Atualiza os dados do empregador existente
                        existingEmployer.EmployerName = employer.EmployerName;
                        existingEmployer.EmployerAlias = employer.EmployerAlias;
                        existingEmployer.VAT = employer.VAT;
                        existingEmployer.VATFormated = employer.VATFormated;
                        existingEmployer.EmployerCode = employer.EmployerCode;
                        exists = true;
                    }
                }
                if (!exists)
                {
                    ConfigService.Instance.Config.Employers.Add(employer);
                }
            }

            var existingEmployers = ConfigService.Instance.Config.Employers;
            // Walks backwards so that RemoveAt never shifts an unvisited entry into the index just
            // checked. For example, with stored IDs [1,2,3] and response IDs [1,3], index 2 is
            // kept, index 1 is removed and index 0 is kept.
            for (int i = existingEmployers.Count - 1; i >= 0; i--)
            {
                var existingEmployer = existingEmployers[i];
                if (!response.Any(updated => updated.EmployerID == existingEmployer.EmployerID))
                {
                    existingEmployers.RemoveAt(i);
                }
            }

            // Saved once, after both the merge and the pruning are done.
            ConfigService.Save(ConfigService.Instance.Config);
            return ConfigService.Instance.Config.Employers;
        }

        /// <summary>
        /// Sends every file found directly in the configured AFD upload folder, not its subfolders.
        /// Files go one at a time, each awaited before the next starts, with progress written to
        /// the log.
        /// </summary>
        private async Task RecurringUpdateAFDAsync()
        {
            var UploadAFDPath = ConfigService.Instance.Config.Folders.UploadAFD;
            AddLog("Iniciando envio de arquivos...", true, true);
            AddLog("Pasta de leitura: " + UploadAFDPath, false, true);
            if (Directory.Exists(UploadAFDPath))
            {
                string[] files = Directory.GetFiles(UploadAFDPath);
                // An empty folder logs a message and skips the completion messages.
                if (files.Count() == 0)
                {
                    AddLog("Nenhum arquivo foi encontrado na pasta '" + UploadAFDPath + "'", false, true);
                }
                else
                {
                    foreach (var file in files)
                    {
                        await SendAFDToApiAsync(file);
                    }
                    // The closing messages are written only after every file has been passed to
                    // SendAFDToApiAsync.
                    AddLog("**** Envio de AFDs finalizada ****", false, true);
                    AddLog("Acompanhe pelo portal da TWO o andamento do processamento do arquivo", false, true);
                    AddLog("https://app.example/Attendances/ImportAFD.aspx", false, true);
                }
            }
            else
            {
                AddLog("A pasta '" + UploadAFDPath + "' não foi encontrada", false, true);
            }
        }

        /// <summary>
        /// Sets the three tab labels to show whether chkTimer is ticked. The method contains no
        /// await, so it completes synchronously.
        /// </summary>
        async Task UpdateTimerIsOn()
        {
            var labels = new List<Label> {
                lblTimerIsOnAFDDownloadTab,
                lblTimerIsOnDevicesTab,
                lblTimerIsOnEmployeesUploadTab
            };

            string labelText = chkTimer.Checked ? "Timer: ativado" : "Timer: desativado";

            foreach (var label in labels)
            {
                // Each label is checked separately, and the write is marshalled to the UI thread
                // when the call comes from another thread.
                if (label.InvokeRequired)
                {
                    label.Invoke(() => label.Text = labelText);
                }
                else
                {
                    label.Text = labelText;
                }
            }
        }

        /// <summary>
        /// Rebuilds the AFD download tab. It refreshes the timer and last/next labels first, then
        /// reloads employers from the service into config, then draws one box per stored employer.
        /// </summary>
        private async Task UpdateEmployersAFDDownloadPanelAsync()
        {
            // Off the UI thread, the method re-runs itself through Invoke and returns. Invoke
            // comes back once that call hands back its Task, so awaiting this outer call does not
            // wait for the re-run's awaited steps.
            if (EmployersAFDDownloadPanel.InvokeRequired)
            {
                EmployersAFDDownloadPanel.Invoke(() => UpdateEmployersAFDDownloadPanelAsync());
                return;
            }

            await UpdateTimerIsOn();
            await UpdateLastAFDDownload();
            await UpdateNextAFDDownload();
            // The returned list is not used. The panel reads config afterwards, which holds the
            // merged list or, after a null fetch, an emptied one.
            await UpdateEmployersAsync();

            // ToList builds a separate list, so the loop below walks a snapshot of the stored
            // employers.
            var employers = ConfigService.Instance.Config.Employers?.ToList();
            // Old boxes are removed before redrawing, so repeated refreshes do not stack entries.
            EmployersAFDDownloadPanel.Controls.Clear();

            // Both a missing list and an empty one show the single placeholder label.
            if (employers == null || employers.Count == 0)
            {
                var noEmployersLabel = new Label
                {
                    Text = "Nenhum empregador encontrado",
                    Location = new Point(10, 10),
                    AutoSize = true
                };
                EmployersAFDDownloadPanel.Controls.Add(noEmployersLabel);
                return;
            }

            foreach (var employer in employers)
            {
                Panel panel = new Panel
                {
                    Size = new Size(350, 60),
                    BorderStyle = BorderStyle.FixedSingle,
                    Margin = new Padding(5)
                };

                // The \n makes a two-line label: name and VAT on the first line, the stored last
                // NSR on the second.
                Label label = new Label
                {
                    Text = $"{employer.EmployerName} | CNPJ: {employer.VAT}\nÚltimo NSR baixado: {employer.LastNSR}",
                    Location = new Point(10, 10),
                    AutoSize = true
                };

                panel.Controls.Add(label);
                EmployersAFDDownloadPanel.Controls.Add(panel);
            }
        }
        /// <summary>
        /// Records and shows the time of the last AFD download. updateNow stamps the current time.
        /// isAutoDownload also copies that stamp into lastAFDAutoDownload, which
        /// UpdateNextAFDDownload uses as the base for the next run. With both flags false, only the
        /// label is redrawn.
        /// </summary>
        private async Task UpdateLastAFDDownload(bool updateNow = false, bool isAutoDownload = false)
        {
            if (lblLastAFDDownload.InvokeRequired)
            {
                lblLastAFDDownload.Invoke(() => UpdateLastAFDDownload(updateNow, isAutoDownload));
                return;
            }

            if (updateNow)
            {
                lastAFDDownload = DateTime.Now;
            }
            if (isAutoDownload)
            {
                // Copies whatever lastAFDDownload holds, so passing isAutoDownload without
                // updateNow reuses the previous stamp.
                lastAFDAutoDownload = lastAFDDownload;
            }

            lblLastAFDDownload.Text = lastAFDDownload.HasValue
                ? $"Último download em {lastAFDDownload.Value:dd-MM-yyyy HH:mm:ss}"
                : "Nenhum download realizado";
        }

        /// <summary>
        /// Computes and shows the next automatic AFD download from the AFDMinutes interval while
        /// the timer checkbox is ticked.
        /// </summary>
        private async Task UpdateNextAFDDownload()
        {
            if (lblNextAFDDownload.InvokeRequired)
            {
                lblNextAFDDownload.Invoke(() => UpdateNextAFDDownload());
                return;
            }
            var AFDTimerIntervalMinutes = ConfigService.Instance.Config.Syncintervals.AFDMinutes;
            if (chkTimer.Checked)
            {
                // There are three cases. With no auto run and no schedule yet, the next run is now
                // plus the interval. With a recorded auto run, it is that run plus the interval:
                // 10:00 with 30 minutes gives 10:30. With a schedule but no auto run, the existing
                // value is kept, so repeated refreshes do not keep pushing it forward.
                if (!lastAFDAutoDownload.HasValue && !nextAFDDownload.HasValue)
                {
                    nextAFDDownload = DateTime.Now.AddMinutes(AFDTimerIntervalMinutes);
                }
                else if (lastAFDAutoDownload.HasValue)
                {
                    nextAFDDownload = lastAFDAutoDownload.Value.AddMinutes(AFDTimerIntervalMinutes);
                }

                lblNextAFDDownload.Text = $"Próximo download em {nextAFDDownload:dd-MM-yyyy HH:mm:ss}";
            }
            else
            {
                // Clearing both fields on disable means that re-enabling the timer starts a fresh
                // schedule from the current time, not from an old auto run.
                nextAFDDownload = null;
                lastAFDAutoDownload = null;
                lblNextAFDDownload.Text = "Próximo download não programado";
            }
        }

        /// <summary>
        /// Redraws the devices tab. A caller may pass the list to render; otherwise the devices are
        /// fetched from DevicesService.
        /// </summary>
        private async Task UpdateDevicesPanelAsync(List<DeviceModel>? devices = null)
        {
            if (DevicesPanel.InvokeRequired)
            {
                DevicesPanel.Invoke(() => UpdateDevicesPanelAsync(devices));
                return;
            }
            
            await UpdateTimerIsOn();
            await UpdateLastDevicesUpdate();
            await UpdateNextDevicesUpdate();
            if (devices == null)
            {
                var resultService = await DevicesService.GetDevicesAsync();
                // The fetched value is used only when it is non-null and its ToString is
                // non-empty. Otherwise devices stays null and the placeholder is shown.
                if (resultService.Value != null && resultService.Value.ToString() != "")
                {
                    devices = resultService.Value;
                }
            }
            DevicesPanel.Controls.Clear();
            // Only null shows the placeholder; an empty list leaves the panel blank.
            if (devices == null)
            {
                var noDevicesLabel = new Label
                {
                    Text = "Nenhum dispositivo encontrado",
                    Location = new Point(10, 10),
                    AutoSize = true
                };
                DevicesPanel.Controls.Add(noDevicesLabel);
                return;
            }

            foreach (var device in devices)
            {
                Panel panel = new Panel
                {
                    Size = new Size(350, 60),
                    BorderStyle = BorderStyle.FixedSingle,
                    Margin = new Padding(5)
                };

                // A missing offset is shown as a dash; a present one is trimmed before display.
                var timeZoneOffset = "-";
                if (device.TimeZoneOffset != null)
                {
                    timeZoneOffset = device.TimeZoneOffset.Trim();
                }
                // Three lines per device: title with IP and port, last sync time, and time zone
                // with its offset.
                Label label = new Label
                {
                    Text = $"{device.Title} | {device.IP}:{device.Port}\nÚltima sincronização: {device.LastSynced:dd-MM-yyyy HH:mm:ss}\nFuso horário: {device.TimeZone} ({timeZoneOffset})",
                    Location = new Point(10, 10),
                    AutoSize = true
                };

                panel.Controls.Add(label);
                DevicesPanel.Controls.Add(panel);
            }
        }

        /// <summary>
        /// Same contract as UpdateLastAFDDownload, applied to device updates. updateNow stamps the
        /// current time, and isAutoUpdate copies that stamp into lastDevicesAutoUpdate for the
        /// next-update calculation.
        /// </summary>
        private async Task UpdateLastDevicesUpdate(bool updateNow = false, bool isAutoUpdate = false)
        {
            if (lblLastDevicesUpdate.InvokeRequired)
            {
                lblLastDevicesUpdate.Invoke(() => UpdateLastDevicesUpdate(updateNow, isAutoUpdate));
                return;
            }
            
            if (updateNow)
            {
                lastDevicesUpdate = DateTime.Now;
            }
            if (isAutoUpdate)
            {
                lastDevicesAutoUpdate = lastDevicesUpdate;
            }

            lblLastDevicesUpdate.Text = lastDevicesUpdate.HasValue
                ? $"Última atualização em {lastDevicesUpdate.Value:dd-MM-yyyy HH:mm:ss}"
                : "Nenhuma atualização realizada";
        }

        /// <summary>
        /// Applies the same three-case scheduling rule as UpdateNextAFDDownload to device updates,
        /// and clears both fields when the timer is off.
        /// </summary>
        private async Task UpdateNextDevicesUpdate()
        {
            if (lblNextDevicesUpdate.InvokeRequired)
            {
                lblNextDevicesUpdate.Invoke(() => UpdateNextDevicesUpdate());
                return;
            }
            
            // Device scheduling reads the EmployeesMinutes interval. LoadIntervals shows this same
            // setting in numDevicesUpdateInterval, and SaveIntervals writes it back from that
            // control.
            var devicesUpdateTimerIntervalMinutes = ConfigService.Instance.Config.Syncintervals.EmployeesMinutes;
            if (chkTimer.Checked)
            {
                if (!lastDevicesAutoUpdate.HasValue && !nextDevicesUpdate.HasValue)
                {
                    nextDevicesUpdate = DateTime.Now.AddMinutes(devicesUpdateTimerIntervalMinutes);
                }
                else if (lastDevicesAutoUpdate.HasValue)
                {
                    nextDevicesUpdate = lastDevicesAutoUpdate!.Value.AddMinutes(devicesUpdateTimerIntervalMinutes);
                }

                lblNextDevicesUpdate.Text = $"Próxima atualização em {nextDevicesUpdate:dd-MM-yyyy HH:mm:ss}";
            }
            else
            {
                nextDevicesUpdate = null;
                lastDevicesAutoUpdate = null;
                lblNextDevicesUpdate.Text = "Próxima atualização não programada";
            }
        }

        /// <summary>
        /// Opens the employees import page. UseShellExecute lets the shell hand the address to the
        /// default browser instead of starting it as an executable. Launch errors are logged and
        /// sent to Sentry, not rethrown.
        /// </summary>
        private void lblAccessTwoEmployeesImport_Click(object sender, EventArgs e)
        {
            Process p = new Process();
            try {
                p.StartInfo.UseShellExecute = true;
                p.StartInfo.FileName = "https://app.example/Registries/EmployeesImportList.aspx";
                p.Start();
            }
            catch (Exception ex) {
                AddLog(ex.Message, false, true);
                Sentry.SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Redraws the employees upload tab from the processedFiles field, after refreshing the
        /// timer and last/next upload labels.
        /// </summary>
        private async Task UpdateEmployeesUploadPanelAsync()
        {
            if (EmployeesUploadProcessedFilesPanel.InvokeRequired)
            {
                EmployeesUploadProcessedFilesPanel.Invoke(() => UpdateEmployeesUploadPanelAsync());
                return;
            }
            
            await UpdateTimerIsOn();
            await UpdateLastEmployeesUpload();
            await UpdateNextEmployeesUpload();

            EmployeesUploadProcessedFilesPanel.Controls.Clear();
            // A null field shows the placeholder; an empty list leaves the panel blank.
            if (processedFiles == null)
            {
                var lblNoFiles = new Label
                {
                    Text = "Nenhum arquivo processado",
                    Location = new Point(10, 10),
                    AutoSize = true
                };
                EmployeesUploadProcessedFilesPanel.Controls.Add(lblNoFiles);
                return;
            }

            foreach (var file in processedFiles)
            {
                // Each box is appended by CreateProcessedFilePanel, so the display order follows
                // processedFiles.
                await CreateProcessedFilePanel(file);
            }
        }
        /// <summary>
        /// Appends one fixed-size box showing a processed file's name and upload time. It does not
        /// clear the panel, so callers clear it first.
        /// </summary>
        async Task CreateProcessedFilePanel(UploadedFileModel file)
        {
            if (EmployeesUploadProcessedFilesPanel.InvokeRequired)
            {
                EmployeesUploadProcessedFilesPanel.Invoke(() => CreateProcessedFilePanel(file));
                return;
            }

            Panel panel = new Panel
            {
                Size = new Size(350, 60),
                BorderStyle = BorderStyle.FixedSingle,
                Margin = new Padding(5)
            };

            Label label = new Label
            {
                Text = $"Arquivo: {file.FileName}\nRealizado em {file.UploadedAtDateTime:dd-MM-yyyy HH:mm:ss}",
                Location = new Point(10, 10),
                AutoSize = true
            };

            panel.Controls.Add(label);
            EmployeesUploadProcessedFilesPanel.Controls.Add(panel);
        }

        /// <summary>
        /// Same contract as the other last-run helpers. updateNow stamps lastEmployeesUpload, and
        /// isAutoUpdate copies that stamp into lastEmployeesAutoUpload.
        /// </summary>
        private async Task UpdateLastEmployeesUpload(bool updateNow = false, bool isAutoUpdate = false)
        {
            if (lblLastEmployeesUpload.InvokeRequired)
            {
                lblLastEmployeesUpload.Invoke(() => UpdateLastEmployeesUpload(updateNow, isAutoUpdate));
                return;
            }

            if (updateNow)
            {
                lastEmployeesUpload = DateTime.Now;
            }
            if (isAutoUpdate)
            {
                lastEmployeesAutoUpload = lastEmployeesUpload;
            }

            lblLastEmployeesUpload.Text = lastEmployeesUpload.HasValue
                ? $"Último upload em {lastEmployeesUpload.Value:dd-MM-yyyy HH:mm:ss}"
                : "Nenhum upload realizado";
        }

        /// <summary>
        /// Schedules the next employees upload from FoldersMinutes, the setting bound to
        /// numEmployeesUploadInterval, using the same three-case rule as UpdateNextAFDDownload.
        /// </summary>
        private async Task UpdateNextEmployeesUpload()
        {
            if (lblNextEmployeesUpload.InvokeRequired)
            {
                lblNextEmployeesUpload.Invoke(() => UpdateNextEmployeesUpload());
                return;
            }

            var employeesUploadTimerIntervalMinutes = ConfigService.Instance.Config.Syncintervals.FoldersMinutes;
            if (chkTimer.Checked)
            {
                if (!lastEmployeesAutoUpload.HasValue && !nextEmployeesUpload.HasValue)
                {
                    nextEmployeesUpload = DateTime.Now.AddMinutes(employeesUploadTimerIntervalMinutes);
                }
                else if (lastEmployeesAutoUpload.HasValue)
                {
                    nextEmployeesUpload = lastEmployeesAutoUpload.Value.AddMinutes(employeesUploadTimerIntervalMinutes);
                }

                lblNextEmployeesUpload.Text = $"Próximo upload em {nextEmployeesUpload:dd-MM-yyyy HH:mm:ss}";
            }
            else
            {
                nextEmployeesUpload = null;
                lastEmployeesAutoUpload = null;
                lblNextEmployeesUpload.Text = "Próximo upload não programado";
            }
        }

        /// <summary>
        /// Fills the settings tab from config, paths first and then intervals.
        /// </summary>
        private async Task UpdateSettingsPanelAsync()
        {
            await LoadPaths();
            await LoadIntervals();
        }

        /// <summary>
        /// The chosen folder only fills the text box. Nothing reaches config until
        /// btnSaveSettings_Click runs, and cancelling the dialog leaves the box unchanged.
        /// </summary>
        private void btnAFDDownloadPath_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderDialog = new FolderBrowserDialog())
            {
                folderDialog.Description = "Selecione uma pasta para baixar os AFDs:";
                if (folderDialog.ShowDialog() == DialogResult.OK)
                {
                    txtAFDDownloadPath.Text = folderDialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Same pattern for the employees upload folder.
        /// </summary>
        private void btnEmployeesUploadPath_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderDialog = new FolderBrowserDialog())
            {
                folderDialog.Description = "Selecione uma pasta para importar colaboradores:";
                if (folderDialog.ShowDialog() == DialogResult.OK)
                {
                    txtEmployeesUploadPath.Text = folderDialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Same pattern for the references folder.
        /// </summary>
        private void btnReferenceUploadPath_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderDialog = new FolderBrowserDialog())
            {
                folderDialog.Description = "Selecione uma pasta para importar referências:";
                if (folderDialog.ShowDialog() == DialogResult.OK)
                {
                    txtReferenceUploadPath.Text = folderDialog.SelectedPath;
                }
            }
        }
        /// <summary>
        /// Same pattern for the AFD upload folder, which RecurringUpdateAFDAsync reads once it is
        /// saved.
        /// </summary>
        private void btnAFDUploadPath_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderDialog = new FolderBrowserDialog())
            {
                folderDialog.Description = "Selecione uma pasta para importar os AFD:";
                if (folderDialog.ShowDialog() == DialogResult.OK)
                {
                    txtAFDUploadPath.Text = folderDialog.SelectedPath;
                }
            }
        }
        /// <summary>
        /// Copies the four minute intervals from config into their NumericUpDown controls.
        /// Assigning a Value outside a control's Minimum–Maximum range throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private async Task LoadIntervals()
        {
            if (numDevicesUpdateInterval.InvokeRequired)
            {
                numDevicesUpdateInterval.Invoke(() => numDevicesUpdateInterval.Value = ConfigService.Instance.Config.Syncintervals.EmployeesMinutes);
            }
            else
            {
                numDevicesUpdateInterval.Value = ConfigService.Instance.Config.Syncintervals.EmployeesMinutes;
            }
            if (numAFDDownloadInterval.InvokeRequired)
            {
                numAFDDownloadInterval.Invoke(() => numAFDDownloadInterval.Value = ConfigService.Instance.Config.Syncintervals.AFDMinutes);
            }
            else
            {
                numAFDDownloadInterval.Value = ConfigService.Instance.Config.Syncintervals.AFDMinutes;
            }
            if (numEmployeesUploadInterval.InvokeRequired)
            {
                numEmployeesUploadInterval.Invoke(() => numEmployeesUploadInterval.Value = ConfigService.Instance.Config.Syncintervals.FoldersMinutes);
            }
            else
            {
                numEmployeesUploadInterval.Value = ConfigService.Instance.Config.Syncintervals.FoldersMinutes;
            }
            if (numAFDUploadInterval.InvokeRequired)
            {
                numAFDUploadInterval.Invoke(() => numAFDUploadInterval.Value = ConfigService.Instance.Config.Syncintervals.AFDUploadMinutes);
            }
            else
            {
                numAFDUploadInterval.Value = ConfigService.Instance.Config.Syncintervals.AFDUploadMinutes;
            }
        }

        /// <summary>
        /// Writes the four controls back into config and saves. The (int) casts drop any fraction
        /// of the decimal Value, so 15.7 becomes 15.
        /// </summary>
        private async Task SaveIntervals()
        {
            ConfigService.Instance.Config.Syncintervals.EmployeesMinutes = (int)numDevicesUpdateInterval.Value;
            ConfigService.Instance.Config.Syncintervals.AFDMinutes = (int)numAFDDownloadInterval.Value;
            ConfigService.Instance.Config.Syncintervals.FoldersMinutes = (int)numEmployeesUploadInterval.Value;
            ConfigService.Instance.Config.Syncintervals.AFDUploadMinutes = (int)numAFDUploadInterval.Value;

            ConfigService.Save(ConfigService.Instance.Config);
        }

        /// <summary>
        /// Mirrors SavePaths: fills four text boxes from four Folders entries, each marshalled to
        /// the UI thread when needed.
        /// </summary>
        private async Task LoadPaths()
        {
            if (txtAFDDownloadPath.InvokeRequired)
            {
                txtAFDDownloadPath.Invoke(() => txtAFDDownloadPath.Text = ConfigService.Instance.Config.Folders.AFD);
            }
            else
            {
                txtAFDDownloadPath.Text = ConfigService.Instance.Config.Folders.AFD;
            }
            if (txtEmployeesUploadPath.InvokeRequired)
            {
                txtEmployeesUploadPath.Invoke(() => txtEmployeesUploadPath.Text = ConfigService.Instance.Config.Folders.Upload);
            }
            else
            {
                txtEmployeesUploadPath.Text = ConfigService.Instance.Config.Folders.Upload;
            }
            if (txtReferenceUploadPath.InvokeRequired)
            {
                txtReferenceUploadPath.Invoke(() => txtReferenceUploadPath.Text = ConfigService.Instance.Config.Folders.References);
            }
            else
            {
                txtReferenceUploadPath.Text = ConfigService.Instance.Config.Folders.References;
            }
            if (txtAFDUploadPath.InvokeRequired)
            {
                txtAFDUploadPath.Invoke(() => txtAFDUploadPath.Text = ConfigService.Instance.Config.Folders.UploadAFD);
            }
            else
            {
                txtAFDUploadPath.Text = ConfigService.Instance.Config.Folders.UploadAFD;
            }
            
        }

        /// <summary>
        /// Copies the text boxes into Folders exactly as typed, without checking that the folders
        /// exist, and saves.
        /// </summary>
        private async Task SavePaths()
        {
            ConfigService.Instance.Config.Folders.AFD = txtAFDDownloadPath.Text;
            ConfigService.Instance.Config.Folders.Upload = txtEmployeesUploadPath.Text;
            ConfigService.Instance.Config.Folders.References = txtReferenceUploadPath.Text;
            ConfigService.Instance.Config.Folders.UploadAFD = txtAFDUploadPath.Text;
            
            ConfigService.Save(ConfigService.Instance.Config);
        }

        /// <summary>
        /// As an async void handler, this method's try/catch is where any save failure ends up.
        /// Paths are saved before intervals, so if SaveIntervals fails, the new paths have already
        /// been persisted by SavePaths. The status box is made visible with a message in both
        /// outcomes.
        /// </summary>
        private async void btnSaveSettings_Click(object sender, EventArgs e)
        {
            try
            {
                await SavePaths();
                await SaveIntervals();

                if (txtSaveSettingsLog.InvokeRequired)
                {
                    txtSaveSettingsLog.Invoke(() =>
                    {
                        txtSaveSettingsLog.Text = "Configurações salvas com sucesso";
                        txtSaveSettingsLog.Visible = true;
                    });
                }
                else
                {
                    txtSaveSettingsLog.Text = "Configurações salvas com sucesso";
                    txtSaveSettingsLog.Visible = true;
                }
            }
            catch (Exception ex) {
                if (txtSaveSettingsLog.InvokeRequired)
                {
                    txtSaveSettingsLog.Invoke(() => {
                        txtSaveSettingsLog.Text = "Erro ao salvar configurações, verifique o log na aba Principal";
                        txtSaveSettingsLog.Visible = true;
                    });
                }
                else
                {
                    txtSaveSettingsLog.Text = "Erro ao salvar configurações, verifique o log na aba Principal";
                    txtSaveSettingsLog.Visible = true;
                }
                // The error is written to the main log and also reported to Sentry.
                AddLog("Erro ao salvar configurações: " + ex.Message, false, true);
                Sentry.SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Brings back the form hidden by frmMain_Resize and removes the tray icon.
        /// </summary>
        private void trayIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Restore the form
            this.Show();
            this.trayIcon.Visible = false;
            this.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Minimizing hides the form from view and shows the tray icon with a balloon tip.
        /// Returning to Normal hides the icon again, and a maximized window leaves the icon as it
        /// is.
        /// </summary>
        private void frmMain_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                this.Hide();
                trayIcon.Visible = true;
                trayIcon.ShowBalloonTip(0, "ZenroZa", "ZenroZa", ToolTipIcon.Info);
            }
            else if (FormWindowState.Normal == WindowState)
            {
                trayIcon.Visible = false;
            }
        }
    }
}
