/*
 * Downloads a report for a given audit model, exposed as a transient service.
 */
using Comet.Model.Audit;
using Comet.Shared.Abstractions;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Services.Interfaces
{
    public interface IAuditReportGenertorUiService : ITransientService
    {
        Task DownloadReport(AuditModel audit);
    }
}
