/*
 * Runs the system "arp -a" command and reads its whole output. Each line whose second token looks
 * like a dash-separated MAC address becomes an ArpItemModel, with a manufacturer name fetched over
 * HTTP. Lookups happen one after another, so a table with twenty entries means twenty sequential
 * requests before the list is returned.
 */
using System.Diagnostics;
using ZenroZa.Models;

namespace ZenroZa.Services
{
    public class ScanService
    {
        /// <summary>
        /// One HttpClient serves all lookups.
        /// </summary>
        private static readonly HttpClient httpClient = new HttpClient();

        public static async Task<List<ArpItemModel>> GetArpResult()
        {
            var startInfo = new ProcessStartInfo("arp", "-a");


            startInfo.CreateNoWindow = true;
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;

            using (var process = Process.Start(startInfo))
            {
                string output = process.StandardOutput.ReadToEnd();
                return await ParseArpResultAsync(output);
            }
        }

        /// <summary>
        /// Keeps only lines that split into exactly four space-separated tokens, and fills Type but
        /// not Manufacturer.
        /// </summary>
        private static List<ArpItemModel> ParseArpResult(string output)
        {
            return output
                .Split('\n')
                .Select(line => new
                {
                    line,
                    item = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                })
                .Where(e => e.item.Count() == 4)
                .Select(e => new ArpItemModel
                {
                    IPAddress = e.item[0],
                    MacAddress = e.item[1],
                    Type = e.item[2], 

                })
                .ToList();
        }

        private static async Task<List<ArpItemModel>> ParseArpResultAsync(string arpOutput)
        {
            var results = new List<ArpItemModel>();
            var lines = arpOutput.Split('\n');

            foreach (var line in lines)
            {
                var parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                // Header and interface lines fail here because their second token does not split
                // into six dash groups.
                if (parts.Length >= 2 && IsValidMac(parts[1]))
                {
                    var item = new ArpItemModel
                    {
                        IPAddress = parts[0],
                        MacAddress = parts[1],
                        Manufacturer = await GetManufacturerAsync(parts[1])
                    };
                    results.Add(item);
                }
            }

            return results;
        }

        private static bool IsValidMac(string mac)
        {
            // Only the number of groups is checked, not whether each one is hex. A colon-separated
            // address gives one group and is rejected.
            return mac.Split('-').Length == 6; // formato Windows (ex: 00-50-f1-40-af-de)
        }

        private static async Task<string> GetManufacturerAsync(string macAddress)
        {
            try
            {
                // Pegamos os 3 primeiros bytes (OUI)
                string oui = macAddress.Substring(0, 8).Replace(":", "-");

                // Exemplo de API pública para vendor lookup (macvendors.com)
                string url = $"https://api.macvendors.com/{oui}";

                // For "00-50-f1-40-af-de" the lookup key is "00-50-f1", and the response body,
                // whatever it contains, becomes the manufacturer name.
                return await httpClient.GetStringAsync(url);
            }
            catch
            {
                // Any failure yields this fixed text, including a non-success status (which makes
                // GetStringAsync throw) or a MAC shorter than eight characters.
                return "Unknown Manufacturer";
            }
        }
    }
}
