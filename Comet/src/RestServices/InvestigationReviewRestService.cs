/*
 * Gives the ReviewRestService base the route for investigation reviews by overriding Controller
 * with investigationreview; all request logic is inherited.
 */
using Comet.Model.Investigation;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
	public class InvestigationReviewRestService : ReviewRestService, IReviewRestService<InvestigationModel>, ITransientService
	{
		protected override string Controller
		{
			get
			{
				return "investigationreview";
			}
		}

		/// <summary>
		/// The logger is typed for the base class, matching what the base constructor takes.
		/// </summary>
		public InvestigationReviewRestService(ILogger<ReviewRestService> logger, IRestService restService) : base(logger, restService)
		{
		}
	}
}
