/*
 * Compares this assembly's file version with the version in a JSON document fetched from
 * UpdateUrl. If the remote version is newer, it shows a Yes/No dialog with both versions and the
 * notes. Accepting opens the given download address through the shell, and any failure is only
 * written to the console.
 */
using System.Diagnostics;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Windows.Forms;
using ZenroZa.Models;

namespace ZenroZa.Services
{
    public static class UpdateChecker
    {
        /// <summary>
        /// Read once when the class is first used; the environment variable takes precedence over
        /// the built-in address.
        /// </summary>
        private static readonly string UpdateUrl = Environment.GetEnvironmentVariable("ZENROZA_UPDATE_URL") ?? "https://downloads.example/docs/latest.json";

        public static async Task CheckForUpdatesAsync()
        {
            try
            {
                var currentVersion = Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyFileVersionAttribute>().Version;
                using var client = new HttpClient();
                var json = await client.GetStringAsync(UpdateUrl);
                var updateInfo = JsonSerializer.Deserialize<UpdateInfoModel>(json, new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                });

                // The comparison is numeric when both strings parse as Version, and ordinal text
                // otherwise. For example, "1.10.0" against "1.9.0" counts as newer numerically but
                // would count as older by text.
                bool isNewer = Version.TryParse(currentVersion, out var current) && Version.TryParse(updateInfo.Version, out var latest)
                    ? current < latest
                    : string.Compare(currentVersion, updateInfo.Version, StringComparison.Ordinal) < 0;

                if (isNewer)
                {
                    var result = MessageBox.Show(
                        $"Uma nova versão está disponível!\n\n" +
                        $"Versão atual: {currentVersion}\n" +
                        $"Versão nova: {updateInfo.Version}\n\n" +
                        $"Notas: {updateInfo.Notes}\n\n" +
                        $"Deseja baixar agora?",
                        "Atualização disponível",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Information
                    );

                    // Only absolute http or https addresses are opened, and UseShellExecute hands
                    // them to the system's default handler.
                    if (result == DialogResult.Yes &&
                        Uri.TryCreate(updateInfo.Url, UriKind.Absolute, out var downloadUri) &&
                        (downloadUri.Scheme == Uri.UriSchemeHttps || downloadUri.Scheme == Uri.UriSchemeHttp))
                        Process.Start(new ProcessStartInfo { FileName = downloadUri.AbsoluteUri, UseShellExecute = true });
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Erro ao verificar atualização: " + ex.Message);
            }
        }
    }
}
