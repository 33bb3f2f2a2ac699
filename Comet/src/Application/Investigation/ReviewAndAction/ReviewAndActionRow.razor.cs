/*
 * Row component for one comet factor: the parent supplies the row, a read-only flag, and a
 * callback that receives the row together with its new justification text.
 */
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Investigation.ReviewAndAction;

[Layout(typeof(MainLayout))]
public partial class ReviewAndActionRow : ComponentBase
{
    [Parameter]
    public ReviewAndActionViewModel.CometFactorRow Row { get; set; }
    [Parameter]
    public EventCallback<(ReviewAndActionViewModel.CometFactorRow, string)> JustificationChanged { get; set; }
    [Parameter]
    public bool ReadOnly { get; set; }
}
