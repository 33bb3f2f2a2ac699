/*
 * Declares investigation comet factor calls. There are plain and navigation model reads, both
 * single and per investigation, a reorder call, and two PostAsync overloads that the compiler
 * tells apart by their parameters.
 */
using Comet.Model.InvestigationCometFactor;

namespace Comet.RestServices.Interfaces
{
    public interface IInvestigationCometFactorRestService
    {
        /// <summary>
        /// The increment is passed as a string, not as a number.
        /// </summary>
        Task<InvestigationCometFactorModel> ChangeOrder(Guid id, string increment);
        Task<List<InvestigationCometFactorModel>> GetAllAsync();
        Task<InvestigationCometFactorModel> GetByIdAsync(Guid id);
        Task<List<InvestigationCometFactorModel>> GetByInvestigationAsync(Guid id);
        Task<InvestigationCometFactorNavModel> GetNavModelByIdAsync(Guid cometFactorId);
        Task<List<InvestigationCometFactorNavModel>> GetNavModelsByInvestigationIdAsync(Guid id);
        Task<InvestigationCometFactorModel> PostAsync(InvestigationCometFactorModel model);
        /// <summary>
        /// An overload taking an id and justification text; it returns a bool instead of a model.
        /// </summary>
        Task<bool> PostAsync(Guid id, string justification);
        Task<InvestigationCometFactorModel> PutAsync(Guid id, InvestigationCometFactorModel model);
    }
}
