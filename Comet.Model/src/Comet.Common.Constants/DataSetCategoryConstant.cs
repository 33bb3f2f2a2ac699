namespace Comet.Common.Constants
{
    /// <summary>
    /// The data set category (incident type) codes: a code's description is the incident type's text for it.
    /// </summary>
    public static class DataSetCategoryConstant
    {
        public static string GetDescription(string category) => IncidentTypeConstant.GetDescription(category);
    }
}
