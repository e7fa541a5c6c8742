/*
 * Plain data shapes with no behavior of their own. ConfigModel gathers the API token, company ID,
 * folder names, sync intervals, employer list and database integration settings. The other classes
 * carry attendance events, ARP scan entries, per-employer progress and rows read from integration
 * databases. Defaults come only from property initializers, so a property that is never assigned
 * keeps the value set here, or null or zero where there is none.
 */
namespace ZenroZa.Models
{
    public class AFDResultModel
    {
        /// <summary>
        /// Nullable and lowercase, unlike the other lists here; nothing initializes it, so it stays
        /// null until assigned.
        /// </summary>
        public List<Employers>? employers { get; set; }
        public DateTime LastProcessed { get; set; }
    }

    public class Employers
    {
        public string EmployerID { get; set; }
        public string EmployerName { get; set; }
        public string VAT { get; set; }
        public int LastNSR { get; set; }
        public DateTime LastProcessed { get; set; }
    }

    /// <summary>
    /// ScanService fills this. ParseArpResult sets Type but not Manufacturer, and
    /// ParseArpResultAsync sets Manufacturer but not Type, so one of the two is always null in a
    /// scanned item.
    /// </summary>
    public class ArpItemModel
    {
        public string IPAddress { get; set; }
        public string MacAddress { get; set; }

        public string Type { get; set; }

        public string Manufacturer { get; set; }
    }

    public class AttendanceIntelbras
    {
        public DateTime EventDateTime { get; set; }
        public int EmployeeID { get; set; }
        public int DeviceID { get; set; }
        public string URL { get; set; }
    }

    public class AttendanceModel
    {
        public int EmployeeID { get; set; }
        public DateTime EventDateTime { get; set; }
    }

    public class ConfigModel
    {

        /// <summary>
        /// RestService and ServerTimeService read this value whenever a request carries the
        /// AUTH-TOKEN header.
        /// </summary>
        public string Token { get; set; }
        public int CompanyID { get; set; }
        public bool EmployeeNumberIsPK { get; set; }
        public Folders Folders { get; set; }
        public Syncintervals Syncintervals { get; set; }
        /// <summary>
        /// Typed as EmployersModel, not as the Employers class declared in this file.
        /// </summary>
        public List<EmployersModel> Employers { get; set; }
        public DatabaseInfo DatabaseInfo { get; set; }
    }

    public class Folders
    {
        public string Upload { get; set; }
        public string AFD { get; set; }
        public string References { get; set; }
        public string EmployeesName { get; set; }
        public string AllowancesName { get; set; }
        public string UploadAFD { get; set; }
    }

    /// <summary>
    /// Values are whole minutes with no default, so an unset value is 0. If such a value reaches
    /// TaskSchedulerService.StartRecurringTask as a TimeSpan, the method refuses to start the timer
    /// and only reports this through its TaskExecuted event.
    /// </summary>
    public class Syncintervals
    {
        public int AFDMinutes { get; set; }
        public int EmployeeMinutes { get; set; }
        public int EmployeesMinutes { get; set; }
        public int FoldersMinutes { get; set; }
        public int AFDUploadMinutes {  get; set; }
    }

    /// <summary>
    /// Three parallel groups of settings, one each for the Afd, Emp and Just sources, each with a
    /// type code, connection string, query, interval, enabled flag and last date.
    /// </summary>
    public class DatabaseInfo
    {
        /// <summary>
        /// Type codes and intervals default to 1, and connection strings and queries default to
        /// empty, so a partly filled section still yields non-null strings.
        /// </summary>
        public int AfdDbType { get; set; } = 1;
        public string AfdDbConn { get; set; } = string.Empty;
        public string AfdDbQuery { get; set; } = string.Empty;

        public int AfdDbInterval { get; set; } = 1;

        public int EmpDbType { get; set; } = 1;
        public string EmpDbConn { get; set; } = string.Empty;
        public string EmpDbQuery { get; set; } = string.Empty;

        public int EmpDbInterval { get; set; } = 1;

        public int JustDbType { get; set; } = 1;
        public string JustDbConn { get; set; } = string.Empty;
        public string JustDbQuery { get; set; } = string.Empty;

        public int JustDbInterval { get; set; } = 1;
        
        /// <summary>
        /// Enabled flags have no initializer, so they are false unless set. A null last date means
        /// no date has been stored.
        /// </summary>
        public bool AfdDbEnabled { get; set; }
        public DateTime? AfdLastDate { get; set; }

        public bool EmpDbEnabled { get; set; }
        public DateTime? EmpLastDate { get; set; }

        public bool JustDbEnabled { get; set; }
        public DateTime? JustLastDate { get; set; }
    }

    /// <summary>
    /// Every field is a string, including the NSR and the separate date and time fields, so nothing
    /// here checks their format.
    /// </summary>
    public class DatabaseAfdIntegModel
    {
        public string Documento { get; set; }
        public string NSR { get; set; }
        public string NumREP { get; set; }
        public string DtMarcacao { get; set; }
        public string HrMarcacao { get; set; }
        public string TimeZone { get; set; }
    }
    /// <summary>
    /// The nullable members are the optional ones. EmployerImportRef alone defaults to an empty
    /// string; the other non-nullable strings have no initializer and stay null if never set.
    /// </summary>
    public class DatabaseEmpIntegModel
    {
        public string FirstName { get; set; }
        public string LastName { get; set; } 
        public string FullName { get; set; }
        public string? Email { get; set; }
        public string EmployerVAT { get; set; }
        public int? Pin { get; set; }
        public string? MiddleName { get; set; }
        public string? NickName { get; set; }
        public bool? ActivateApp { get; set; }
        public string EmployeeNumber { get; set; }
        public string? ManagerNumber { get; set; }
        public string? ManagerFullName { get; set; }
        public string EmployerName { get; set; }
        public string EmployerImportRef { get; set; } = string.Empty;
        public bool? NeedAttendance { get; set; }
        public string? Department { get; set; }
        public string? AttendanceRule { get; set; }
        public string? LocalHoliday { get; set; }
        public string AccessLevel { get; set; }
        public bool? ManagerRestricted { get; set; }
        public string? LicenseType { get; set; }
        public string TimeZone { get; set; }
        public bool? OnlyAttendance { get; set; }
        public DateTime? AdmissionDate { get; set; }
        public int? StatusEmployeeID { get; set; }
        public DateTime? TerminationDate { get; set; }
        public string PersonalDocument { get; set; }
        public string SocialSecurity { get; set; }
        public string WorkDocument { get; set; }
        public string Gender { get; set; }
        public string? JobTitle { get; set; }
        public DateTime? BirthDate { get; set; }
        public string? PhoneNumber { get; set; }
        public string? MobileNumber { get; set; }
        public string? Address1 { get; set; }
        public string? Address2 { get; set; }
        public string? AddressNumber { get; set; }
        public string? Region { get; set; }
        public string? City { get; set; }
        public string? State { get; set; }
        public string? ZipCode { get; set; }
        public string? Country { get; set; }
    }
    /// <summary>
    /// Unlike the Afd row, the date range is typed as DateTime, while the hours stay a string.
    /// </summary>
    public class DatabaseJustIntegModel
    {
        public string EmployeeNumber { get; set; }
        public string EmployerImportRef { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public string AllowanceTypeCode { get; set; }
        public string AllowanceHours { get; set; }
        public string AllowanceNote { get; set; }
    }

    public class DeviceGroupModel
    {
        public int DeviceGroupID { get; set; }
        public int CompanyID { get; set; }
        public string Title { get; set; }
        public string Details { get; set; }
        public string Token { get; set; }
    }
}
