/*
 * An investigation update model that also carries a list of finding Guids, given through the
 * constructor.
 */
namespace Comet.Model.Investigation;

public class InvestigationFromFindingUpdateModel : InvestigationUpdateModel
{
    public InvestigationFromFindingUpdateModel(List<Guid> findings)
    {
        this.SelectedFindings = new List<Guid>();
        this.SelectedFindings = findings;
    }
    public List<Guid> SelectedFindings { get; set; }
}
