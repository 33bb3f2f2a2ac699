namespace Comet.Model.Models.CaseClosingRemark
{
    /// <summary>
    /// The minimum action a risk score asks for before a case closes, matched by name against
    /// RiskMatrixScore.MinimumRequiredAction.
    /// </summary>
    public enum ClosingRemarkSourceReason
    {
        CloseCase,
        CreateCometLite,
        CreateCometFull
    }
}
