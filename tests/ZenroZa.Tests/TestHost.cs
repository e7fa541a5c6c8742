using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.ExceptionServices;
using MySqlConnector;
using Newtonsoft.Json.Linq;
using ZenroZa;
using ZenroZa.Models;
using ZenroZa.Services;
using ZenroZa.Stubs;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ZenroZa.Tests
{
    /// <summary>
    /// The stand-ins, started once in this process with the seed, and the program pointed at them
    /// through the same variables the README's start command sets.
    /// </summary>
    public static class TestHost
    {
        /// <summary>
        /// The cloud stub accepts this token; FreshConfig pairs it with CompanyID 77.
        /// </summary>
        public const string Token = "zenroza-demo-token";
        public const string DbConn = "Server=127.0.0.1;Port=3306;Database=zenroza_demo;User ID=zenroza;Password=zenroza";

        public static readonly Seed Seed;
        public static readonly CloudStub Cloud;
        public static readonly Dictionary<int, DeviceStub> Devices;

        /// <summary>
        /// Runs once per process. The endpoint variables are set here, so a test has to touch
        /// TestHost, as FreshConfig does, before the program reads them.
        /// </summary>
        static TestHost()
        {
            Seed = Seed.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json"));
            Cloud = new CloudStub(Seed, 18080);
            // Keyed by DeviceID, so tests use Devices[1] and Devices[2].
            Devices = Seed.Devices.ToDictionary(d => d.DeviceID, d => new DeviceStub(d));
            Environment.SetEnvironmentVariable("ZENROZA_ENDPOINT", Cloud.Url);
            Environment.SetEnvironmentVariable("ZENROZA_ENDPOINT_V2", Cloud.Url);
            Environment.SetEnvironmentVariable("ZENROZA_STORAGE_URL", Cloud.Url);
            Environment.SetEnvironmentVariable("ZENROZA_UPDATE_URL", Cloud.Url + "/update/latest.json");
        }

        /// <summary>A fresh configuration with the given token, folders under a new temporary folder.</summary>
        public static ConfigModel FreshConfig(string token = Token)
        {
            // A new folder on every call, so files left by one test are never seen by the next.
            var root = Path.Combine(Path.GetTempPath(), "zenroza-tests", Guid.NewGuid().ToString("N"));
            var config = new ConfigModel
            {
                Token = token,
                CompanyID = token == Token ? 77 : 0,
                Folders = new Folders
                {
                    AFD = Path.Combine(root, "afd"),
                    Upload = Path.Combine(root, "upload"),
                    References = Path.Combine(root, "references"),
                    UploadAFD = Path.Combine(root, "uploadafd")
                },
                Syncintervals = new Syncintervals { AFDMinutes = 60, EmployeesMinutes = 60, FoldersMinutes = 60, AFDUploadMinutes = 60 },
                DatabaseInfo = new DatabaseInfo()
            };
            ConfigService.Save(config);
            return config;
        }

        /// <summary>
        /// Reads the file rather than the in-memory config, so the assertions check what was
        /// actually saved.
        /// </summary>
        public static string SavedConfig() => File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.json"));

        /// <summary>A property of a JSON body, whatever the case the serializer gave its name.</summary>
        public static JToken Get(this JToken json, string name) => ((JObject)json).GetValue(name, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Opens a fresh connection for each statement and discards any result rows.
        /// </summary>
        public static void Sql(string sql)
        {
            using var connection = new MySqlConnection(DbConn);
            connection.Open();
            using var command = new MySqlCommand(sql, connection);
            command.ExecuteNonQuery();
        }
    }

    /// <summary>Runs a body on an STA thread that pumps the Windows Forms messages, as the program's own thread does.</summary>
    public class Ui
    {
        /// <summary>Captions of the message boxes that were shown (and closed) while the body ran.</summary>
        public List<string> Boxes { get; } = new List<string>();

        /// <summary>
        /// Set on the UI thread inside Run; null when Run is called with withForm false.
        /// </summary>
        public frmMain Form { get; private set; }

        // Mono binds the Windows Forms synchronization context to the first thread that uses it,
        // so every body runs on this one STA thread, as the program runs on its one UI thread.
        private static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();

        static Ui()
        {
            // A background thread, so it never keeps the test process alive.
            var thread = new Thread(() =>
            {
                foreach (var work in Work.GetConsumingEnumerable())
                    work();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// Blocks the calling test thread until the body ends, then rethrows the body's failure
        /// with its own stack trace.
        /// </summary>
        public static Ui Run(Func<Ui, Task> body, bool withForm = true, int timeoutSeconds = 60)
        {
            var ui = new Ui();
            Exception error = null;
            using var done = new ManualResetEventSlim();
            Work.Add(() =>
            {
                try
                {
                    // Awaits inside the body resume on this thread, where the form lives.
                    SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                    // Every 100 ms, any modal form that is open, such as a message box, is closed
                    // and its caption recorded, so a ShowDialog cannot stall the test.
                    using var closer = new System.Windows.Forms.Timer { Interval = 100 };
                    closer.Tick += (s, e) =>
                    {
                        foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                        {
                            ui.Boxes.Add(box.Text);
                            box.Close();
                        }
                    };
                    closer.Start();
                    if (withForm)
                    {
                        ui.Form = new frmMain();
                        ui.Form.Show();
                    }
                    var task = body(ui);
                    var deadline = DateTime.Now.AddSeconds(timeoutSeconds);
                    // Messages are pumped instead of blocking, because the body's continuations
                    // are posted to this thread; a blocking wait would never finish. The 10 ms
                    // sleep keeps the loop from spinning.
                    while (!task.IsCompleted && DateTime.Now < deadline)
                    {
                        Application.DoEvents();
                        Thread.Sleep(10);
                    }
                    if (!task.IsCompleted)
                        throw new TimeoutException("O teste não terminou a tempo. Log:\n" + ui.Form?.Controls.Find("txtLog", true)[0].Text);
                    // GetResult throws the body's own exception, not an AggregateException.
                    task.GetAwaiter().GetResult();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                finally
                {
                    // the program has one form for its whole life; here each test's form leaves the scheduler's event
                    if (ui.Form != null)
                        typeof(TaskSchedulerService).GetEvent("TaskExecuted").RemoveEventHandler(null, Delegate.CreateDelegate(typeof(Action<string>), ui.Form, "AddLogTask"));
                    ui.Form?.Dispose();
                    done.Set();
                }
            });
            // done is set in finally, so this wait always ends, even when the body fails.
            done.Wait();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            return ui;
        }

        /// <summary>
        /// Single throws when the name is missing or appears twice among the nested controls.
        /// </summary>
        public T Control<T>(string name) where T : Control => (T)Form.Controls.Find(name, true).Single();

        public string Log => Control<TextBox>("txtLog").Text;

        /// <summary>Calls one of frmMain's own methods; a timer's task is called from Task.Run, off the UI thread, as its timer does.</summary>
        public Task Call(string method, params object[] args)
        {
            // A misspelled method name yields null and throws here. A method that returns no Task
            // counts as already finished.
            var result = typeof(frmMain).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(Form, args);
            return result as Task ?? Task.CompletedTask;
        }

        /// <summary>Clicks a button as a user would: its tab is brought to the front first.</summary>
        public void Click(string name)
        {
            var button = Control<Button>(name);
            // Every enclosing tab page is selected, so tabs nested inside tabs also come to the
            // front.
            for (var parent = button.Parent; parent != null; parent = parent.Parent)
                if (parent is TabPage page)
                    ((TabControl)page.Parent).SelectedTab = page;
            button.PerformClick();
        }

        /// <summary>Waits for frmMain_Load to finish its last step (LoadDbInfo).</summary>
        public Task Loaded() => Until(() => Control<ComboBox>("cbJustDbType").SelectedIndex >= 0);

        /// <summary>
        /// Only non-public instance fields of frmMain are found.
        /// </summary>
        public T Field<T>(string name) => (T)typeof(frmMain).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);

        public static async Task Until(Func<bool> condition, int timeoutSeconds = 60)
        {
            var deadline = DateTime.Now.AddSeconds(timeoutSeconds);
            // The condition is checked before the deadline, so one that holds at the last moment
            // still passes. When called on the UI thread, each poll resumes there through the
            // synchronization context.
            while (!condition())
            {
                if (DateTime.Now > deadline)
                    throw new TimeoutException("Condição não alcançada");
                await Task.Delay(50);
            }
        }
    }
}
