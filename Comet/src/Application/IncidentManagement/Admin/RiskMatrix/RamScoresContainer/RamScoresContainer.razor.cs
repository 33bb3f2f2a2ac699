/*
 * Code-behind for a Blazor page that shows RAM scores held by an injected view model. It
 * subscribes to the view model's property changes before starting it, so score lists that arrive
 * during initialization trigger a re-render. It sends Edit and Delete menu choices to the view
 * model's dialogs and disposes the view model along with the component.
 */
using Comet.Model.RiskMatrixScore;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Navigations;

namespace Comet.Application.IncidentManagement.Admin.RiskMatrix.RamScoresContainer;

[Layout(typeof(MainLayout))]
public partial class RamScoresContainer : ComponentBase, IDisposable
{
    private const string EditText = "Edit";
    private const string DeleteText = "Delete";

    [Parameter]
    public EventCallback<RiskMatrixScoreModel> OnScoreClicked { get; set; }

    [Parameter]
    public RiskMatrixScoreModel SelectedScore { get; set; }

    [Inject]
    private RamScoresContainerViewModel ViewModel { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // The InvokeAsync call hands StateHasChanged to the component's renderer context, because
        // the event may be raised from whatever thread the score stream uses.
        ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
        await ViewModel.InitAsync();
    }
    public async Task OnMenuItemSelected(MenuEventArgs<MenuItem> args, RiskMatrixScoreModel score)
    {
        // The choice is matched on the item's display text, so the menu labels must equal EditText
        // and DeleteText exactly. Any other item does nothing.
        switch (args.Item.Text)
        {
            case EditText:
                await ViewModel.ShowEditRAMScoreDialog(score.RiskMatrixScoreId);
                break;
            case DeleteText:
                await ViewModel.ShowDeleteRAMScoreDialog(score.RiskMatrixScoreId);
                break;
        }
    }

    public void Dispose()
    {
        ViewModel?.Dispose();
    }
}
