using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.Hazard;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Interface of Hazard Ui Service
    /// </summary>
    public interface IHazardUiService : IUiService
    {
        /// <summary>
        /// Gets Hazards Value
        /// </summary>
        IObservable<IEnumerable<HazardModel>> Hazards { get; }

        /// <summary>
        /// Loads Hazards
        /// </summary>
        Task LoadHazards();

        /// <summary>
        /// Creates Hazard
        /// </summary>
        /// <param name="hazard"></param>
        /// <returns></returns>
        Task CreateHazard(HazardUpdateModel hazard);

        /// <summary>
        /// Updates Hazard
        /// </summary>
        /// <param name="hazardId"></param>
        /// <param name="hazard"></param>
        /// <returns></returns>
        Task UpdateHazard(Guid hazardId, HazardUpdateModel hazard);

        /// <summary>
        /// Gets Hazard By Id
        /// </summary>
        /// <param name="hazardId"></param>
        /// <returns></returns>
        Task<HazardUpdateModel> GetHazardById(Guid hazardId);

        /// <summary>
        /// Deletes Hazard
        /// </summary>
        /// <param name="hazardId"></param>
        /// <returns></returns>
        Task DeleteHazard(Guid hazardId);
    }
}
