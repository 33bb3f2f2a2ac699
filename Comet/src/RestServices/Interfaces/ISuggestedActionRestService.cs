/*
 * Declares one asynchronous call that returns suggested actions for an investigation, matched on a
 * root cause given as text.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.Models.SuggestedAction;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces
{
    public interface ISuggestedActionRestService : ITransientService
    {
        Task<List<SuggestedActionModel>> GetByRootCause(Guid investigationId, string rootCause);
    }
}
