namespace Comet.Common.Enums.ReportTypeEnum
{
    /// <summary>
    /// The report a stored PDF template belongs to.
    /// </summary>
    public enum ReportType
    {
        FullReport,
        FullReportPrivate,
        CoreReport,
        CoreReportPrivate,
        SummaryReport,
        CaseReport,
        AuditToolReport,
        TermsOfReference
    }
}
