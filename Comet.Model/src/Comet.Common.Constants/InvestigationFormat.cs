namespace Comet.Common.Constants
{
    /// <summary>
    /// Investigation format codes as an enum; an investigation holds the code as text
    /// (InvestigationFormat.COM.ToString()).
    /// </summary>
    public enum InvestigationFormat
    {
        COM,
        C60
    }
}
