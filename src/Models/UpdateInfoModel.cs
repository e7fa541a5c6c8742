/*
 * Plain data holder for an update's version, release notes and URL.
 */
namespace ZenroZa.Models
{
    public class UpdateInfoModel
    {
        public string Version { get; set; }
        public string Notes { get; set; }
        public string Url { get; set; }
    }
}
