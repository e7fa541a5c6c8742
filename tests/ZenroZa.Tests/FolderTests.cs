using System.Drawing;
using System.Drawing.Imaging;
using Newtonsoft.Json.Linq;
using Xunit;
using ZenroZa.Models;
using ZenroZa.Services;

namespace ZenroZa.Tests
{
    public class FolderTests
    {
        /// <summary>
        /// The first click downloads every employer's AFD, and the first employer's panel must show
        /// last NSR 3. The second click must find nothing above NSR 3. Files are named with the VAT
        /// number and the last NSR padded to nine digits, so NSR 3 becomes 000000003. Both
        /// employers' NSRs, 3 and 7, must be saved.
        /// </summary>
        [Fact]
        public void Downloading_AFD_saves_one_file_per_employer_and_keeps_the_last_NSR()
        {
            var config = TestHost.FreshConfig();
            Ui.Run(async ui =>
            {
                await ui.Loaded();
                ui.Click("btnDownloadAFD");
                await Ui.Until(() => ui.Control<Label>("lblLastAFDDownload").Text.StartsWith("Último download em 1"));
                Assert.Contains("Último NSR baixado: 3", ui.Control<FlowLayoutPanel>("EmployersAFDDownloadPanel").Controls[0].Controls[0].Text);

                ui.Click("btnDownloadAFD");
                await Ui.Until(() => ui.Log.Contains("Arquivos AFD processados com sucesso"));
                Assert.Contains("Nenhum AFD disponível para o NSR superior a '3'", ui.Log);
            });

            var files = Directory.GetFiles(config.Folders.AFD).Select(Path.GetFileName).OrderBy(f => f).ToList();
            Assert.Equal(new[] { "AFD_12345678000190_000000003.txt", "AFD_98765432000110_000000007.txt" }, files);
            // Blank lines are dropped so that a trailing newline in the file does not break the
            // comparison with the seeded lines.
            Assert.Equal(TestHost.Seed.Employers[0].AfdLines, File.ReadAllLines(Path.Combine(config.Folders.AFD, files[0])).Where(l => l != ""));
            var employers = JObject.Parse(TestHost.SavedConfig())["Employers"];
            Assert.Equal(new[] { 3, 7 }, employers.Select(e => (int)e["LastNSR"]));
        }

        /// <summary>
        /// A directory takes the file name that the first test saw for the first employer. The
        /// configuration holds only employer 10, whose LastNSR starts at 0. Writing the downloaded
        /// file fails, GetAFDAsync must throw, and LastNSR must still be 0 afterwards. So the NSR
        /// is saved only after the file has been written.
        /// </summary>
        [Fact]
        public void An_AFD_file_that_cannot_be_written_leaves_the_last_NSR_as_it_was()
        {
            var config = TestHost.FreshConfig();
            config.Employers = new List<EmployersModel> { new EmployersModel { EmployerID = 10 } };
            ConfigService.Save(config);
            // a folder where the downloaded file should go: writing it fails
            Directory.CreateDirectory(Path.Combine(config.Folders.AFD, "AFD_12345678000190_000000003.txt"));

            Ui.Run(async ui => await Assert.ThrowsAnyAsync<Exception>(() => ui.Call("GetAFDAsync", 10, null)));

            Assert.Equal(0, (int)JObject.Parse(TestHost.SavedConfig())["Employers"][0]["LastNSR"]);
        }

