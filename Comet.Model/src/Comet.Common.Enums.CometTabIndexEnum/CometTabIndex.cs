namespace Comet.Common.Enums.CometTabIndexEnum
{
    /// <summary>
    /// The five COMET tabs, in the order the tab strip shows them (its selected index is cast to
    /// this enum).
    /// </summary>
    public enum CometTabIndex
    {
        Communication,
        OperatingEnvironment,
        Management,
        Equipment,
        Training
    }
}
