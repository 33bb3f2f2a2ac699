/*
 * Renders the case header for the workflow pages. The top row holds the case name, which can
 * switch to an inline text box for renaming, plus the case number and a Case drop-down menu. The
 * bottom row holds the step indicator and action buttons. All data and actions come from the
 * injected view model, which the component initializes and re-renders on through property-change
 * notifications. Nothing renders until the view model reports the case as loaded, and a menu
 * selection hands the chosen item's id string to SelectDialog.
 */
using System.Linq.Expressions;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor.SplitButtons;
using ToolbarResources = Comet.Resources.IncidentManagementModule.Workflow.Toolbar.Toolbar;

namespace Comet.Application.IncidentManagement.Workflow.Toolbar;

[Layout(typeof(MainLayout))]
public class CaseToolbar : ComponentBase, IDisposable
{
    /// <summary>
    /// Added as a value-less attribute to each element this component renders itself, so stylesheet
    /// rules keyed to that attribute match them. Markup produced inside child components does not
    /// receive it.
    /// </summary>
    private const string CssScope = "b-mdtnf7qxpt";

    [Inject]
    private CaseToolbarViewModel ViewModel { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Returns an empty tree until the case is loaded. A later property change from the view
        // model triggers the render that fills it.
        if (!ViewModel.CaseLoaded)
        {
            return;
        }

        // Sequence numbers run in source order and are fixed per position, and the renderer diffs
        // by them. Conditional branches therefore keep their own numbers, and any new node needs
        // an unused one.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, CssScope);

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "case-toolbar-top-row");
        builder.AddAttribute(4, CssScope);

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "text-box-size");
        builder.AddAttribute(7, CssScope);

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, CssScope);
        // IsEditing selects the inline rename mode. IsEdit, checked in the other branch, only
        // decides whether the pen icon that enters this mode is offered.
        if (ViewModel.IsEditing)
        {
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "text-box");
            builder.AddAttribute(12, CssScope);
            builder.OpenComponent<SfTextBox>(13);
            builder.AddComponentParameter(14, "Placeholder", ToolbarResources.CaseName);
            builder.AddComponentParameter(15, "Value", ViewModel.CaseName);
            // Value, ValueChanged and ValueExpression together form a two-way binding, so every
            // change is written straight into CaseName. The check icon then calls
            // UpdateCaseNameAsync and the cross calls CancelEdit.
            builder.AddComponentParameter(16, "ValueChanged",
                EventCallback.Factory.Create<string>(this, value => ViewModel.CaseName = value));
            builder.AddComponentParameter(17, "ValueExpression",
                (Expression<Func<string>>)(() => ViewModel.CaseName));
            builder.CloseComponent();
            // Plain spaces between inline elements keep the whitespace that written markup would
            // have.
            builder.AddMarkupContent(18, " ");
            builder.OpenElement(19, "i");
            builder.AddAttribute(20, "class", "far fa-check ml-2 mr-3 cursor icon-check");
            builder.AddAttribute(21, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.UpdateCaseNameAsync));
            builder.AddAttribute(22, CssScope);
            builder.CloseElement();
            builder.AddMarkupContent(23, " ");
            builder.OpenElement(24, "i");
            builder.AddAttribute(25, "class", "far fa-times cursor icon-times");
            builder.AddAttribute(26, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.CancelEdit));
            builder.AddAttribute(27, CssScope);
            builder.CloseElement();
            // Closes the text-box div. The surrounding div opened with sequence 8 is closed after
            // the branch.
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(28, "span");
            builder.AddAttribute(29, "class", "title-text");
            builder.AddAttribute(30, CssScope);
            builder.AddContent(31, ViewModel.CaseName);
            builder.CloseElement();
            if (ViewModel.IsEdit)
            {
                builder.OpenElement(32, "span");
                builder.AddAttribute(33, "class", "far fa-pen primary-text ml-2 mr-auto cursor");
                builder.AddAttribute(34, "onclick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.EnableEdit));
                builder.AddAttribute(35, CssScope);
                builder.CloseElement();
            }
        }
        builder.CloseElement();

        builder.AddMarkupContent(36, " ");
        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "subtitle-text");
        builder.AddAttribute(39, CssScope);
        // The null-conditional makes a missing CaseModel render an empty subtitle instead of
        // throwing.
        builder.AddContent(40, ViewModel.CaseModel?.CaseNumberString);
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(41, " ");
        builder.OpenElement(42, "div");
        builder.AddAttribute(43, "class", "menu-items");
        builder.AddAttribute(44, CssScope);
        builder.OpenComponent<SfDropDownButton>(45);
        builder.AddComponentParameter(46, "Content", ToolbarResources.Case);
        builder.AddComponentParameter(47, "CssClass", "e-outline");
        builder.AddComponentParameter(48, "id", "casedropdown");
        builder.AddAttribute(49, "ChildContent", (RenderFragment)(dropDown =>
        {
            dropDown.OpenComponent<DropDownButtonEvents>(50);
            // SelectDialog receives the selected item's Id string: chatbox, caseteam, audit or
            // delete.
            dropDown.AddComponentParameter(51, "ItemSelected",
                EventCallback.Factory.Create<MenuEventArgs>(this, args => ViewModel.SelectDialog(args.Item.Id)));
            dropDown.CloseComponent();
            dropDown.AddMarkupContent(52, " ");
            dropDown.OpenComponent<DropDownMenuItems>(53);
            dropDown.AddAttribute(54, "ChildContent", (RenderFragment)(items =>
            {
                items.OpenComponent<DropDownMenuItem>(55);
                items.AddComponentParameter(56, "Id", "chatbox");
                items.AddComponentParameter(57, "Text", ToolbarResources.Chatbox);
                items.CloseComponent();
                // The case team entry appears only when ShowCaseTeamButton is set. The chatbox and
                // audit log entries are always listed.
                if (ViewModel.ShowCaseTeamButton)
                {
                    items.OpenComponent<DropDownMenuItem>(58);
                    items.AddComponentParameter(59, "Id", "caseteam");
                    items.AddComponentParameter(60, "Text", ToolbarResources.CaseTeam);
                    items.CloseComponent();
                }
                items.OpenComponent<DropDownMenuItem>(61);
                items.AddComponentParameter(62, "Id", "audit");
                items.AddComponentParameter(63, "Text", ToolbarResources.CaseAuditLog);
                items.CloseComponent();
                // Listed only when IsImAdmin is set. The label comes from DeleteRestoreString,
                // while the id stays delete whichever label is shown.
                if (ViewModel.IsImAdmin)
                {
                    items.OpenComponent<DropDownMenuItem>(64);
                    items.AddComponentParameter(65, "Id", "delete");
                    items.AddComponentParameter(66, "Text", ViewModel.DeleteRestoreString);
                    items.CloseComponent();
                }
            }));
            dropDown.CloseComponent();
        }));
        // Closes the drop-down component, then the menu-items div, then the top-row div.
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(67, " ");
        builder.OpenElement(68, "div");
        builder.AddAttribute(69, "class", "case-toolbar-bottom-row");
        builder.AddAttribute(70, CssScope);

        builder.OpenElement(71, "div");
        builder.AddAttribute(72, "class", "stepper-position");
        builder.AddAttribute(73, CssScope);
        // The stepper gets no parameters from this component.
        builder.OpenComponent<CaseStepper>(74);
        builder.CloseComponent();
        builder.CloseElement();

        builder.AddMarkupContent(75, " ");
        builder.OpenElement(76, "div");
        builder.AddAttribute(77, "class", "d-flex button-position");
        builder.AddAttribute(78, CssScope);

        // The attachments button is never disabled once the case is loaded.
        builder.OpenComponent<SfButton>(79);
        builder.AddComponentParameter(80, "CssClass", "im-button");
        builder.AddComponentParameter(81, "IsPrimary", false);
        builder.AddComponentParameter(82, "onclick",
            EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowCaseAttachmentsDialog));
        builder.AddAttribute(83, "ChildContent", (RenderFragment)(content =>
            content.AddContent(84, ToolbarResources.Attachments)));
        builder.CloseComponent();

        // The add-actions button appears only under IsEdit, and even then it is disabled without
        // IsImWritePermission.
        if (ViewModel.IsEdit)
        {
            builder.OpenComponent<SfButton>(85);
            builder.AddComponentParameter(86, "CssClass", "im-button");
            builder.AddComponentParameter(87, "Disabled", !ViewModel.IsImWritePermission);
            builder.AddComponentParameter(88, "IsPrimary", false);
            builder.AddComponentParameter(89, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowCreateCaseActionDialog));
            builder.AddAttribute(90, "ChildContent", (RenderFragment)(content =>
                content.AddContent(91, ToolbarResources.AddActions)));
            builder.CloseComponent();
        }

        // The tooltip wraps the update button and shows RamUpdateButtonTooltipText over it. The
        // button inside is disabled whenever RamButtonEnabled is false.
        builder.OpenComponent<SfTooltip>(92);
        builder.AddComponentParameter(93, "Content", ViewModel.RamUpdateButtonTooltipText);
        builder.AddAttribute(94, "ChildContent", (RenderFragment)(tooltip =>
        {
            tooltip.OpenComponent<SfButton>(95);
            tooltip.AddComponentParameter(96, "CssClass", "im-button");
            tooltip.AddComponentParameter(97, "Disabled", !ViewModel.RamButtonEnabled);
            tooltip.AddComponentParameter(98, "IsPrimary", false);
            tooltip.AddComponentParameter(99, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowUpdateRiskMatrixDialog));
            tooltip.AddAttribute(100, "ChildContent", (RenderFragment)(content =>
                content.AddContent(101, ToolbarResources.UpdateRAM)));
            tooltip.CloseComponent();
        }));
        builder.CloseComponent();

        builder.AddMarkupContent(102, " ");
        builder.OpenComponent<SfButton>(103);
        builder.AddComponentParameter(104, "CssClass", "im-button");
        builder.AddComponentParameter(105, "IsPrimary", false);
        builder.AddComponentParameter(106, "onclick",
            EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.DownloadReport));
        // Disabled without IsImReadPermission. Its label comes from ReportButtonString.
        builder.AddComponentParameter(107, "Disabled", !ViewModel.IsImReadPermission);
        builder.AddAttribute(108, "ChildContent", (RenderFragment)(content =>
            content.AddContent(109, ViewModel.ReportButtonString)));
        builder.CloseComponent();

        // Closes the button-position div, the bottom-row div and the outermost div, in that order.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        // The handler is attached before InitAsync, so changes reported while it runs, such as the
        // case becoming loaded, re-render the toolbar. InvokeAsync runs that render on the
        // renderer's context.
        this.ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
        await ViewModel.InitAsync();
    }

    public void Dispose()
    {
        // Disposing the component also disposes the injected view model.
        ViewModel?.Dispose();
    }
}
