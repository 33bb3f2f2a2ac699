/*
 * Declares consequence management: an observable sequence of consequences, a loader with no
 * arguments, and async create, update, fetch and delete by id. The fetch returns the
 * ConsequenceUpdateModel used for writes rather than ConsequenceModel.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.Consequence;
using Comet.Shared.Abstractions;

namespace Comet.Reliability.Services.Interfaces
{
    public interface IConsequencesUiService : IUiService
    {
        public IObservable<IEnumerable<ConsequenceModel>> Consequences { get; }
        public Task LoadConsequences();
        public Task CreateConsequence(ConsequenceUpdateModel consequence);
        public Task UpdateConsequence(Guid consequenceId, ConsequenceUpdateModel consequence);
        public Task<ConsequenceUpdateModel> GetConsequenceById(Guid consequenceId);
        public Task DeleteConsequence(Guid consequenceId);
    }
}
