/*
 * Declares category classification calls for a case: list the case's classifications, update one,
 * and clear its potential risk. Both writes return the resulting classification.
 */
using Comet.Model.Models.CaseCategoryClassification;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces;

public interface ICaseCategoryClassificationRestService : ITransientService
{
   Task<List<CaseCategoryClassificationModel>> GetCaseCategoryClassifications(Guid caseId);
   Task<CaseCategoryClassificationModel> UpdateCaseCategoryClassification(Guid caseId, CaseCategoryClassificationModel classificationModel);
   Task<CaseCategoryClassificationModel> ClearCaseCategoryPotentialRisk(Guid caseId, CaseCategoryClassificationModel classificationModel);
}
