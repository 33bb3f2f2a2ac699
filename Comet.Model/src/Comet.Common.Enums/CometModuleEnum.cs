namespace Comet.Common.Enums
{
    /// <summary>
    /// The part of the application the user is in. Admin is another name for Administration.
    /// </summary>
    public static class CometModuleEnum
    {
        public enum Module
        {
            Investigate,
            Assured,
            IncidentManagement,
            ActionTracker,
            Reliability,
            Integration,
            Administration,
            Admin = Administration,
            User
        }
    }
}
