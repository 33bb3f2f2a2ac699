/*
 * Declares two reads of affected parties: the full list and the FTE reportable list.
 */
using Comet.Model.Models.AffectedParty;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces;

public interface IAffectedPartyRestService : ITransientService
{
   Task<List<AffectedPartyModel>> GetAffectedPartiesAsync();
   Task<List<AffectedPartyModel>> GetFteReportableAffectedPartiesAsync();
}
