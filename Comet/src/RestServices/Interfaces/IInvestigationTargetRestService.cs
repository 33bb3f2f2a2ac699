/*
 * Asynchronous contract for listing the targets of an investigation and replacing them from a list
 * of strings.
 */
using Comet.Model.InvestigationTarget;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface IInvestigationTargetRestService : ITransientService
    {
        Task<List<InvestigationTargetModel>> GetAllByInvestigationIdAsync(Guid id);
        /// <summary>
        /// Targets go in as plain text and come back as target models.
        /// </summary>
        Task<List<InvestigationTargetModel>> UpdateInvestigationTargets(Guid id, List<string> targets);
    }
}
