/*
 * Lets the user pick a barrier from a dropdown and adds it to the current investigation event. The
 * selection is forwarded to the view model, and the component re-renders on each of the view
 * model's property changes.
 */
using System;
using System.Threading.Tasks;
using Comet.Model.Models.Barrier;
using Comet.Resources.InvestigateModule.Investigation.DiscoverAndAnalyse;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;

namespace Comet.Application.CometLite.CometLiteBarriersDropDown;


[Layout(typeof(MainLayout))]
public partial class CometLiteBarriersDropDown
{
    [Inject]
    private CometLiteBarriersDropDownViewModel ViewModel { get; set; }
    
    [Parameter]
    public Guid InvestigationId { get; set; }
    
    [Parameter]
    public Guid EventId { get; set; }
    
    [Parameter]
    public bool IsEdit { get; set; }
    
    protected override async Task OnInitializedAsync()
    {
        ViewModel.PropertyChanged += async (sender, e) =>  { await InvokeAsync(StateHasChanged); };
        // Init is async void and cannot be awaited, so the first render can occur before the
        // available barriers load. The PropertyChanged handler renders them when they arrive.
        ViewModel.Init(InvestigationId, EventId);
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// args.ItemData is the BarrierDisplayModel the user selected.
    /// </summary>
    public async Task AddBarrier(SelectEventArgs<BarrierDisplayModel> args)
    {
        await ViewModel.AddBarrierToInvestigationAsync(args.ItemData);
    }

}
