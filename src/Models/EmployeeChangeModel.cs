/*
 * Data carrier pairing an employee ID with three independent boolean flags.
 */
namespace ZenroZa.Models
{
    public class EmployeeChangeModel
    {
        public int EmployeeID { get; set; }
        public bool Register { get; set; }
        public bool Reference { get; set; }
        public bool Delete { get; set; }
    }
}
