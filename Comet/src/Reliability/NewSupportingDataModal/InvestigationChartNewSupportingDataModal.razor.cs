/*
 * Code-behind for the new-supporting-data dialog. It rerenders on view model changes, gives the
 * view model the dialog reference, and moves focus to the description box after the first render.
 */
using System.Threading.Tasks;
using Comet.DialogSystem;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Inputs;

namespace Comet.Reliability.NewSupportingDataModal;

public partial class InvestigationChartNewSupportingDataModal
{
    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; }

    protected override void OnInitialized()
    {
        ViewModel.PropertyChanged += async (s, e) => await InvokeAsync(StateHasChanged);

        ViewModel.Init(ModalDialogReference);

        base.OnInitialized();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // Component references are only filled in after rendering, so focus waits for the
            // first render, and later renders leave focus alone.
            await DescriptionField.FocusAsync();
        }

        await base.OnAfterRenderAsync(firstRender);
    }

    public SfTextBox DescriptionField { get; set; }

    [Inject]
    private InvestigationChartNewSupportingDataModalViewModel ViewModel { get; set; }
}
