/*
 * Keeps one shared ConfigModel, built the first time Instance is touched. It comes from the JSON
 * file if that exists, and otherwise from empty defaults that stay in memory until someone calls
 * Save. Save swaps in the given object and rewrites the file while holding a lock.
 */
using Newtonsoft.Json;
using ZenroZa.Models;

namespace ZenroZa.Services
{
    /// <summary>
    /// Lê e grava o arquivo 'config.json' ao lado do executável
    /// </summary>
    public class ConfigService
    {
        private static readonly string ConfigPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.json");
        private static readonly object FileLock = new object();

        /// <summary>
        /// Must stay below ConfigPath, because static initializers run in textual order and the
        /// constructor reads ConfigPath.
        /// </summary>
        public static ConfigService Instance { get; } = new ConfigService();

        public ConfigModel Config { get; set; }

        private ConfigService()
        {
            // A malformed file makes JsonConvert throw here, and that surfaces as a
            // TypeInitializationException on the first access to Instance.
            Config = File.Exists(ConfigPath)
                ? JsonConvert.DeserializeObject<ConfigModel>(File.ReadAllText(ConfigPath))
                : new ConfigModel
                {
                    Token = "",
                    Folders = new Folders { Upload = "", AFD = "", References = "", UploadAFD = "" },
                    Syncintervals = new Syncintervals(),
                    Employers = new List<EmployersModel>(),
                    DatabaseInfo = new DatabaseInfo()
                };
        }

        public static void Save(ConfigModel config)
        {
            lock (FileLock)
            {
                Instance.Config = config;
                File.WriteAllText(ConfigPath, JsonConvert.SerializeObject(config, Formatting.Indented));
            }
        }
    }
}
