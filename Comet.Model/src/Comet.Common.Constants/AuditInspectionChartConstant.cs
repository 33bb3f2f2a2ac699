namespace Comet.Common.Constants
{
    /// <summary>
    /// The inspection type codes of audit templates, as the statistics charts label them: the
    /// inspection types of <see cref="InspectionTypeConstant"/>, with their texts.
    /// </summary>
    public static class AuditInspectionChartConstant
    {
        public static string GetDescription(string inspectionType) => InspectionTypeConstant.GetDescription(inspectionType);

        // No colour for a type is given anywhere in the code, so none is set here.
        public static string GetColor(string inspectionType) => string.Empty;
    }
}
