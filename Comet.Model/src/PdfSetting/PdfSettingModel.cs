/*
 * Metadata for an uploaded PDF tied to a report type and culture, with its file name, upload time
 * and a HasValue flag.
 */
using Comet.Common.Enums.ReportTypeEnum;

namespace Comet.Model.PdfSetting
{
    public class PdfSettingModel
    {
        public Guid PdfSettingId { get; set; }

        public ReportType ReportType { get; set; }

        public string FileName { get; set; }

        public DateTime DateUploaded { get; set; }

        public string Culture { get; set; }
        public bool HasValue { get; set; }
    }
}
