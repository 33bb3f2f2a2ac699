/*
 * Connects the injected view model to the component: property changes trigger re-renders, and
 * ChangeCleared clears the captured dropdown. Then the view model is initialised with the
 * component's parameters.
 */
using System;
using System.Threading.Tasks;
using Comet.Application.Investigation.InvestigationChanges;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Investigation.InvestigationChanges;

public partial class InvestigationChanges: ComponentBase
{
    [Inject]
    private InvestigationChangesViewModel ViewModel { get; set; }

    [Parameter]
    public Comet.Model.Interface.IInvestigationEventModel Event { get; set; }

    [Parameter]
    public Guid InvestigationId { get; set; }
    
    public Syncfusion.Blazor.DropDowns.SfDropDownList<Guid?, Comet.Model.InvestigationChange.InvestigationChangeModel> ChangesDropdown { get; set; }

    [Parameter]
    public bool IsReadOnly { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // InvokeAsync runs StateHasChanged on the renderer's context, since the event may be
        // raised from another thread.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };
        
        ViewModel.ChangeCleared += async (sender, e) => await ChangesDropdown.ClearAsync();
        
        // The handlers are attached first, so changes raised during InitAsync already cause a
        // re-render.
        await ViewModel.InitAsync(Event, InvestigationId, IsReadOnly);
    }
}
