/*
 * Blazor component that shows a finding's actions as a list of ActionRow components and, when
 * enabled, an Add Action button that opens the remedial action modal. All state lives in the
 * injected view model. Every PropertyChanged event from it triggers a re-render.
 */
using Comet.Application.Investigation.ActionRow;
using Comet.Model.Models.AssuredAction;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Grids;
using Comet.Application.Assured.FindingModal;
namespace Comet.Application.Assured.FindingModal {
[Layout(typeof(MainLayout))]
public class FindingActions : ComponentBase, IDisposable {
    [Parameter] public Guid FindingId { get; set; }
    [Inject]
    private FindingActionsViewModel ViewModel { get; set; }
    [Parameter] public List<AssuredActionModel> Actions { get; set; }
    [Parameter] public bool EnableAddButton { get; set; }
    protected override void OnInitialized() {
        // InvokeAsync moves the re-render onto the renderer's dispatcher, since the event may be
        // raised from elsewhere.
        ViewModel.PropertyChanged += async (_, __) => {
            await InvokeAsync(StateHasChanged);
        };
        // Runs only on first initialization, so later changes to FindingId or EnableAddButton
        // never reach the view model. Only Actions is passed on again in OnParametersSet.
        ViewModel.Init(FindingId, EnableAddButton);
    }
    protected override void OnParametersSet() {
        ViewModel.SetParameters(Actions);
    }

    public void Dispose() {
        ViewModel.Dispose();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        builder.AddMarkupContent(0, "<h1>Finding Actions</h1>");
        // Reads the view model's copy of the flag, not the parameter.
        if (ViewModel.EnableAddButton) {
            builder.OpenComponent<SfButton>(1);
            builder.AddComponentParameter(2, "CssClass", "ml-auto mb-1");
            builder.AddComponentParameter(3, "IsPrimary", true);
            builder.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.OpenRemedialActionModal));
            builder.AddComponentParameter(5, "Content", "Add Action");
            builder.CloseComponent();
        }
        if (ViewModel.HasActions) {
            // The same sequence numbers repeat for each row and no key is set, so rows are diffed
            // by position.
            foreach (AssuredActionModel action in ViewModel.Actions) {
                builder.OpenComponent<Comet.Application.Investigation.ActionRow.ActionRow>(6);
                builder.AddComponentParameter(7, "AssuredAction", action);
                builder.AddComponentParameter(8, "ActionModal", true);
                // Rows are marked closed whenever adding actions is disabled.
                builder.AddComponentParameter(9, "IsClosed", !ViewModel.EnableAddButton);
                builder.CloseComponent();
            }
        }
    }

}
}
