/*
 * Declares async checks of an investigation event's notepad and of a comet factor's root causes.
 */
using Comet.Application.CometLite.Services.Interfaces;
using System;
using System.Threading.Tasks;

namespace Comet.Shared.Services.Interfaces
{
	public interface IValidationUiService
	{
		Task<bool> ValidateNotepad(Guid investigationEventId);
		Task<bool> ValidateRootCauses(Guid cometFactorId);
	}
}
