namespace Comet.Common.Permissions
{
    /// <summary>
    /// A role's rights in the Expert Extensions; the pages ask only for them as a whole.
    /// </summary>
    [Flags]
    public enum ExpertExtensionPermissions
    {
        None = 0,
        AllExpertExtensionPermissions = 1 << 0
    }
}
