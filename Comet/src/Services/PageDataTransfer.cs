using Comet.Shared.Abstractions;

namespace Comet.Services
{
    /// <summary>
    /// Carries why access was denied from the service that hit the 403 to the access-denied page.
    /// One instance per app, so the page reads what the service set.
    /// </summary>
    public class PageDataTransfer : IScopedService
    {
        public bool IsIncidentManagement { get; set; }

        public string Description { get; private set; }

        public void SetDescription(string description)
        {
            Description = description;
        }
    }
}