        /// <summary>
        /// Ticking chkEmployeeNumberIsPK saves the flag at once, before any upload. The upload must
        /// carry the flag as the header text "True" and the CSV's file name in the multipart body.
        /// Afterwards the CSV sits in processados, while the non-CSV file stays where it was.
        /// </summary>
        [Fact]
        public void Employee_files_are_sent_with_the_employee_number_flag_and_moved_to_processados()
        {
            var config = TestHost.FreshConfig();
            Directory.CreateDirectory(config.Folders.Upload);
            var marker = Guid.NewGuid().ToString("N");
            File.WriteAllText(Path.Combine(config.Folders.Upload, "colaboradores.csv"), $"Matricula;Nome\r\n1001;{marker}");
            File.WriteAllText(Path.Combine(config.Folders.Upload, "leiame.txt"), "não é CSV");

            Ui.Run(async ui =>
            {
                await ui.Loaded();
                ui.Control<CheckBox>("chkEmployeeNumberIsPK").Checked = true;
                Assert.True((bool)JObject.Parse(TestHost.SavedConfig())["EmployeeNumberIsPK"]);

                ui.Click("btnUpload");
                await Ui.Until(() => ui.Log.Contains("Envio de atualização dos colaboradores finalizada"));
                Assert.Contains("Arquivo: colaboradores.csv", ui.Control<FlowLayoutPanel>("EmployeesUploadProcessedFilesPanel").Controls[0].Controls[0].Text);
            });

            var upload = Assert.Single(TestHost.Cloud.Received("v1/zenroza/UploadEmployee").Where(r => r.Body.Contains(marker)));
            Assert.Equal("True", upload.Header("EMPNUMBERISPK"));
            Assert.Contains("filename=\"colaboradores.csv\"", upload.Body);
            Assert.True(File.Exists(Path.Combine(config.Folders.Upload, "processados", "colaboradores.csv")));
            Assert.Equal(new[] { "leiame.txt" }, Directory.GetFiles(config.Folders.Upload).Select(Path.GetFileName));
        }

        /// <summary>
        /// RecurringUpdateAFDAsync is called directly. The file must be posted once, identified by
        /// its marker, and then moved to processados.
        /// </summary>
        [Fact]
        public void AFD_files_in_the_upload_folder_are_sent_and_moved_to_processados()
        {
            var config = TestHost.FreshConfig();
            Directory.CreateDirectory(config.Folders.UploadAFD);
            var marker = Guid.NewGuid().ToString("N");
            File.WriteAllText(Path.Combine(config.Folders.UploadAFD, "rep01.txt"), "0000000013011220260802011122233344" + marker);

            Ui.Run(ui => Task.Run(() => ui.Call("RecurringUpdateAFDAsync")));

            Assert.Single(TestHost.Cloud.Received("v1/zenroza/UploadAFD").Where(r => r.Body.Contains(marker)));
            Assert.True(File.Exists(Path.Combine(config.Folders.UploadAFD, "processados", "rep01.txt")));
            // GetFiles lists files only, so the processados subfolder does not count here.
            Assert.Empty(Directory.GetFiles(config.Folders.UploadAFD));
        }

        /// <summary>
        /// The photo's file name without its extension is sent as PersonalDocument, and the image
        /// is sent as base64 in ImageRef. Decoding it must give back the 40 by 60 size. A photo the
        /// cloud accepts goes to processados. When the same photo is sent again under an unknown
        /// token, the cloud refuses it and the photo goes to erros.
        /// </summary>
        [Fact]
        public void Reference_photos_are_sent_under_their_document_and_moved_by_outcome()
        {
            var config = TestHost.FreshConfig();
            Directory.CreateDirectory(config.Folders.References);
            using (var photo = new Bitmap(40, 60))
                photo.Save(Path.Combine(config.Folders.References, "55566677788.jpg"), ImageFormat.Jpeg);

            Ui.Run(ui => Task.Run(() => ui.Call("RecurringReferenceFolder", false)));

            // Last takes the newest SaveReference post, which is the one this run made.
            var sent = JObject.Parse(TestHost.Cloud.Received("api/zenroza/SaveReference").Last().Body);
            Assert.Equal("55566677788", (string)sent.Get("PersonalDocument"));
            using (var image = Image.FromStream(new MemoryStream(Convert.FromBase64String((string)sent.Get("ImageRef")))))
                Assert.Equal(new Size(40, 60), image.Size);
            Assert.True(File.Exists(Path.Combine(config.Folders.References, "processados", "55566677788.jpg")));

            // refused by the cloud (unknown token): moved to erros
            File.Copy(Path.Combine(config.Folders.References, "processados", "55566677788.jpg"), Path.Combine(config.Folders.References, "55566677788.jpg"));
            // Changed only in memory on the live configuration, with no save, so that the next run
            // sends under this token.
            ConfigService.Instance.Config.Token = "token-que-nao-existe";
            Ui.Run(ui => Task.Run(() => ui.Call("RecurringReferenceFolder", false)));
            Assert.True(File.Exists(Path.Combine(config.Folders.References, "erros", "55566677788.jpg")));
        }
    }
}
