/*
 * Renders one audit's actions as a paged grid inside a card, with every click handed to the
 * injected view model. At startup the component subscribes to the view model's property changes
 * and only then asks it to load, so each later change to the action list or admin flag triggers a
 * re-render. Clicking an action name opens the action modal, and the Reopen button reopens a
 * completed action; the view model may then reload, and the new list reaches the grid through the
 * same change notifications. Dispose detaches the handler and disposes the view model, which ends
 * its stream subscription.
 */
namespace Comet.Application.Assured.AuditActionTracker;

using Comet.Common;
using Comet.Common.Constants;
using Comet.Model.Action;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Grids;

[HasAssuredPermissions]
[Layout(typeof(AuditLayout))]
public class AuditActionTrackerTable : ComponentBase, IDisposable
{
    /// <summary>
    /// Kept in a field so Dispose can remove the same delegate instance; writing a new lambda there
    /// would not match and would leave the handler attached.
    /// </summary>
    private System.ComponentModel.PropertyChangedEventHandler? propertyChangedHandler;
    [Parameter]
    public Guid AuditId { get; set; }

    [Inject]
    private AuditActionTrackerTableViewModel ViewModel { get; set; } = null!;

    protected override async Task OnInitializedAsync()
    {
        // The handler is attached before InitAsync so that the admin flag and the first list are
        // rendered once they are set.
        propertyChangedHandler = async (sender, e) => await InvokeAsync(StateHasChanged);
        ViewModel.PropertyChanged += propertyChangedHandler;

        await ViewModel.InitAsync(AuditId);
    }

    public void Dispose()
    {
        // The handler is removed before the view model is disposed, so a late list update can no
        // longer ask this component to render.
        ViewModel.PropertyChanged -= propertyChangedHandler;
        ViewModel.Dispose();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The fixed sequence numbers let the renderer match frames between renders. Each nested
        // fragment starts its own numbering again at 0.
        builder.OpenComponent<SfCard>(0);
        builder.AddComponentParameter(1, "CssClass", "mt-4");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(cardBuilder =>
        {
            cardBuilder.OpenComponent<CardHeader>(3);
            cardBuilder.AddComponentParameter(4, "Title", "Action Tracker");
            cardBuilder.CloseComponent();
            cardBuilder.OpenComponent<SfGrid<ActionModel>>(5);
            // TrackerActions is null until the first load publishes, so the grid first renders
            // with no data.
            cardBuilder.AddComponentParameter(6, "DataSource", ViewModel.TrackerActions);
            cardBuilder.AddComponentParameter(7, "AllowPaging", true);
            // The grid's child content is a method group, so page settings and columns are rebuilt
            // on every render and read the current view model state.
            cardBuilder.AddAttribute(8, "ChildContent", (RenderFragment)BuildGridContent);
            cardBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildGridContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<GridPageSettings>(0);
        // The grid pages on the client, 10 rows at a time, over the full list it is given.
        builder.AddComponentParameter(1, "PageSize", 10);
        builder.CloseComponent();
        builder.OpenComponent<GridColumns>(2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)BuildColumns);
        builder.CloseComponent();
    }

    private void BuildColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<GridColumn>(0);
        builder.AddComponentParameter(1, "Field", "Name");
        builder.AddComponentParameter(2, "HeaderText", "Action");
        // The grid passes each row's ActionModel as the untyped context, and ActionNameTemplate
        // casts it back.
        builder.AddAttribute(3, "Template", (RenderFragment<object>)ActionNameTemplate);
        builder.CloseComponent();

        builder.OpenComponent<GridColumn>(4);
        builder.AddComponentParameter(5, "Field", "AssigneeName");
        builder.AddComponentParameter(6, "HeaderText", "Assigned To");
        builder.AddComponentParameter(7, "Width", "170");
        builder.CloseComponent();

        builder.OpenComponent<GridColumn>(8);
        builder.AddComponentParameter(9, "Field", "DueDate");
        builder.AddComponentParameter(10, "HeaderText", "Due Date");
        // The Date column type together with the shared format string controls how DueDate is
        // shown in each cell.
        builder.AddComponentParameter(11, "Format", FormatConstants.DateFormat);
        builder.AddComponentParameter(12, "Type", ColumnType.Date);
        builder.AddComponentParameter(13, "Width", "120");
        builder.CloseComponent();

        builder.OpenComponent<GridColumn>(14);
        builder.AddComponentParameter(15, "Field", "Status");
        builder.AddComponentParameter(16, "HeaderText", "Status");
        builder.AddComponentParameter(17, "TextAlign", TextAlign.Justify);
        builder.AddComponentParameter(18, "Width", "120");
        builder.AddAttribute(19, "Template", (RenderFragment<object>)StatusTemplate);
        builder.CloseComponent();

        builder.OpenComponent<GridColumn>(20);
        // The Reopen column is shown only to administrators, using the flag captured at init.
        builder.AddComponentParameter(21, "Visible", ViewModel.IsSystemAdmin);
        // The column reuses the Status field only as a binding; its cells come from
        // ReopenTemplate.
        builder.AddComponentParameter(22, "Field", "Status");
        builder.AddComponentParameter(23, "HeaderText", "Reopen");
        builder.AddComponentParameter(24, "TextAlign", TextAlign.Justify);
        builder.AddComponentParameter(25, "Width", "120");
        builder.AddAttribute(26, "Template", (RenderFragment<object>)ReopenTemplate);
        builder.CloseComponent();
    }

    private RenderFragment ActionNameTemplate(object context) => builder =>
    {
        // The closure captures this row's action, so each button opens its own entry.
        var action = context as ActionModel;
        builder.OpenComponent<SfButton>(0);
        builder.AddComponentParameter(1, "CssClass", "e-link primary-link p-0 font-weight-normal");
        // Clicking the name opens the action. For completed actions this is the read-only view.
        builder.AddComponentParameter(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ShowActionModal(action)));
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(contentBuilder => contentBuilder.AddContent(4, action.Name)));
        builder.CloseComponent();
    };

    private RenderFragment StatusTemplate(object context) => builder =>
    {
        var a = context as ActionModel;
        builder.OpenElement(0, "span");
        // The badge class is joined with the model's own CSS class; for example, a model class of
        // "x" gives class="badge x".
        builder.AddAttribute(1, "class", "badge " + a.ActionCSSClass);
        builder.AddContent(2, a.DisplayDescription);
        builder.CloseElement();
    };

    private RenderFragment ReopenTemplate(object context) => builder =>
    {
        var action = context as ActionModel;
        // Only completed ("CMP") rows get a Reopen button, so other rows leave the cell empty.
        if (action.Status == "CMP")
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "class", "e-btn e-primary");
            // Because the callback's receiver is this component, it renders again once the reopen
            // and reload finish, and the refreshed list also arrives through PropertyChanged.
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ReOpenInvestigationAction(action)));
            builder.AddContent(3, "Reopen");
            builder.CloseElement();
        }
    };
}
