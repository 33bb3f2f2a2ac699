/*
 * Renders the change list for one investigation: a dropdown for assigning changes, then one row
 * per investigation change held by the injected view model. On initialization it hooks the view
 * model's PropertyChanged event to re-render, then awaits InitAsync so the view model subscribes
 * and starts loading. Rows appear once the view model's list has been replaced.
 */
using Comet.Model.InvestigationChange;
using Comet.Model.Models.Change;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Comet.Application.CometLite.CometLiteChangesContainer
{
    [Layout(typeof(MainLayout))]
    public class CometLiteChangesContainer : ComponentBase
    {
        #region Parameters

        [Parameter] public Guid InvestigationId { get; set; }

        [Parameter] public Guid EventId { get; set; }

        [Parameter] public bool IsEdit { get; set; }

        [Inject] private CometLiteChangesContainerViewModel ViewModel { get; set; }

        #endregion

        #region Methods

        protected override async Task OnInitializedAsync()
        {
            // The handler is attached before InitAsync so that a list arriving during loading
            // triggers a render; InvokeAsync runs StateHasChanged on the renderer's context, since
            // the event may be raised from a subscription callback.
            ViewModel.PropertyChanged += async (sender, e) => { await InvokeAsync(StateHasChanged); };
            await ViewModel.InitAsync(InvestigationId);
            await base.OnInitializedAsync();
        }

        #endregion

        #region Rendering

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CometLiteChangesDropDown.CometLiteChangesDropDown>(0);
            builder.AddAttribute(1, "InvestigationId", InvestigationId);
            builder.AddAttribute(2, "EventId", EventId);
            builder.AddAttribute(3, "IsEdit", IsEdit);
            builder.CloseComponent();

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "comet-lite-change-row-container");
            // A null or empty list renders only the empty container div.
            if (ViewModel.InvestigationChanges?.Any() == true)
            {
                foreach (var change in ViewModel.InvestigationChanges)
                {
                    // Every row reuses sequence number 6 because it comes from one code position;
                    // rows carry no key, so they are matched by position between renders.
                    builder.OpenComponent<CometLiteChangeRow.CometLiteChangeRow>(6);
                    builder.AddAttribute(7, "Change", change);
                    builder.AddAttribute(8, "InvestigationId", InvestigationId);
                    builder.AddAttribute(9, "IsEdit", IsEdit);
                    builder.CloseComponent();
                }
            }
            builder.CloseElement();
        }

        #endregion
    }
}
