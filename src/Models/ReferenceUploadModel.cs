/*
 * Pairs a personal document string with an image reference string.
 */
namespace ZenroZa.Models
{
    public class ReferenceUploadModel
    {
        public string PersonalDocument { get; set; }
        public string ImageRef { get; set; }
    }
}
