/*
 * Internal data holder for one employee record; Reference here is a string, not a flag.
 */
namespace ZenroZa.Models
{
    internal class EmployeesModel
    {
        public int EmployeeID { get; set; }
        public string FullName { get; set; }
        public string PersonalDocument { get; set; }
        public bool Enable { get; set; }
        public string Reference { get; set; }
    }
}
