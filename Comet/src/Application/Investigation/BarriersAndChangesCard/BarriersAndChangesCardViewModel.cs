/*
 * Keeps only the barriers and changes whose HasAssignments is true. Each filtered result goes into
 * a new list, so adding to or removing from the input lists later does not change what these
 * properties hold.
 */
using Comet.Model.Models;
using Comet.Shared;
using Comet.Shared.Abstractions;
using System.Linq;
using System.Collections.Generic;
using Comet.Model.InvestigationBarrier;
using Comet.Model.InvestigationChange;

namespace Comet.Application.Investigation.BarriersAndChangesCard;
public class BarriersAndChangesCardViewModel : ViewModelBase
{
    private List<InvestigationBarrierModel> filteredBarriers;
    private List<InvestigationChangeModel> filteredChanges;

    public List<InvestigationBarrierModel> FilteredBarriers { get => filteredBarriers; set => SetValue(ref filteredBarriers, value, true); }
    public List<InvestigationChangeModel> FilteredChanges { get => filteredChanges; set => SetValue(ref filteredChanges, value, true); }

    public void Init(List<InvestigationBarrierModel> investigationBarriers, List<InvestigationChangeModel> investigationChanges)
    {
        // A null argument makes Where throw ArgumentNullException.
        FilteredBarriers = investigationBarriers.Where(x => x.HasAssignments).ToList();
        FilteredChanges = investigationChanges.Where(x => x.HasAssignments).ToList();
    }
}
