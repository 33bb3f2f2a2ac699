namespace Comet.Common.Permissions
{
    /// <summary>
    /// A role's rights in the Action Tracker module; the pages ask only for the module as a whole.
    /// </summary>
    [Flags]
    public enum ActionTrackerPermissions
    {
        None = 0,
        All = 1 << 0,
        AllActionTrackerPermissions = All,
        ActionTrackerPermissionAll = All
    }
}
