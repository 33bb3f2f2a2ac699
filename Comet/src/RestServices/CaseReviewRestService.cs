/*
 * Binds the inherited review operations of ReviewRestService to the "casereview" controller by
 * overriding Controller, and hands its logger and rest service straight to the base constructor.
 */
using Comet.Model.Models.Case;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;
public class CaseReviewRestService : ReviewRestService, IReviewRestService<CaseModel>, ITransientService
{
    protected override string Controller => "casereview";
    public CaseReviewRestService(ILogger<ReviewRestService> logger, IRestService restService) : base(logger, restService)
    {
    }
}
