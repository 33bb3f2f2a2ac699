/*
 * Holds the card's display state: the category list, whether any entry in it has root causes, and
 * the edit flag. Init sets the edit flag and computes the state. Refresh only recomputes the
 * state, so the edit flag keeps its first value.
 */
namespace Comet.Application.CometLite.CometLiteReviewAndActionsCard;

using Comet.Shared.Abstractions;
using Comet.Model.Models.InvestigationRootCause;
using System.Collections.Generic;
using System.Linq;

public class CometLiteReviewAndActionsCardViewModel : ViewModelBase
{
    private List<InvestigationRootCauseCategoryDisplayModel> category;
    public List<InvestigationRootCauseCategoryDisplayModel> Category
    {
        get => category;

        // Only this setter passes raisePropertyChanged: true, so assigning a new list is what
        // notifies the subscribed component.
        set => SetValue(ref category, value, raisePropertyChanged: true);
    }

    private bool categoryHasRootCauses;
    public bool CategoryHasRootCauses
    {
        get => categoryHasRootCauses;

        set => SetValue(ref categoryHasRootCauses, value);
    }

    private bool isInvestigationEdit;
    public bool IsInvestigationEdit
    {
        get => isInvestigationEdit;

        set => SetValue(ref isInvestigationEdit, value);
    }

    public void Init(List<InvestigationRootCauseCategoryDisplayModel> category, bool isInvestigationEdit)
    {
        IsInvestigationEdit = isInvestigationEdit;
        SetState(category);
    }

    public void Refresh(List<InvestigationRootCauseCategoryDisplayModel> category)
    {
        SetState(category);
    }

    public void SetState(List<InvestigationRootCauseCategoryDisplayModel> category)
    {
        Category = category;

        // The flag is reset before scanning so that refreshing with a list that has no root causes
        // clears it. Category must be non-null or the loop throws. Example: entries with
        // RootCauses of null, empty and two items give true; null and empty alone give false.
        CategoryHasRootCauses = false;
        foreach (var subCategory in Category)
        {
            if (subCategory.RootCauses?.Any() == true)
            {
                CategoryHasRootCauses = true;
            }
        }
    }
}
