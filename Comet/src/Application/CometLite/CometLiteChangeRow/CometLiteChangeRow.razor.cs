/*
 * Displays one change recorded on an investigation. It passes the investigation id to its view
 * model and re-renders when the view model raises a property change.
 */
using System;
using System.Threading.Tasks;
using Comet.Shared;
using Comet.Model.InvestigationChange;
using Comet.Resources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Comet.Application.CometLite.CometLiteChangeRow;

[Layout(typeof(MainLayout))]
public partial class CometLiteChangeRow
{
    [Inject]
    private CometLiteChangeRowViewModel ViewModel { get; set; }
    
    [Parameter]
    public Guid InvestigationId { get; set; }
    
    [Parameter]
    public InvestigationChangeModel Change { get; set; }
    
    [Parameter]
    public bool IsEdit { get; set; }

    protected override async Task OnInitializedAsync()
    {
        ViewModel.PropertyChanged += async (sender, e) =>  { await InvokeAsync(StateHasChanged); };
        // Init is synchronous: it only subscribes to the changes stream and stores the id that
        // later deletes and description edits use.
        ViewModel.Init(InvestigationId);
        await base.OnInitializedAsync();
    }
}
