/*
 * Checks server data before letting the user move on. ValidateNotepad loads the notes of an
 * investigation event, and ValidateRootCauses loads the root causes of a factor. Each returns true
 * only when at least one record came back and every record has non-blank text in Evidence or
 * Details respectively.
 */
using Comet.Application.CometLite.Services.Interfaces;
using Comet.RestServices.Interfaces;
using Comet.Shared.Abstractions;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Comet.Shared.Services
{
	/// <summary>
	/// Service for performing system-wide validations
	/// </summary>
	public class ValidationUiService : Interfaces.IValidationUiService, IUiService
	{
		private readonly ICometLiteNoteRestService cometLiteNoteRestService;
		private readonly IInvestigationRootCauseRestService rootCauseRestService;

		public ValidationUiService(
			ICometLiteNoteRestService cometLiteNoteRestService,
			IInvestigationRootCauseRestService rootCauseRestService)
		{
			this.cometLiteNoteRestService = cometLiteNoteRestService;
			this.rootCauseRestService = rootCauseRestService;
		}

		public async Task<bool> ValidateNotepad(Guid investigationEventId)
		{
			var noteModels = await cometLiteNoteRestService.GetByInvestigationEventId(investigationEventId);
			// An empty list fails validation. Otherwise the loop fails on the first record whose
			// Evidence is null, empty or whitespace.
			if (noteModels?.Any() == false) return false;

			foreach (var noteModel in noteModels)
			{
				if (string.IsNullOrWhiteSpace(noteModel.Evidence))
				{
					return false;
				}
			}

			return true;
		}

		public async Task<bool> ValidateRootCauses(Guid cometFactorId)
		{
			var rootCauseModels = await rootCauseRestService.GetByCometFactorId(cometFactorId);
			if (rootCauseModels?.Any() == false) return false;

			foreach (var rootCauseModel in rootCauseModels)
			{
				if (string.IsNullOrWhiteSpace(rootCauseModel.Details))
				{
					return false;
				}
			}

			return true;
		}
	}
}
