/*
 * Points the shared review REST client at the audit review controller by overriding Controller
 * with "auditreview". The constructor hands the logger and transport unchanged to
 * ReviewRestService.
 */
using Comet.Application.Assured.Services.Interfaces;
using Comet.Model;
using Comet.Model.Audit;
using Comet.Services.Interface;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class AuditReviewRestService : ReviewRestService, Interfaces.IReviewRestService<AuditModel>, Comet.Shared.Abstractions.ITransientService
    {
        protected override string Controller => "auditreview";

        public AuditReviewRestService(ILogger<ReviewRestService> logger, IRestService restService) : base(logger, restService)
        {
        }
    }
}
