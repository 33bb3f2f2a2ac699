/*
 * Filters a case's additional-details snapshot down to the question sets that apply to that case
 * and exposes the result as a new snapshot, with data sets carried over unchanged. A question set
 * is kept only if each of its non-empty filter lists (report types, incident types, categories)
 * matches the case. A null or empty filter list matches any case.
 */
using System.Linq;
using Comet.Model.Models.Case;
using Comet.Model.QuestionSet;
using Comet.Shared.Abstractions;

namespace Comet.Application.IncidentManagement.Workflow.Step1;

public class AdditionalDetailsViewModel : ViewModelBase
{
    private AdditionalDetailsSnapshotModel snapshotModel;
    public AdditionalDetailsSnapshotModel SnapshotModel
    {
        get => snapshotModel;
        set => SetValue(ref snapshotModel, value);
    }
    
    /// <summary>
    /// A null snapshotModel leaves SnapshotModel at its previous value. caseModel is only read for
    /// question sets that carry at least one filter list.
    /// </summary>
    public void SetParameters(AdditionalDetailsSnapshotModel snapshotModel, CaseModel caseModel)
    {
        if (snapshotModel is null)
            return;

        // ToList runs the filter once, at this point, so later changes to caseModel do not change
        // which question sets are kept.
        SnapshotModel = new AdditionalDetailsSnapshotModel()
        {
            QuestionSets = snapshotModel.QuestionSets.Where(qs =>
            {
                // For example, a set limited to report type A is dropped for a case of type B,
                // while a set with no report types passes this check.
                if (qs.QuestionSetReportTypes?.Count > 0 && !qs.QuestionSetReportTypes.Contains(caseModel.CaseType))
                {
                    return false;
                }

                if (qs.QuestionSetIncidentTypes?.Count > 0 && !qs.QuestionSetIncidentTypes.Contains(caseModel.IncidentType))
                {
                    return false;
                }
                
                // At least one shared category ID is needed, so a case with no categories fails
                // every set that is limited by category.
                if (qs.CategoryIds?.Count > 0)
                {
                    if (!(caseModel.CategoryIds?.Count > 0) || !qs.CategoryIds.Intersect(caseModel.CategoryIds).Any())
                    {
                        return false;
                    }
                }
            
            
                return true;
            }).ToList(),
            DataSets = snapshotModel.DataSets
        };
    }
}
