/*
 * Records a file name, which may be null, with its upload timestamp.
 */
using System;

namespace ZenroZa.Models
{
    public class UploadedFileModel
    {
        public string? FileName { get; set; }
        public DateTime UploadedAtDateTime { get; set; }
    }
}
