/*
 * Tracks a list of root causes and derives RootCausesLoaded from it. Init and Refresh both replace
 * the list and recompute that flag. Only Init sets the edit flag.
 */
namespace Comet.Application.CometLite.CometLiteReviewAndActionsCategory;

using Comet.Model.InvestigationRootCause;
using Comet.Shared.Abstractions;
using System.Collections.Generic;
using System.Linq;

public class CometLiteReviewAndActionsCategoryViewModel : ViewModelBase
{
    private List<InvestigationRootCauseModel> rootCauses;
    public List<InvestigationRootCauseModel> RootCauses
    {
        get => rootCauses;

        set => SetValue(ref rootCauses, value, raisePropertyChanged: true);
    }

    private bool rootCausesLoaded;
    /// <summary>
    /// Dictates if the component will render
    /// </summary>
    public bool RootCausesLoaded
    {
        get => rootCausesLoaded;

        set => SetValue(ref rootCausesLoaded, value);
    }

    private bool isInvestigationEdit;
    public bool IsInvestigationEdit 
    { 
        get => isInvestigationEdit; 

        set => SetValue(ref isInvestigationEdit, value); 
    }

    public void Init(List<InvestigationRootCauseModel> rootCauses, bool isInvestigationEdit) 
    {
        RootCauses = rootCauses;
        // Null and empty lists both give false, because null?.Any() yields null, which is not
        // equal to true. A missing list therefore hides the component instead of throwing.
        RootCausesLoaded = RootCauses?.Any() == true;
        IsInvestigationEdit = isInvestigationEdit;
    }

    public void Refresh(List<InvestigationRootCauseModel> rootCauses)
    {
        RootCauses = rootCauses;
        RootCausesLoaded = RootCauses?.Any() == true;
    }
}
