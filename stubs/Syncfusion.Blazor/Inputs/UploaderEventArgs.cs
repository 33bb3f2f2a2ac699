// Stands in for the Syncfusion Blazor uploader types of Syncfusion.Blazor.Inputs (file details and event args).
using Microsoft.AspNetCore.Components.Forms;

namespace Syncfusion.Blazor.Inputs
{
    public class FileInfo
    {
        public string Name { get; set; }

        public double Size { get; set; }

        public string Type { get; set; }
    }

    public class UploadFiles
    {
        public IBrowserFile File { get; set; }

        public FileInfo FileInfo { get; set; }
    }

    public class BeforeUploadEventArgs
    {
        public bool Cancel { get; set; }

        public List<FileInfo> FilesData { get; set; }
    }

    public class UploadChangeEventArgs
    {
        public List<UploadFiles> Files { get; set; }
    }

    public class ActionCompleteEventArgs
    {
        public List<FileInfo> FileData { get; set; }
    }

    public class RemovingEventArgs
    {
        public List<FileInfo> FilesData { get; set; }
    }
}
