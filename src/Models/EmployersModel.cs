/*
 * Plain data holder for one employer; VAT and VATFormated are separate strings, so nothing here
 * keeps them in step.
 */
namespace ZenroZa.Models
{
    public class EmployersModel
    {
        public int EmployerID { get; set; }
        public string EmployerName { get; set; }
        public string EmployerAlias { get; set; }
        public string VAT { get; set; }
        public string VATFormated { get; set; }
        public string EmployerCode { get; set; }
        public int LastNSR { get; set; }
    }

    
}
