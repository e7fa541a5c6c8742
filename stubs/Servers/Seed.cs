// Seed data of the stand-ins (seed.json): the cloud's device groups, devices, employees, pending
// changes, employers with their AFD lines and the update feed; each device's users and access records.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZenroZa.Stubs
{
    public class Seed
    {
        public List<GroupSeed> DeviceGroups { get; set; } = new();
        public List<DeviceSeed> Devices { get; set; } = new();
        public List<EmployeeSeed> Employees { get; set; } = new();
        public List<ChangeSeed> EmployeeChanges { get; set; } = new();
        public List<EmployerSeed> Employers { get; set; } = new();
        public JObject Update { get; set; }

        public static Seed Load(string path) => JsonConvert.DeserializeObject<Seed>(File.ReadAllText(path));
    }

    public class GroupSeed
    {
        public int DeviceGroupID { get; set; }
        public int CompanyID { get; set; }
        public string Title { get; set; }
        public string Details { get; set; }
        public string Token { get; set; }
    }

    public class DeviceSeed
    {
        public int DeviceID { get; set; }
        public int DeviceGroupID { get; set; }
        public string Title { get; set; }
        public string IP { get; set; }
        public int Port { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string TimeZone { get; set; }
        public string TimeZoneOffset { get; set; }
        public DateTime? LastSynced { get; set; }
        public string SerialNumber { get; set; }
        public Dictionary<string, string> Users { get; set; } = new();
        public List<RecordSeed> Records { get; set; } = new();
    }

    public class RecordSeed
    {
        public DateTime CreateTime { get; set; }
        public string UserID { get; set; }
        public string URL { get; set; }
    }

    public class EmployeeSeed
    {
        public int EmployeeID { get; set; }
        public string FullName { get; set; }
        public string PersonalDocument { get; set; }
        public bool Enable { get; set; }
        public string Reference { get; set; }
        public List<int> DeviceIDs { get; set; } = new();
    }

    public class ChangeSeed
    {
        public int DeviceID { get; set; }
        public int EmployeeID { get; set; }
        public bool Register { get; set; }
        public bool Reference { get; set; }
        public bool Delete { get; set; }
    }

    public class EmployerSeed
    {
        public int EmployerID { get; set; }
        public int CompanyID { get; set; }
        public string EmployerName { get; set; }
        public string EmployerAlias { get; set; }
        public string VAT { get; set; }
        public string VATFormated { get; set; }
        public string EmployerCode { get; set; }
        public List<string> AfdLines { get; set; } = new();
    }
}
