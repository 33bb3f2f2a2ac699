using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Interface of Audit Section Ui Service
    /// </summary>
    public interface IAuditSectionUiService : IUiService
    {
        /// <summary>
        /// Audit Section Service Initializing
        /// </summary>
        void Init();
    }
}
