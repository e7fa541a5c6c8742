/*
 * Synchronizes the form's data with attendance devices and a remote REST API. Employees and facial
 * references held in the form's lists are pushed to a device, and folders of employee CSV files,
 * reference images and AFD files are uploaded, with each sent file moved into a "processados" or
 * "erros" subfolder. AFD files are downloaded per employer, resuming from the NSR stored in the
 * configuration. When the timer checkbox is checked, all of these are registered as recurring
 * tasks. The loops share progressBar and lblProcessing for progress, and every call reads folders,
 * token and intervals from ConfigService.Instance.Config.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using RestSharp;
using ZenroZa.Models;
using ZenroZa.Services;
using ZenroZa.Helpers;
using System.Data.Common;
using Sentry;

namespace ZenroZa
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Needs the employees and employeesUpdate fields to be filled before it is called. It
        /// clears a never-synced device, then sends employeesUpdate in batches of 10, one device
        /// call per batch.
        /// </summary>
        private async Task UpdateEmployeesAsync(DeviceModel device)
        {
            // With no employees linked, it stops before the clearing step, so an unlinked device
            // is never wiped here.
            if (employees.Count == 0)
            {
                AddLog("Nenhum colaborador vinculado ao dispositivo.", false, true);
                AddLog("Solução: Rever o cadastro do dispositivo.", false, true);
                return;
            }

            // A device with no LastSynced value has all its users deleted first, so the batches
            // below rebuild it from scratch. A failed clear is only logged and the update still
            // goes ahead.
            if (!device.LastSynced.HasValue)
            {
                AddLog("Limpando colaboradores do dispositivo", false, true);
                var clearEmployees = await IntelbrasService.DeleteAllUsersAsync(device);
                if (!clearEmployees.IsSuccess)
                {
                    AddLog("Erro na limpeza de colaboradores", false, true);
                    AddLog(clearEmployees.ErrorMessage ?? "", false, true);
                }
            }

            // This check comes after the clear, so a never-synced device with nothing in
            // employeesUpdate is left with no users.
            if (employeesUpdate.Count == 0)
            {
                AddLog("Nenhum cadastro precisou ser atualizado", false, true);
                return;
            }

            AddLog($"Colaboradores a serem atualizados: {employeesUpdate.Count}", false, true);

            List<List<EmployeesModel>> employeeBatches = new List<List<EmployeesModel>>();
            var batchSize = 10;
            for (int i = 0; i < employeesUpdate.Count; i += batchSize)
            {
                // Math.Min keeps the last GetRange inside the list: 23 employees give ranges
                // (0,10), (10,10) and (20,3), so there are three batches.
                int count = Math.Min(batchSize, employeesUpdate.Count - i);
                List<EmployeesModel> batch = employeesUpdate.GetRange(i, count);
                employeeBatches.Add(batch);
            }

            int totalBatches = employeeBatches.Count;
            int currentBatch = 0;

            // The bar counts batches, not employees, so with 23 employees it runs from 1 to 3.
            progressBar.Maximum = totalBatches;

            // Enviar cada lote para o dispositivo
            foreach (List<EmployeesModel> batch in employeeBatches)
            {
                currentBatch++;
                lblProcessing.Text = $"Processando {currentBatch} de {totalBatches}";
                // Refresh repaints the label at once, so the "n de m" text shows before the device
                // call for this batch starts.
                lblProcessing.Refresh();
                if (progressBar != null) progressBar.Value = currentBatch;

                UserListContainer users = new UserListContainer();
                foreach (EmployeesModel employee in batch)
                {
                    // The device user ID is the employee's numeric EmployeeID as text. UserType
                    // "0" and Authority "2" are the same for every user sent.
                    User user = new User
                    {
                        UserID = employee.EmployeeID.ToString(),
                        UserName = employee.FullName,
                        UserType = "0",
                        Authority = "2"
                    };

                    users.UserList.Add(user);
                }

                // A failed batch is logged and not retried; the loop moves on to the next batch,
                // so one bad batch does not stop the rest.
                var result = await IntelbrasService.UpdateEmployeesAsync(device, users);
                if (!result.IsSuccess)
                {
                    AddLog("Erro na atualização de colaboradores", false, true);
                    AddLog(result.ErrorMessage ?? "", false, true);
                }
            }

            lblProcessing.Text = "Colaboradores atualizados!";
            if (progressBar != null) progressBar.Value = totalBatches;
        }

        /// <summary>
        /// Reports the sync to the API through DevicesService for this DeviceID. A failure is only
        /// logged and nothing is thrown back to the caller.
        /// </summary>
        private async Task SetDeviceSyncedAsync(DeviceModel device)
        {
            var result = await DevicesService.SetDeviceSyncedAsync(device.DeviceID);
            if (result.IsSuccess)
            {
                AddLog("Dispositivo atualizado", false, true);
            }
            else
            {
                AddLog("Erro na atualização de sincronização do dispositivo", false, true);
                AddLog(result.ErrorMessage ?? "", false, true);
            }
        }

        /// <summary>
        /// For each employee in employeesReference, the device reference is replaced by a delete
        /// followed by an add. Employees with a blank Reference are skipped, but they still move
        /// the counter and the bar.
        /// </summary>
        private async Task UpdateReferencesAsync(DeviceModel device)
        {
            if (employeesReference.Count == 0)
            {
                AddLog("Nenhuma imagem de referência precisou ser atualizada", false, true);
                return;
            }

            AddLog("Atualizando as referências faciais", false, true);

            int totalEmployees = employeesReference.Count;
            int currentEmployee = 0;

            progressBar.Maximum = totalEmployees;

            foreach (EmployeesModel employee in employeesReference)
            {
                currentEmployee++;
                lblProcessing.Text = $"Processando {currentEmployee} de {totalEmployees}";
                lblProcessing.Refresh();
                if (progressBar != null) progressBar.Value = currentEmployee;

                if (!string.IsNullOrWhiteSpace(employee.Reference))
                {
                    // The delete runs first and its failure is only logged, so the add is still
                    // attempted for the same employee.
                    await DeleteReferenceAsync(device, employee.EmployeeID);
                    await AddReferenceAsync(device, employee);
                }
            }

            lblProcessing.Text = "Referências faciais concluída!";
            if (progressBar != null) progressBar.Value = totalEmployees;
        }

        /// <summary>
        /// Removes each user in employeesDelete from the device, one call per employee in list
        /// order. An empty list only logs a message and returns.
        /// </summary>
        private async Task DeleteUsersAsync(DeviceModel device)
        {
            var totalEmployees = employeesDelete.Count;

            if (totalEmployees == 0)
            {
                AddLog("Nenhum cadastro precisou ser excluído", false, true);
                return;
            }

            AddLog($"Excluindo {totalEmployees} cadastros", false, true);

            progressBar.Maximum = totalEmployees;
            var currentEmployee = 0;

            foreach (var employeeDelete in employeesDelete)
            {
                currentEmployee++;
                lblProcessing.Text = $"Processando {currentEmployee} de {totalEmployees}";

                lblProcessing.Refresh();
                if (progressBar != null) progressBar.Value = currentEmployee;

                await DeleteUserAsync(device, employeeDelete.EmployeeID);

                lblProcessing.Text = "Referências faciais concluída!";
                if (progressBar != null) progressBar.Value = totalEmployees;
            }
        }

        /// <summary>
        /// Thin wrapper: a failed result becomes two log lines, the ID and the service's error
        /// text, and the caller carries on.
        /// </summary>
        private async Task DeleteReferenceAsync(DeviceModel device, int employeeID)
        {
            var result = await IntelbrasService.DeleteReferencesAsync(device, employeeID);
            if (!result.IsSuccess)
            {
                AddLog($"Erro na delete '{employeeID}'", false, true);
                AddLog(result.ErrorMessage ?? "", false, true);
            }
        }

        /// <summary>
        /// Same pattern as DeleteReferenceAsync, for removing the whole user record.
        /// </summary>
        private async Task DeleteUserAsync(DeviceModel device, int employeeID)
        {
            var result = await IntelbrasService.DeleteUserAsync(device, employeeID);
            if (!result.IsSuccess)
            {
                AddLog($"Erro ao tentar excluir '{employeeID}'", false, true);
                AddLog(result.ErrorMessage ?? "", false, true);
            }
        }

        /// <summary>
        /// Logs the employee's full name on failure, so the log line identifies the person rather
        /// than the ID.
        /// </summary>
        private async Task AddReferenceAsync(DeviceModel device, EmployeesModel employee)
        {
            var result = await IntelbrasService.AddReferenceAsync(device, employee);
            if (!result.IsSuccess)
            {
                AddLog("Erro ao adicionar imagem para '" + employee.FullName + "'", false, true);
                AddLog(result.ErrorMessage ?? "", false, true);
            }
        }

        /// <summary>
        /// Manual trigger. isAutoUpload is false, so UpdateLastEmployeesUpload records the run as a
        /// manual one.
        /// </summary>
        private async void btnUploadEmployees_Click(object sender, EventArgs e)
        {
            await recurringEmployeesFolder(isAutoUpload: false);
        }

        /// <summary>
        /// Posts one CSV as the multipart field "file", with the token and the EmployeeNumberIsPK
        /// setting sent as headers. On success the file is moved to Upload/processados and recorded
        /// in processedFiles. On failure it stays in the Upload folder and is sent again on the
        /// next run.
        /// </summary>
        private async Task SendFileToApiAsync(string filePath)
        {
            using var client = new RestClient(Constants.EndPoint);
            var request = new RestRequest("v1/zenroza/UploadEmployee", Method.Post);

            request.AddHeader("AUTH-TOKEN", ConfigService.Instance.Config.Token);
            request.AddHeader("EMPNUMBERISPK", ConfigService.Instance.Config.EmployeeNumberIsPK);
            request.AddFile("file", filePath, contentType: "multipart/form-data");

            // Envia a requisição
            var response = await client.ExecuteAsync(request);

            // Verifica o resultado
            if (response.IsSuccessful)
            {
                AddLog("Arquivo " + Path.GetFileName(filePath) + " enviado com sucesso.", false, true);
                // The move comes before AddUploadedFile, so processedFiles gets the entry even
                // when the move fails and only logs.
                MoveFileToProcessedFolder(filePath);
                await AddUploadedFile(Path.GetFileName(filePath), DateTime.Now);
            }
            else
            {
                AddLog("Falha ao enviar o arquivo " + Path.GetFileName(filePath) + ".\r\n", false, true);
                AddLog("Error: " + response.ErrorMessage, false, true);
            }
        }

        /// <summary>
        /// type 0 targets the Upload folder and type 1 the UploadAFD folder. In both cases a
        /// "processados" subfolder is used, and it is created on first use.
        /// </summary>
        private void MoveFileToProcessedFolder(string filePath, int type = 0)
        {
            string destinationFolder = string.Empty;

            if (type == 0)
                destinationFolder = Path.Combine(ConfigService.Instance.Config.Folders.Upload, "processados");

            if (type == 1)
                destinationFolder = Path.Combine(ConfigService.Instance.Config.Folders.UploadAFD, "processados");

            // Verifica se a pasta de destino existe
            if (!Directory.Exists(destinationFolder))
            {
                Directory.CreateDirectory(destinationFolder);
            }

            // Define o caminho de destino do arquivo
            string destinationFilePath = Path.Combine(destinationFolder, Path.GetFileName(filePath));

            // Move o arquivo
            try
            {
                // Copying with overwrite replaces a same-named file already in the target. If the
                // copy throws, the delete is skipped and the source stays for the next run. If
                // only the delete fails, the file sits in both folders and is picked up again.
                File.Copy(filePath, destinationFilePath, true); File.Delete(filePath);
            }
            catch (Exception ex)
            {
                // The error goes to Sentry and the log and is not rethrown, so the caller still
                // treats the upload as done.
                SentrySdk.CaptureException(ex);
                AddLog("Erro ao mover o arquivo " + Path.GetFileName(filePath) + ": " + ex.Message, false, true);
            }
        }

        /// <summary>
        /// Sends one image as base64 JSON to the V2 endpoint. The file name without its extension
        /// goes in PersonalDocument, so "photo.jpg" is sent as "photo". Unlike the CSV upload, a
        /// failed send moves the file to "erros", so it is not retried automatically.
        /// </summary>
        private async Task SendReferenceToApiAsync(string filePath)
        {
            using var client = new RestClient(Constants.EndpointV2);
            var request = new RestRequest("api/zenroza/SaveReference", Method.Post);

            request.AddHeader("AUTH-TOKEN", ConfigService.Instance.Config.Token);

            // Waits on the async image read through .Result and takes its Value, the base64 text
            // of the file.
            var base64String = ImageServices.GetImageBase64Async(filePath).Result.Value;

            // With no image text, the method returns before any request and without moving the
            // file. The file stays in the References folder and is read again on every run.
            if (base64String == null || base64String == "") { return; }

            ReferenceUploadModel referenceUploadModel = new ReferenceUploadModel
            {
                ImageRef = base64String,
                PersonalDocument = Path.GetFileNameWithoutExtension(filePath)
            };

            request.AddBody(referenceUploadModel);

            // Envia a requisição
            var response = await client.ExecuteAsync(request);

            // Verifica o resultado
            if (response.IsSuccessful)
            {
                AddLog("Arquivo " + Path.GetFileName(filePath) + " enviado com sucesso.", false, true);
                // On success the file goes to References/processados;
                // MoveReferenceToProcessedFolder picks the subfolder from its second argument.
                MoveReferenceToProcessedFolder(filePath, "processados");
            }
            else
            {
                MoveReferenceToProcessedFolder(filePath, "erros");
                AddLog("Falha ao enviar o arquivo " + Path.GetFileName(filePath) + ".\r\n", false, true);
                AddLog("Error: " + response.ErrorMessage, false, true);
            }
        }

        /// <summary>
        /// Same request shape as SendFileToApiAsync, without the EMPNUMBERISPK header. Success
        /// moves the file to UploadAFD/processados through type 1; failure leaves it in place for
        /// the next run. Nothing is added to processedFiles.
        /// </summary>
        private async Task SendAFDToApiAsync(string filePath)
        {
            using var client = new RestClient(Constants.EndPoint);
            var request = new RestRequest("v1/zenroza/UploadAFD", Method.Post);

            request.AddHeader("AUTH-TOKEN", ConfigService.Instance.Config.Token);
            request.AddFile("file", filePath, contentType: "multipart/form-data");

            // Envia a requisição
            var response = await client.ExecuteAsync(request);

            // Verifica o resultado
            if (response.IsSuccessful)
            {
                AddLog("Arquivo " + Path.GetFileName(filePath) + " enviado com sucesso.", false, true);
                MoveFileToProcessedFolder(filePath, 1);
            }
            else
            {
                AddLog("Falha ao enviar o arquivo " + Path.GetFileName(filePath) + ".\r\n", false, true);
                AddLog("Error: " + response.ErrorMessage, false, true);
            }
        }

        /// <summary>
        /// Moves a reference image into a subfolder of the References folder named by folder:
        /// "processados" by default, or "erros". The copy-then-delete steps and their error
        /// handling match MoveFileToProcessedFolder.
        /// </summary>
        private void MoveReferenceToProcessedFolder(string filePath, string folder = "processados")
        {
            string destinationFolder = Path.Combine(ConfigService.Instance.Config.Folders.References, folder);

            // Verifica se a pasta de destino existe
            if (!Directory.Exists(destinationFolder))
            {
                Directory.CreateDirectory(destinationFolder);
            }

            // Define o caminho de destino do arquivo
            string destinationFilePath = Path.Combine(destinationFolder, Path.GetFileName(filePath));

            // Move o arquivo
            try
            {
                File.Copy(filePath, destinationFilePath, true); File.Delete(filePath);
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                AddLog("Erro ao mover o arquivo " + Path.GetFileName(filePath) + ": " + ex.Message, false, true);

            }
        }

        /// <summary>
        /// Only appends to the in-memory processedFiles list. There is no await inside, so the
        /// returned task is already complete.
        /// </summary>
        private async Task AddUploadedFile(string fileName, DateTime uploadedAtDateTime)
        {
            var uploadedFile = new UploadedFileModel { FileName = fileName, UploadedAtDateTime = uploadedAtDateTime };
            processedFiles.Add(uploadedFile);
        }

        /// <summary>
        /// Manual trigger. isAutoDownload defaults to false, so the last-download record marks the
        /// run as manual.
        /// </summary>
        private async void btnDownloadAFD_Click(object sender, EventArgs e)
        {
            await RecurringAFDAsync();
        }

        /// <summary>
        /// Returns the employer list from the API. It returns null when the deserialized response
        /// is null or when the request throws, and in both cases logs the same message. The
        /// exception is also sent to Sentry and its message logged.
        /// </summary>
        private async Task<List<EmployersModel>> GetEmployersAsync()
        {
            var errorMessage = "\r\nErro não identificado na recuperação dos empregadores na Zentrix.";
            try
            {
                using RestClient client = new RestClient(Constants.EndPoint);
                var request = new RestRequest("v1/zenroza/employers", Method.Get);
                request.AddHeader("AUTH-TOKEN", ConfigService.Instance.Config.Token);

                var response = await client.GetAsync<List<EmployersModel>>(request);
                if (response == null)
                {
                    AddLog(errorMessage, false, true);
                    return (null);
                }
                else
                    return response;
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                AddLog(errorMessage, false, true);
                AddLog(ex.Message, false, true);
            }
            return (null);
        }

        /// <summary>
        /// Downloads a multipart response for one employer and splits it on its boundary line. The
        /// JSON part gives RowsCount and LastNSR, and each text/plain attachment part is written
        /// into the AFD folder. The employer's stored NSR is then updated. The AFD folder is
        /// created first, so the write step can rely on it.
        /// </summary>
        public async Task GetAFDAsync(int employerID, int? NSR)
        {
            if (!Directory.Exists(ConfigService.Instance.Config.Folders.AFD))
            {
                Directory.CreateDirectory(ConfigService.Instance.Config.Folders.AFD);
            }

            using RestClient client = new RestClient(Constants.EndPoint);
            var request = new RestRequest("v1/zenroza/downloadafd", Method.Get);
            request.AddQueryParameter("employerid", employerID.ToString());
            // The nsr query parameter is sent only for a value above 0; a null or 0 NSR leaves it
            // out.
            if (NSR != null && NSR > 0)
            {
                request.AddQueryParameter("nsr", NSR.ToString());
            }

            request.AddHeader("AUTH-TOKEN", ConfigService.Instance.Config.Token);

            var response = await client.ExecuteAsync(request);

            // Verifica se a resposta foi bem-sucedida
            if (!response.IsSuccessful)
            {
                // A failed request logs only the status code and returns, so the stored NSR stays
                // unchanged and the next run asks for the same range.
                AddLog($"Erro na requisição: {response.StatusCode}", false, true);
                return;
            }

            // Converte a resposta para string
            var rawContent = Encoding.UTF8.GetString(response.RawBytes);

            // Detecta o boundary na resposta
            string boundary = DetectBoundary(rawContent);

            if (boundary == null)
            {
                AddLog("Erro na recuperação do AFD: 'boundary' não encontrado.", false, true);
                return;
            }

            // Dividir as partes da resposta com base no boundary
            string[] parts = rawContent.Split(new string[] { boundary }, StringSplitOptions.RemoveEmptyEntries);

            var afdResponse = new AFDResponseModel(0, 0);
            // Processa cada parte da resposta
            foreach (var part in parts)
            {
                // Verifica se é a parte JSON (Content-Type: application/json)
                if (part.Contains("Content-Type: application/json"))
                {
                    // The JSON is taken from the first "{" to the last "}", inclusive; the +1
                    // keeps the closing brace in the substring.
                    int jsonStart = part.IndexOf("{");
                    int jsonEnd = part.LastIndexOf("}") + 1;
                    if (jsonStart != -1 && jsonEnd != -1)
                    {
                        string jsonContent = part.Substring(jsonStart, jsonEnd - jsonStart);
                        if (string.IsNullOrWhiteSpace(jsonContent))
                        {
                            AddLog($"Conteúdo vazio 'json'", false, true);
                            return;
                        }

                        // Deserializa o JSON
                        afdResponse = JsonConvert.DeserializeObject<AFDResponseModel>(jsonContent);
                        // Zero rows returns before SetLastNSR, so the stored NSR stays as it was.
                        // Any attachment parts after this one are not written.
                        if (afdResponse.RowsCount == 0)
                        {
                            AddLog($"Nenhum AFD disponível para o NSR superior a '{NSR}'", false, true);
                            return;
                        }
                    }
                }

                // Verifica se é a parte do arquivo (Content-Type: text/plain e filename)
                if (part.Contains("Content-Type: text/plain") && part.Contains("Content-Disposition: attachment; filename="))
                {
                    // Headers end at the first blank line. The +4 skips the four characters of
                    // "\r\n\r\n", so content starts at the file body.
                    int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                    string headers = part.Substring(0, headerEnd);
                    string content = part.Substring(headerEnd + 4); // Pula os cabeçalhos

                    // Extrai o nome do arquivo do cabeçalho
                    int filenameStart = headers.IndexOf("filename=") + 9;
                    // Path.GetFileName drops any directory part of the sent name, so the Combine
                    // below joins only a bare name to the AFD folder.
                    string filename = Path.GetFileName(headers.Substring(filenameStart).Trim('\"'));
                    if (string.IsNullOrWhiteSpace(filename) || filename == "." || filename == "..")
                    {
                        AddLog("Erro na recuperação do AFD: nome de arquivo inválido.", false, true);
                        continue;
                    }

                    // Salva o arquivo no caminho desejado
                    string fullPath = Path.Combine(ConfigService.Instance.Config.Folders.AFD, filename);
                    // An existing file with the same name is overwritten. The text is everything
                    // after the part's headers up to the next boundary, including any trailing
                    // line break.
                    File.WriteAllText(fullPath, content);

                    AddLog($"Arquivo salvo: '{fullPath}'", false, true);
                }
            }

            // Called after all parts are processed with whatever LastNSR the JSON part held. If no
            // JSON part was found, the value comes from the AFDResponseModel(0, 0) created above.
            SetLastNSR(employerID, afdResponse.LastNSR);
        }

        /// <summary>
        /// Sets LastNSR on the first configured employer with a matching ID, then saves the whole
        /// configuration. The save runs even when no employer matches.
        /// </summary>
        private void SetLastNSR(int employerID, int NSR)
        {
            if (ConfigService.Instance.Config.Employers == null)
            {
                AddLog($"Não foi possível atualizar os empregadores. Verifique os empregadores cadastrados no sistema.", false, true);
                return;
            }

            foreach (EmployersModel employer in ConfigService.Instance.Config.Employers)
            {
                if (employer.EmployerID == employerID)
                {
                    employer.LastNSR = NSR;
                    break;
                }
            }
            ConfigService.Save(ConfigService.Instance.Config);
        }

        /// <summary>
        /// Scans line by line and returns the first line starting with "--", trimmed, as the
        /// boundary. It returns null when no line qualifies, and GetAFDAsync then aborts.
        /// </summary>
        private string DetectBoundary(string rawContent)
        {
            using (var reader = new StringReader(rawContent))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.StartsWith("--")) // Geralmente o boundary começa com "--"
                    {
                        return line.Trim();
                    }
                }
            }
            return null; // Retorna null se o boundary não for encontrado
        }

        /// <summary>
        /// Returns true only for an IPStatus.Success reply within 3000 ms. A PingException gives
        /// false quietly; any other exception is sent to Sentry and written to the console before
        /// false is returned.
        /// </summary>
        public static async Task<bool> PingHostAsync(string ipAddress)
        {
            using System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
            try
            {
                var reply = await ping.SendPingAsync(ipAddress, 3000);
                return reply.Status == System.Net.NetworkInformation.IPStatus.Success;
            }
            catch (System.Net.NetworkInformation.PingException)
            {
                return false;
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                Console.WriteLine("Erro ao tentar pingar o IP: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Checking registers named recurring tasks with TaskSchedulerService, and unchecking stops
        /// them with a single StopRecurringTask call. Each folder task is registered only if its
        /// folder exists when the box is checked; a folder created later needs the box toggled
        /// again. Intervals in minutes are turned into seconds, so AFDMinutes 15 gives 900 seconds.
        /// </summary>
        private void chkTimer_CheckedChanged(object sender, EventArgs e)
        {
            if (chkTimer.Checked)
            {
                if (Directory.Exists(ConfigService.Instance.Config.Folders.AFD))
                {
                    TaskSchedulerService.StartRecurringTask("download do AFD", TimeSpan.FromSeconds(ConfigService.Instance.Config.Syncintervals.AFDMinutes * 60), async () =>
                    {
                        await RecurringAFDAsync(isAutoDownload: true);
                    });
                }
                else
                    AddLog("Download do AFD não iniciado pois o caminho de armazenamento está vazio, verifique seu arquivo 'config.json'", false, true);

                if (Directory.Exists(ConfigService.Instance.Config.Folders.Upload))
                {
                    // Employee CSV uploads and reference-image uploads below both use the
                    // FoldersMinutes interval.
                    TaskSchedulerService.StartRecurringTask("atualização dos colaboradores", TimeSpan.FromSeconds(ConfigService.Instance.Config.Syncintervals.FoldersMinutes * 60), async () =>
                    {
                        await recurringEmployeesFolder(isAutoUpload: true);
                    });
                }
                else
                    AddLog("Importação de colaboradores não iniciada pois o caminho de armazenamento está vazio, verifique seu arquivo 'config.json'", false, true);

                if (Directory.Exists(ConfigService.Instance.Config.Folders.References))
                {
                    TaskSchedulerService.StartRecurringTask("upload de fotos de referência", TimeSpan.FromSeconds(ConfigService.Instance.Config.Syncintervals.FoldersMinutes * 60), async () =>
                    {
                        await RecurringReferenceFolder(isAutoUpload: true);
                    });
                }
                else
                    AddLog("Upload de fotos de referência não iniciado pois o caminho de armazenamento está vazio, verifique seu arquivo 'config.json'", false, true);

                if (Directory.Exists(ConfigService.Instance.Config.Folders.UploadAFD))
                {
                    TaskSchedulerService.StartRecurringTask("Upload do AFD", TimeSpan.FromSeconds(ConfigService.Instance.Config.Syncintervals.AFDUploadMinutes * 60), async () =>
                    {
                        await RecurringUpdateAFDAsync();
                    });
                }
                else
                    AddLog("Upload de AFD não iniciada pois o caminho de armazenamento está vazio ou não existe, verifique seu arquivo 'config.json'", false, true);

                // Each database sync needs DatabaseInfo present, its Enabled flag set and a
                // non-blank query. A missing task here logs nothing, unlike the folder tasks.
                if (ConfigService.Instance.Config.DatabaseInfo != null
                    && ConfigService.Instance.Config.DatabaseInfo.AfdDbEnabled
                    && !string.IsNullOrWhiteSpace(ConfigService.Instance.Config.DatabaseInfo.AfdDbQuery))
                {
                    TaskSchedulerService.StartRecurringTask("Atualiza AFD pelo Banco de Dados", TimeSpan.FromSeconds(ConfigService.Instance.Config.DatabaseInfo.AfdDbInterval * 60), async () =>
                    {
                        await SyncDatabaseAfdAsync();
                    });
                }

                if (ConfigService.Instance.Config.DatabaseInfo != null
                    && ConfigService.Instance.Config.DatabaseInfo.EmpDbEnabled
                    && !string.IsNullOrWhiteSpace(ConfigService.Instance.Config.DatabaseInfo.EmpDbQuery))
                {
                    TaskSchedulerService.StartRecurringTask("Atualiza Colaboradores pelo Banco de Dados", TimeSpan.FromSeconds(ConfigService.Instance.Config.DatabaseInfo.EmpDbInterval * 60), async () =>
                    {
                        await SyncDatabaseEmployeeAsync();
                    });
                }

                if (ConfigService.Instance.Config.DatabaseInfo != null
                    && ConfigService.Instance.Config.DatabaseInfo.JustDbEnabled
                    && !string.IsNullOrWhiteSpace(ConfigService.Instance.Config.DatabaseInfo.JustDbQuery))
                {
                    TaskSchedulerService.StartRecurringTask("Atualiza Justificativas pelo Banco de Dados", TimeSpan.FromSeconds(ConfigService.Instance.Config.DatabaseInfo.JustDbInterval * 60), async () =>
                    {
                        await SyncDatabaseJustificationAsync();
                    });
                }

                // atualiza os equipamentos sempre ao ativar o Timer
                TaskSchedulerService.StartRecurringTask("atualização dos equipamentos", TimeSpan.FromSeconds(ConfigService.Instance.Config.Syncintervals.EmployeesMinutes * 60), async () =>
                {
                    await recurringDevices(isAutoUpdate: true);
                });

                //Verifica novas atualizações
                TaskSchedulerService.StartRecurringTask("Verifica novas versões", TimeSpan.FromHours(8), async () =>
                {
                    await UpdateChecker.CheckForUpdatesAsync();
                });

                AddLog("Timer ativado", true, true);
            }
            else
            {
                TaskSchedulerService.StopRecurringTask();
                AddLog("Timer desativado", true, true);
            }

            // These label refreshes run on both branches, so the next-run times shown match the
            // scheduler after either change.
            UpdateTimerIsOn();
            UpdateNextAFDDownload();
            UpdateNextDevicesUpdate();
            UpdateNextEmployeesUpload();
        }

        /// <summary>
        /// Saves at once. SendFileToApiAsync reads the value per request, so the next CSV upload
        /// already sends the new EMPNUMBERISPK header.
        /// </summary>
        private void chkEmployeeNumberIsPK_CheckedChanged(object sender, EventArgs e)
        {
            ConfigService.Instance.Config.EmployeeNumberIsPK = chkEmployeeNumberIsPK.Checked;
            ConfigService.Save(ConfigService.Instance.Config);
        }

        /// <summary>
        /// Sends each .csv file in the Upload folder, top level only, so files already moved into
        /// the "processados" subfolder are not read again. An empty folder returns before the
        /// last-upload record is touched.
        /// </summary>
        private async Task recurringEmployeesFolder(bool isAutoUpload = false)
        {
            string folderPath = ConfigService.Instance.Config.Folders.Upload;
            AddLog("Iniciando envio de arquivos...", true, true);
            AddLog("Pasta de leitura: " + folderPath, false, true);

            // Verifica se a variável não é nula e se o diretório existe
            if (Directory.Exists(folderPath))
            {
                // Obtém todos os arquivos .csv na pasta
                string[] csvFiles = Directory.GetFiles(folderPath, "*.csv");

                // Verifica se há arquivos .csv na pasta
                if (csvFiles.Count() == 0)
                {
                    AddLog("Nenhum arquivo com extensão CSV foi encontrado na pasta '" + folderPath + "'", false, true);
                    return;
                }

                // Envia cada arquivo .csv para a API
                foreach (string file in csvFiles)
                {
                    AddLog("Processando '" + file + "'", false, true);
                    await SendFileToApiAsync(file);
                }

                AddLog($"**** Envio de atualização dos colaboradores finalizada ****", false, true);
                AddLog($"Acompanhe pelo portal da Zentrix o andamento do processamento do arquivo", false, true);
                AddLog($"https://app.zentrix.example/Registries/EmployeesImportList.aspx", false, true);
                // Runs after the loop even if some files failed, because SendFileToApiAsync only
                // logs its failures.
                await UpdateLastEmployeesUpload(true, isAutoUpload);
                await UpdateEmployeesUploadPanelAsync();
            }
            else
            {
                AddLog("A pasta '" + folderPath + "' não foi encontrada", false, true);
            }
        }

        /// <summary>
        /// Sends every top-level file in the References folder, one request per file that
        /// ValidatePersonalDocument accepts. The summary, last-upload record and panel refresh
        /// match the employee CSV flow.
        /// </summary>
        private async Task RecurringReferenceFolder(bool isAutoUpload = false)
        {
            string folderPath = ConfigService.Instance.Config.Folders.References;
            AddLog("Iniciando envio de arquivos...", true, true);
            AddLog("Pasta de leitura: " + folderPath, false, true);

            // Verifica se a variável não é nula e se o diretório existe
            if (Directory.Exists(folderPath))
            {
                // Obtém todos os arquivos na pasta
                string[] files = Directory.GetFiles(folderPath, "*");

                // Verifica se há arquivos na pasta
                if (files.Count() == 0)
                {
                    AddLog("Nenhum arquivo foi encontrado na pasta '" + folderPath + "'", false, true);
                    return;
                }

                // Envia cada arquivo para a API
                foreach (string file in files)
                {
                    var fileName = Path.GetFileName(file);
                    // The name checked includes the file extension, while SendReferenceToApiAsync
                    // sends the name without it.
                    if (ValidatePersonalDocument(fileName))
                    {
                        AddLog("Processando '" + file + "'", false, true);
                        await SendReferenceToApiAsync(file);
                    }
                    else
                    {
                        AddLog("CPF " + fileName + " inválido, ajuste o nome do arquivo", false, true);
                    }
                }

                AddLog($"**** Envio de atualização dos colaboradores finalizada ****", false, true);
                AddLog($"Acompanhe pelo portal da Zentrix o andamento do processamento do arquivo", false, true);
                AddLog($"https://app.zentrix.example/Registries/EmployeesImportList.aspx", false, true);
                await UpdateLastEmployeesUpload(true, isAutoUpload);
                await UpdateEmployeesUploadPanelAsync();
            }
            else
            {
                AddLog("A pasta '" + folderPath + "' não foi encontrada", false, true);
            }
        }

        private async void btnUploadReference_Click(object sender, EventArgs e)
        {
            await RecurringReferenceFolder();
        }

        bool ValidatePersonalDocument(string personalDocument)
        {
            return true;
        }

        /// <summary>
        /// Thin wrapper that passes the flag on to UpdateAllDevices.
        /// </summary>
        private async Task recurringDevices(bool isAutoUpdate = false)
        {
            await UpdateAllDevices(isAutoUpdate);
        }

        /// <summary>
        /// Downloads AFD files for each employer in turn, each call resuming from that employer's
        /// LastNSR. The panel and last-download record are refreshed afterwards. An empty AFD path
        /// or a null employer list stops the run first.
        /// </summary>
        private async Task RecurringAFDAsync(bool isAutoDownload = false)
        {
            if (ConfigService.Instance.Config.Folders.AFD == "")
            {
                AddLog("Não foi possível baixar arquivos pois o caminho de armazenamento está vazio, verifique seu arquivo 'config.json'", true, true);
                return;
            }

            AddLog("Iniciando baixa de arquivos AFD de todos empregadores", true, true);

            // The employer list comes from UpdateEmployersAsync; a null result ends the run with a
            // log message.
            var employers = await UpdateEmployersAsync();
            if (employers == null)
            {
                AddLog($"Não foi possível encontrar empregadores. Verifique os empregadores cadastrados no sistema.", true, true);
                return;
            }

            foreach (var employer in employers)
            {
                AddLog($"Processando {employer.EmployerName} ({employer.VATFormated})", false, true);
                // Calls are awaited one after another, so a slow employer delays the rest. Errors
                // inside GetAFDAsync are logged there and do not stop the loop.
                await GetAFDAsync(employer.EmployerID, employer.LastNSR);
            }
            AddLog($"Arquivos AFD processados com sucesso", false, true);
            await UpdateEmployersAFDDownloadPanelAsync();

            await UpdateLastAFDDownload(true, isAutoDownload);
        }
    }
}
