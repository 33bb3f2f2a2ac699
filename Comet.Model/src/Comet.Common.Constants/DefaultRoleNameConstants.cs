namespace Comet.Common.Constants
{
    /// <summary>
    /// The built-in roles' names and descriptions. The code base gives no description for any
    /// role, so no name has one and every role reads as user-created.
    /// </summary>
    public static class DefaultRoleNameConstants
    {
        private static readonly Dictionary<string, string> Descriptions = new Dictionary<string, string>();

        public static bool HasDescription(string roleName) => roleName != null && Descriptions.ContainsKey(roleName);

        public static string GetDescription(string roleName) =>
            roleName != null && Descriptions.TryGetValue(roleName, out var description) ? description : null;
    }
}
