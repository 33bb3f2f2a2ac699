namespace Comet.Common.Constants
{
    /// <summary>
    /// SID type codes as an enum; an investigation holds the code as text
    /// (InvestigationSIDType.CRT.ToString()).
    /// </summary>
    public enum InvestigationSIDType
    {
        CRT
    }
}
