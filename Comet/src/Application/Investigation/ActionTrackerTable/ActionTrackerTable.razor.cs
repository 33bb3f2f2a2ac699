/*
 * Renders an investigation's action tracker as a card holding a paged grid of ActionModel rows,
 * building the render tree in code. On initialization it hooks the injected view model's
 * PropertyChanged event to re-render, then asks the view model to load data for InvestigationId.
 * Each render reads TrackerActions and IsSystemAdmin from the view model. Row buttons call back
 * into the view model to open an action's modal or reopen the action, so data access and state
 * stay in the view model and this class only draws and forwards clicks.
 */
using Comet.Common;
using Comet.Application.Investigation.InvestigationLayout;
using Comet.Model.Action;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Grids;
using ActionTrackerResources = Comet.Resources.InvestigateModule.Investigation.InvestigationActionTracker.InvestigationActionTracker;

namespace Comet.Application.Investigation.ActionTrackerTable;

[HasInvestigationPermissions]
[Microsoft.AspNetCore.Components.Layout(typeof(InvestigationLayout.InvestigationLayout))]
public class ActionTrackerTable : ComponentBase
{
    /// <summary>
    /// Read only in OnInitializedAsync, so changing this value after initialization does not reload
    /// the tracker.
    /// </summary>
    [Parameter]
    public Guid InvestigationId { get; set; }

    /// <summary>
    /// Resolved from dependency injection; it supplies the rows, the admin flag and the click
    /// handlers the grid uses.
    /// </summary>
    [Inject]
    private ActionTrackerTableViewModel ViewModel { get; set; }


    protected override async Task OnInitializedAsync()
    {
        // The handler is attached before InitAsync runs, so property changes raised while data
        // loads already trigger a redraw. InvokeAsync runs StateHasChanged on the renderer's
        // dispatcher, because the change may be raised from another context.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };

        await ViewModel.InitAsync(InvestigationId);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals in source order, and the diffing matches frames by
        // them across renders, so they must never be computed or reused. Gaps between them are
        // allowed.
        builder.OpenComponent<SfCard>(0);
        builder.AddComponentParameter(1, "CssClass", "mt-4");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(cardBuilder =>
        {
            cardBuilder.OpenComponent<CardHeader>(3);
            cardBuilder.AddComponentParameter(4, "Title", ActionTrackerResources.ActionTracker);
            cardBuilder.CloseComponent();

            cardBuilder.OpenComponent<SfGrid<ActionModel>>(6);
            // The current list is passed again on every render, so a redraw after PropertyChanged
            // gives the grid whatever list the view model holds at that moment.
            cardBuilder.AddComponentParameter(7, "DataSource", ViewModel.TrackerActions);
            cardBuilder.AddComponentParameter(8, "AllowPaging", true);
            cardBuilder.AddComponentParameter(9, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<GridPageSettings>(10);
                // Ten rows per page: with 25 actions the grid shows pages of 10, 10 and 5 rows.
                gridBuilder.AddComponentParameter(11, "PageSize", 10);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridColumns>(13);
                gridBuilder.AddAttribute(14, "ChildContent", (RenderFragment)(columnsBuilder =>
                {
                    columnsBuilder.OpenComponent<GridColumn>(15);
                    columnsBuilder.AddComponentParameter(16, "Field", "Name");
                    columnsBuilder.AddComponentParameter(17, "HeaderText", ActionTrackerResources.Action);
                    // The template context is the row object. It is cast to ActionModel and
                    // captured per row, so each button passes its own action to ShowActionModal.
                    columnsBuilder.AddAttribute(18, "Template", (RenderFragment<object>)(context => templateBuilder =>
                    {
                        var action = context as ActionModel;
                        templateBuilder.OpenComponent<SfButton>(19);
                        templateBuilder.AddComponentParameter(20, "CssClass", "e-link primary-link p-0 font-weight-normal");
                        // Because this component is the callback's receiver, the component also
                        // re-renders once the async handler finishes.
                        templateBuilder.AddComponentParameter(21, "onclick",
                            EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ShowActionModal(action)));
                        templateBuilder.AddAttribute(22, "ChildContent", (RenderFragment)(buttonBuilder =>
                        {
                            buttonBuilder.AddContent(23, action.Name);
                        }));
                        templateBuilder.CloseComponent();
                    }));
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(25);
                    columnsBuilder.AddComponentParameter(26, "Field", "AssigneeName");
                    columnsBuilder.AddComponentParameter(27, "HeaderText", ActionTrackerResources.AssignedTo);
                    columnsBuilder.AddComponentParameter(28, "Width", "170");
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(30);
                    columnsBuilder.AddComponentParameter(31, "Field", "DueDate");
                    columnsBuilder.AddComponentParameter(32, "HeaderText", ActionTrackerResources.DueDate);
                    // The Date column type, together with the shared format constant, controls how
                    // DueDate is displayed.
                    columnsBuilder.AddComponentParameter(33, "Format", Comet.Common.Constants.FormatConstants.DateFormat);
                    columnsBuilder.AddComponentParameter(34, "Type", ColumnType.Date);
                    columnsBuilder.AddComponentParameter(35, "Width", "120");
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(37);
                    columnsBuilder.AddComponentParameter(38, "Field", "Status");
                    columnsBuilder.AddComponentParameter(39, "HeaderText", ActionTrackerResources.Status);
                    columnsBuilder.AddComponentParameter(40, "TextAlign", TextAlign.Justify);
                    columnsBuilder.AddComponentParameter(41, "Width", "120");
                    // Shows the status as a badge. Both the CSS class and the text come from the
                    // row model rather than from the raw Status value.
                    columnsBuilder.AddAttribute(42, "Template", (RenderFragment<object>)(context => templateBuilder =>
                    {
                        var a = context as ActionModel;
                        templateBuilder.OpenElement(43, "span");
                        templateBuilder.AddAttribute(44, "class", "badge " + a.ActionCSSClass);
                        templateBuilder.AddContent(46, a.DisplayDescription);
                        templateBuilder.CloseElement();
                    }));
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(48);
                    // The whole column is hidden unless the view model's IsSystemAdmin flag is
                    // set, and the flag is read again on every render.
                    columnsBuilder.AddComponentParameter(49, "Visible", ViewModel.IsSystemAdmin);
                    columnsBuilder.AddComponentParameter(50, "Field", "Status");
                    columnsBuilder.AddComponentParameter(51, "HeaderText", ActionTrackerResources.ReOpen);
                    columnsBuilder.AddComponentParameter(52, "TextAlign", TextAlign.Justify);
                    columnsBuilder.AddComponentParameter(53, "Width", "120");
                    columnsBuilder.AddAttribute(54, "Template", (RenderFragment<object>)(context => templateBuilder =>
                    {
                        var action = context as ActionModel;
                        // Only rows with status code "CMP" get a button; every other row leaves
                        // this cell empty. Clicking reopens the action, and the view model then
                        // reloads the list.
                        if (action.Status == "CMP")
                        {
                            templateBuilder.OpenElement(55, "button");
                            templateBuilder.AddAttribute(56, "class", "e-btn e-primary");
                            templateBuilder.AddAttribute(57, "onclick",
                                EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ReOpenInvestigationAction(action)));
                            templateBuilder.AddContent(59, ActionTrackerResources.ReOpen);
                            templateBuilder.CloseElement();
                        }
                    }));
                    columnsBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            cardBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
