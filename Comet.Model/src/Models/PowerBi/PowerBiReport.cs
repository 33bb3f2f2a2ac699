/*
 * Describes a report: its Guid and name, the dataset and app identifiers kept as strings, a
 * description, a report type, and web and embed URLs.
 */
using System;

namespace Comet.Model.Models.PowerBi
{
    public class PowerBiReport
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string DatasetId { get; set; }
        public string AppId { get; set; }
        public string Description { get; set; }
        public string ReportType { get; set; }
        public string WebUrl { get; set; }
        public string EmbedUrl { get; set; }
    }
}
