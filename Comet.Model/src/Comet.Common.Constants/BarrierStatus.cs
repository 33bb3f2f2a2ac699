namespace Comet.Common.Constants
{
    /// <summary>
    /// Barrier status codes as an enum; a barrier holds the code as text
    /// (BarrierStatus.PEN.ToString()).
    /// </summary>
    public enum BarrierStatus
    {
        PEN
    }
}
